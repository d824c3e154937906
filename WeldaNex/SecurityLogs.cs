using System;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Writes rows of the securitylog table.</summary>
	public class SecurityLogs {
		///<summary>Records the action under the permission for the patient, by the current user (0 for none), at the database's time.</summary>
		public static void MakeLogEntry(Permissions permType,long patNum,string logText) {
			RowCrud.Insert(new SecurityLog {
				PermType=permType,
				UserNum=Security.CurUser?.UserNum??0,
				LogDateTime=MiscData.GetNowDateTime(),
				LogText=logText,
				PatNum=patNum,
				CompName=Environment.MachineName
			});
		}

		public static void MakeLogEntry(Permissions permType,long patNum,string logText,long fKey) {
			MakeLogEntry(permType,patNum,logText,fKey,LogSources.None,DateTime.MinValue);
		}

		public static void MakeLogEntry(Permissions permType,long patNum,string logText,LogSources logSource) {
			MakeLogEntry(permType,patNum,logText,0,logSource,DateTime.MinValue);
		}

		public static void MakeLogEntry(Permissions permType,long patNum,string logText,long fKey,LogSources logSource) {
			MakeLogEntry(permType,patNum,logText,fKey,logSource,DateTime.MinValue);
		}

		///<summary>Records the action as above, with the row it concerns (fKey), the program that did it, and the row's timestamp before the change.</summary>
		public static void MakeLogEntry(Permissions permType,long patNum,string logText,long fKey,LogSources logSource,DateTime dateTPrevious) {
			RowCrud.Insert(new SecurityLog {
				PermType=permType,
				UserNum=Security.CurUser?.UserNum??0,
				LogDateTime=MiscData.GetNowDateTime(),
				LogText=logText,
				PatNum=patNum,
				CompName=Environment.MachineName,
				FKey=fKey,
				LogSource=logSource,
				DateTPrevious=dateTPrevious
			});
		}

		///<summary>Records the action as above under the given user, for callers that run without a logged-on user.</summary>
		public static void MakeLogEntryNoCache(Permissions permType,long patNum,string logText,long userNum,LogSources logSource) {
			RowCrud.Insert(new SecurityLog {
				PermType=permType,
				UserNum=userNum,
				LogDateTime=MiscData.GetNowDateTime(),
				LogText=logText,
				PatNum=patNum,
				CompName=Environment.MachineName,
				LogSource=logSource
			});
		}
	}
}
