using System.Collections.Generic;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the appointmenttype table.</summary>
	public class AppointmentTypes {
		///<summary>The types in their order; without the hidden ones when isShort.</summary>
		public static List<AppointmentType> GetDeepCopy(bool isShort=false) {
			return RowCrud.TableToList<AppointmentType>(DataCore.GetTable("SELECT * FROM appointmenttype"+(isShort ? " WHERE IsHidden=0" : "")+" ORDER BY ItemOrder,AppointmentTypeNum"));
		}
	}
}
