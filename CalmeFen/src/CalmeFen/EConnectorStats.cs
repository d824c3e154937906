using System.Collections.Generic;
using DataConnectionBase;
using CalmeFen.Crud;

namespace CalmeFen {
	public class EConnectorStats {
		///<summary>Gets one EConnStat from the db.</summary>
		public static TableTypes.EConnectorStat GetOne(long regKeyNum) {
			string command="SELECT * FROM econnectorstat WHERE RegKeyNum = "+SOut.Long(regKeyNum);
			return EConnectorStatCrud.SelectOne(command);
		}

		///<summary>Gets all EConnectorStats from the db.</summary>
		public static List<TableTypes.EConnectorStat> GetAll() {
			string command="SELECT * FROM econnectorstat";
			return EConnectorStatCrud.SelectMany(command);
		}

		///<summary>Inserts the EConnectorStat if it does not exist. Otherwise update it.</summary>
		public static void Upsert(TableTypes.EConnectorStat eConnStat) {
			if(eConnStat.EConnectorStatNum==0) {
				EConnectorStatCrud.Insert(eConnStat);
				return;
			}
			EConnectorStatCrud.Update(eConnStat);
		}
	}
}
