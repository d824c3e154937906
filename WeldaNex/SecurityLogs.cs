using System;
using DataConnectionBase;

namespace WeldaNex {
	///<summary>The audit trail: rows of the securitylog table.</summary>
	public class SecurityLogs {
		public static void MakeLogEntry(Permissions permType,long patNum,string logText,LogSources logSource) {
			MakeLogEntry(permType,patNum,logText,0,logSource,DateTime.MinValue);
		}

		public static void MakeLogEntry(Permissions permType,long patNum,string logText,long fKey,LogSources logSource) {
			MakeLogEntry(permType,patNum,logText,fKey,logSource,DateTime.MinValue);
		}

		///<summary>Logs what the current user (Security.CurUser, 0 if none) did. dateTPrevious is the changed row's timestamp before the change.</summary>
		public static void MakeLogEntry(Permissions permType,long patNum,string logText,long fKey,LogSources logSource,DateTime dateTPrevious) {
			string command="INSERT INTO securitylog (PermType,UserNum,LogDateTime,LogText,PatNum,FKey,LogSource,DateTPrevious) VALUES("
				+SOut.Int((int)permType)+","
				+SOut.Long(Security.CurUser?.UserNum??0)+","
				+DbHelper.Now()+","
				+DbHelper.ParamChar+"paramLogText,"
				+SOut.Long(patNum)+","
				+SOut.Long(fKey)+","
				+SOut.Int((int)logSource)+","
				+SOut.DateT(dateTPrevious)+")";
			DataCore.NonQ(command,new OdSqlParameter("paramLogText",OdDbType.Text,logText??""));
		}
	}

	///<summary>What a user did, as the security log records it.</summary>
	public enum Permissions {
		AppointmentCreate,
		AppointmentEdit,
		AppointmentCompleteEdit,
		ConfirmUpdate,
		PatientCreate,
		ProcComplCreate,
		ProcComplEdit,
	}

	///<summary>The program that made a security log entry.</summary>
	public enum LogSources {
		FHIR,
	}
}
