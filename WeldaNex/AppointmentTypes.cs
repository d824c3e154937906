using System.Linq;
using System.Collections.Generic;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the appointmenttype table.</summary>
	public class AppointmentTypes {
		///<summary>The types in their order; without the hidden ones when isShort.</summary>
		public static List<AppointmentType> GetDeepCopy(bool isShort=false) {
			return RowCrud.TableToList<AppointmentType>(DataCore.GetTable("SELECT * FROM appointmenttype"+(isShort ? " WHERE IsHidden=0" : "")+" ORDER BY ItemOrder,AppointmentTypeNum"));
		}

		///<summary>The appointment type linked (deflink) to the Web Sched new patient appointment type definition; null if none.</summary>
		public static AppointmentType GetWebSchedNewPatApptTypeByDef(long defNum) {
			return RowCrud.TableToList<AppointmentType>(DataCore.GetTable("SELECT appointmenttype.* FROM appointmenttype INNER JOIN deflink ON deflink.FKey=appointmenttype.AppointmentTypeNum "
				+"AND deflink.LinkType="+DataConnectionBase.SOut.Int((int)DefLinkType.AppointmentType)+" WHERE deflink.DefNum="+DbHelper.ParamChar+"defNum",
				new OdSqlParameter("defNum",OdDbType.Text,defNum))).FirstOrDefault();
		}

		///<summary>The type's time pattern in five-minute units; the default appointment length when it has none.</summary>
		public static string GetTimePatternForAppointmentType(AppointmentType appointmentType) {
			return string.IsNullOrEmpty(appointmentType.Pattern) ? Appointments.PatternDefault : appointmentType.Pattern;
		}
	}
}
