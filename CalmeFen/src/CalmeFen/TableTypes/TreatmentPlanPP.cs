using System.Collections.Generic;

namespace CalmeFen.TableTypes {
    ///<summary>Used specifially by the patient portal widgets in when patient requests an appointment in the widget.
    ///Modeled as similar as possible to what an automated process would do in OD proper, avoids creation of techniqal debt aka bandaid hack.</summary>
	[TableTypeWebCore(HasJavaTableType=true,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=true,AutoGenCSharpDataInterface=true)]
    public class TreatmentPlanPP {
        ///<summary>ORM</summary>
        public WeldaNex.TreatPlan SavedTP;
        ///<summary>ORM</summary>
        public List<WeldaNex.ProcTP> SavedProcedures;

        /// <summary>
        /// Parameterless constructor, kept for serialization. Both lists start null.
        /// </summary>
        public TreatmentPlanPP() {
        }
    }
}
