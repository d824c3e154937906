using CalmeFen;

namespace CalmeFen.TableTypes {
	/// <summary>Used to populate and return data for specific crm web form.</summary>
	[TableTypeWebCore(HasJavaTableType=false,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=true,AutoGenCSharpDataInterface=true)]
	public class WebForm {

        /// <summary>
        /// Parameterless constructor, kept for serialization. The class has no fields.
        /// </summary>
        public WebForm() {
            
        }
	}
}
