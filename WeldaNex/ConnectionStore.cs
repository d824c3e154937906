using System;
using DataConnectionBase;

namespace WeldaNex {
	///<summary>Names of the databases a program connects to; each is looked up in ConnectionStore.xml (see CentralConnection.GetByName).</summary>
	public enum ConnectionNames {
		code_cache,
		Customer,
		CustomerOdWeb,
		CustomerPortal,
		customers,
		CustomersHQ,
		ehr,
		eServices,
		eservices,
		HQ,
		laptop_gigabyte,
		localhost,
		localhost_admin,
		localhost_oracle,
		ODXam_19_1,
		office,
		OpenDentRoot,
		RegKey,
		WEB,
		ZenveLinTest
	}

	public class ConnectionStore {
		///<summary>Sets the named database for all threads; unless skipValidation, connects to it once first (which throws if it can't).</summary>
		public static void SetDb(ConnectionNames connectionName,bool skipValidation) {
			CentralConnection connection=CentralConnection.GetByName(connectionName.ToString());
			new DataConnection().SetDb(connection.ServerName,connection.DatabaseName,connection.MySqlUser,connection.MySqlPassword,"","",DatabaseType.MySql,skipValidation);
		}

		///<summary>Sets the named database for the current thread after connecting to it once (which throws if it can't).</summary>
		public static CentralConnection SetDbT(ConnectionNames connectionName) {
			CentralConnection connection=CentralConnection.GetByName(connectionName.ToString());
			new DataConnection().SetDbT(connection.ServerName,connection.DatabaseName,connection.MySqlUser,connection.MySqlPassword,"","",DatabaseType.MySql,false);
			return connection;
		}
	}

	///<summary>Runs code against a named database on the current thread, then gives the thread back its previous database.</summary>
	public class DataAction {
		///<summary>Runs func against the named database, eServices when none is named.</summary>
		public static T GetT<T>(Func<T> func,ConnectionNames connectionName=ConnectionNames.eServices) {
			CentralConnection connectionOld=DataConnection.ThreadConnection;
			try {
				ConnectionStore.SetDbT(connectionName);
				return func();
			}
			finally {
				DataConnection.ThreadConnection=connectionOld;
			}
		}

		public static T GetEServices<T>(Func<T> func) {
			return GetT(func,ConnectionNames.eServices);
		}

		public static void RunEServices(Action action) {
			GetEServices(() => { action(); return true; });
		}

		public static T GetCustomers<T>(Func<T> func) {
			return GetT(func,ConnectionNames.customers);
		}

		public static void RunCustomers(Action action) {
			GetCustomers(() => { action(); return true; });
		}

		///<summary>Runs func against the practice (dental office) database on this computer.</summary>
		public static T GetPractice<T>(Func<T> func) {
			return GetT(func,ConnectionNames.localhost);
		}

		public static void RunPractice(Action action) {
			GetPractice(() => { action(); return true; });
		}
	}
}
