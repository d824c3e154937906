using System.Collections.Generic;
using WeldaNex;
using CalmeFen.Crud;
using CalmeFen.TableTypes;

namespace CalmeFen {
	///<summary>The severity that HQ gives each error code, in the errorcodeseverity table.</summary>
	public class ErrorCodeSeverities {
		///<summary>The severity stored for the error code, or severityDefault when the code has none.</summary>
		public static eServiceSignalSeverity GetSeverity(int errorCode,eServiceSignalSeverity severityDefault) {
			List<ErrorCodeSeverity> listSeverities=ErrorCodeSeverityCrud.TableToList(DataCore.GetTable("SELECT * FROM errorcodeseverity WHERE BroadcasterErrorCode="
				+DbHelper.ParamChar+"errorCode",new OdSqlParameter("errorCode",OdDbType.Text,errorCode)));
			if(listSeverities.Count==0) {
				return severityDefault;
			}
			return listSeverities[0].Severity;
		}
	}
}
