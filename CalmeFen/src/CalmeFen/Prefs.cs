/*
 * Reads rows from the preference table by PrefName and returns them as a raw DataTable, either for
 * a fixed set of three preferences or for caller-given names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CalmeFen.Remoting;
using WeldaNex;
using CodeBase;
using DrameVex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web.Http;

namespace CalmeFen {
	public class Prefs {

		/// <summary>
		/// Only the three named preferences are fetched, combined with OR.
		/// </summary>
		public static DataTable RefreshCache(Credentials credentials) {
			return DataCore.GetTable(
				"SELECT * FROM preference WHERE PrefName='"+DataConnectionBase.SOut.String(PrefName.ScheduleProvEmpSchedule.ToString())+"' "
				+"OR PrefName='"+PrefName.TimeCardSecurity+"' "
				+"OR PrefName='"+PrefName.MobileExcludeApptsBeforeDate+"'"
			);
		}

		///<summary>Gets a specific preference based on the prefName given.</summary>
		public static DataTable GetPrefByName(Credentials credentials, string prefName) {
			// Wraps the single name in a one-item list and passes null credentials.
			return GetPrefsByName(null,new List<string>() {
				prefName
			});
		}

		public static DataTable GetPrefsByName(Credentials credentials, List<string> prefNames) {
			DataTable table=new DataTable();
			// An empty list returns an empty DataTable without a query.
			if(prefNames.Count<1){
				return table;
			}
			string command="";
			for(int i=0;i<prefNames.Count;i++){
				if(i>0){
					command+=" OR";
				}
				// Names are joined with OR, so ["A","B"] gives "SELECT * FROM preference WHERE
				// PrefName='A' OR PrefName='B' ".
				command+=" PrefName='"+DataConnectionBase.SOut.String(prefNames[i].ToString())+"'";
			}
			command+=" ";
			return DataCore.GetTable("SELECT * FROM preference WHERE"+command);
		}
		
	}
}
