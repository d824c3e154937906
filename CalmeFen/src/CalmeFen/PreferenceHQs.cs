using CodeBase;
using WeldaNex;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace CalmeFen {
	public class PreferenceHQs {
		#region Cache pattern
		private static List<PreferenceHQ> _listt;

		private static object _lockObj;

		public PreferenceHQs() { }

		static PreferenceHQs() {
			_listt =new List<PreferenceHQ>();
			_lockObj =new object();
		}
		
		#endregion

		//Custom---------------------------------------------------------------------------------------------------------------

		#region Helpers

		public static string GetDbPrefName(PrefNameHQ prefName) { return prefName.ToString(); }

		///<summary>Gets copy from cache.</summary>
		private static PreferenceHQ GetPrefGeneral(PrefNameHQ prefName) {
			RefreshCacheIfEmpty();
			lock(_lockObj) {
				PreferenceHQ prefOut=_listt.FirstOrDefault(x => x.PrefName==PreferenceHQs.GetDbPrefName(prefName));
				if(prefOut == null) {
					throw new Exception("There was an error getting the following preference: "+PreferenceHQs.GetDbPrefName(prefName));
				}
				return prefOut.Copy();
			}
		}
		
		private static bool TryGetPref(PrefNameHQ prefName,out PreferenceHQ pref) {
			pref = new PreferenceHQ();
			RefreshCacheIfEmpty();
			lock(_lockObj) {
				PreferenceHQ prefOut=_listt.FirstOrDefault(x => x.PrefName==PreferenceHQs.GetDbPrefName(prefName));
				if(prefOut==null) {
					return false;
				}
				pref = prefOut.Copy();
				return true;
			}
		}

		private static void InsertPref(PrefNameHQ prefName,string valueString) {
			string command="INSERT INTO preferenceHQ (PrefName,ValueString) "
				+"VALUES ('"+PreferenceHQs.GetDbPrefName(prefName)+"','"+valueString+"')";
			DataCore.NonQ(command);
		}

		private static void UpdatePref(PrefNameHQ prefName,string valueString) {
			string command="UPDATE preferenceHQ SET ValueString='"+valueString+"' WHERE PrefName='"+PreferenceHQs.GetDbPrefName(prefName)+"'";
			DataCore.NonQ(command);
		}

		#endregion

		#region RefreshCache

		///<summary>Fills the cache from the database when it holds nothing yet.</summary>
		private static void RefreshCacheIfEmpty() {
			bool isEmpty;
			lock(_lockObj) {
				isEmpty=_listt.IsNullOrEmpty();
			}
			if(isEmpty) {
				RefreshCache();
			}
		}

		public static void RefreshCache() {
			var command="SELECT * FROM preferenceHQ";
			var dataTable=DataCore.GetTable(command);
			dataTable.TableName="PreferenceHQ";
			var listt=PreferenceHQCrud.TableToList(dataTable);
			lock(_lockObj) {
				_listt=listt;
			}
		}

		#endregion

		//Automation-----------------------------------------------------------------------------------------------------------
		#region Get...

		///<summary>Never returns null.</summary>
		public static long GetLong(PrefNameHQ prefName) {
			PreferenceHQ pref=GetPrefGeneral(prefName);
			return DataConnectionBase.SIn.Long(pref.ValueString,true);
		}

		///<summary>Never returns null.</summary>
		public static int GetInt(PrefNameHQ prefName) {
			PreferenceHQ pref=GetPrefGeneral(prefName);
			return DataConnectionBase.SIn.Int(pref.ValueString,true);
		}

		///<summary>Never returns null.</summary>
		public static byte GetByte(PrefNameHQ prefName) {
			PreferenceHQ pref=GetPrefGeneral(prefName);
			return DataConnectionBase.SIn.Byte(pref.ValueString,true);
		}

		///<summary>Never returns null.</summary>
		public static double GetDouble(PrefNameHQ prefName) {
			PreferenceHQ pref=GetPrefGeneral(prefName);
			return DataConnectionBase.SIn.Double(pref.ValueString,false);

		}

		///<summary>Never returns null.</summary>
		public static float GetFloat(PrefNameHQ prefName) {
			PreferenceHQ pref=GetPrefGeneral(prefName);
			return DataConnectionBase.SIn.Float(pref.ValueString);
		}

		///<summary>Never returns null.</summary>
		public static bool GetBool(PrefNameHQ prefName) {
			PreferenceHQ pref=GetPrefGeneral(prefName);
			return DataConnectionBase.SIn.Bool(pref.ValueString);
		}

		///<summary>Never returns null. If valString empty, then returns empty string.</summary>
		public static string GetString(PrefNameHQ prefName) {
			PreferenceHQ pref=GetPrefGeneral(prefName);
			return pref.ValueString;
		}

		///<summary>Never returns null.</summary>
		public static DateTime GetDate(PrefNameHQ prefName) {
			return DataConnectionBase.SIn.Date(GetPrefGeneral(prefName).ValueString);
		}

		///<summary>Never returns null.</summary>
		public static DateTime GetDateT(PrefNameHQ prefName) {
			return DataConnectionBase.SIn.DateT(GetPrefGeneral(prefName).ValueString);
		}

		#endregion
		#region Upsert...
		
		///<summary>Returns true if value changed in either cache or db. Inserts a row into db if pref did not exist. Uses Int, but operates most similarly to a long type.</summary>
		public static bool UpsertInt(PrefNameHQ prefName,int newValue) {
			return UpsertLong(prefName,newValue);
		}
		
		///<summary>Returns true if value changed in either cache or db. Inserts a row into db if pref did not exist. Uses Byte, but operates most similarly to a long type.</summary>
		public static bool UpsertByte(PrefNameHQ prefName,byte newValue) {
			return UpsertLong(prefName,newValue);
		}

		///<summary>Returns true if value changed in either cache or db. Inserts a row into db if pref did not exist.</summary>
		public static bool UpsertLong(PrefNameHQ prefName,long newValue) {
			if(!TryGetPref(prefName,out PreferenceHQ pref)) {
				InsertPref(prefName,DataConnectionBase.SOut.Long(newValue));
				RefreshCache();
				return true;
			}
			if(DataConnectionBase.SIn.Long(pref.ValueString,true) == newValue) {
				return false;
			}
			UpdatePref(prefName,DataConnectionBase.SOut.Long(newValue));
			RefreshCache();
			return true;
		}
		
		///<summary>Returns true if value changed in either cache or db. Inserts a row into db if pref did not exist.</summary>
		public static bool UpsertDouble(PrefNameHQ prefName,double newValue) {
			if(!TryGetPref(prefName,out PreferenceHQ pref)) {
				InsertPref(prefName,DataConnectionBase.SOut.Double(newValue,true));
				RefreshCache();
				return true;
			}
			if(DataConnectionBase.SIn.Double(pref.ValueString,false) == newValue) {
				return false;
			}
			UpdatePref(prefName,DataConnectionBase.SOut.Double(newValue,true));
			RefreshCache();
			return true;
		}

		///<summary>Returns true if value changed in either cache or db. Inserts a row into db if pref did not exist.</summary>
		public static bool UpsertBool(PrefNameHQ prefName,bool newValue) {
			if(!TryGetPref(prefName,out PreferenceHQ pref)) {
				InsertPref(prefName,DataConnectionBase.SOut.Bool(newValue));
				RefreshCache();
				return true;
			}
			if(DataConnectionBase.SIn.Bool(pref.ValueString) == newValue) {
				return false;
			}
			UpdatePref(prefName,DataConnectionBase.SOut.Bool(newValue));
			RefreshCache();
			return true;
		}
		
		///<summary>Returns true if value changed in either cache or db. Inserts a row into db if pref did not exist.</summary>
		public static bool UpsertString(PrefNameHQ prefName,string newValue) {
			if(!TryGetPref(prefName,out PreferenceHQ pref)) {
				InsertPref(prefName,DataConnectionBase.SOut.String(newValue));
				RefreshCache();
				return true;
			}
			if(pref.ValueString == newValue) {
				return false;
			}
			UpdatePref(prefName,DataConnectionBase.SOut.String(newValue));
			RefreshCache();
			return true;
		}
		#endregion

		#region Maintenance Tool Methods

		///<summary>Grabs all specified preferences from the database.</summary>
		public static List<PreferenceHQ> GetPrefsFromDb(List<PrefNameHQ> prefsIn) {
			List<string> prefStrings=prefsIn.Select(x => GetDbPrefName(x)).ToList();
			prefStrings.Add("{ RANDOM_PREF_TO_ADD_COMMA }");
			return PreferenceHQCrud.TableToList(DataCore.GetTable("SELECT * FROM preferenceHQ WHERE PrefName IN ("+string.Join(",",prefStrings.Select(x => "'"+x+"'"))+")"));
		}

		#endregion
	}
}
