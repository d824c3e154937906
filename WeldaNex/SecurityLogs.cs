using System;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Writes rows of the securitylog table.</summary>
	public class SecurityLogs {
		///<summary>Records the action under the permission for the patient, by the current user (0 for none), at the database's time.</summary>
		public static void MakeLogEntry(Permissions permType,long patNum,string logText) {
			MakeLogEntry(permType,patNum,logText,LogSources.None);
		}

		///<summary>Records the action as MakeLogEntry does, with the program or service it came through.</summary>
		public static void MakeLogEntry(Permissions permType,long patNum,string logText,LogSources logSource) {
			RowCrud.Insert(new SecurityLog {
				PermType=permType,
				UserNum=Security.CurUser?.UserNum??0,
				LogDateTime=MiscData.GetNowDateTime(),
				LogText=logText,
				PatNum=patNum,
				CompName=Environment.MachineName,
				LogSource=logSource
			});
		}
	}
}
