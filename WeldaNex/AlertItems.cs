using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads and writes rows of the alertitem table.</summary>
	public class AlertItems {
		public static long Insert(AlertItem alertItem) {
			return RowCrud.Insert(alertItem);
		}

		///<summary>The alerts of the type, of every clinic.</summary>
		public static List<AlertItem> RefreshForType(AlertType alertType) {
			return RowCrud.SelectMany<AlertItem>("Type="+SOut.Int((int)alertType));
		}

		public static void Delete(long alertItemNum) {
			DataCore.NonQ("DELETE FROM alertitem WHERE AlertItemNum="+SOut.Long(alertItemNum));
		}

		///<summary>The alerts of the clinic whose type is in the list.</summary>
		public static List<AlertItem> RefreshForClinicAndTypes(long clinicNum,List<AlertType> listAlertTypes) {
			if(listAlertTypes.Count==0) {
				return new List<AlertItem>();
			}
			return RowCrud.SelectMany<AlertItem>("ClinicNum="+SOut.Long(clinicNum)+" AND Type IN ("+string.Join(",",listAlertTypes.Select(x => SOut.Int((int)x)))+")");
		}
	}
}
