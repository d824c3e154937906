using System;
using System.Collections.Generic;
using System.Data;
using DataConnectionBase;

namespace WeldaNex {
	///<summary>Reads the office's preferences from a copy of the preference table that Prefs.RefreshCache fills (on first use, or when called).</summary>
	public class PrefC {
		private static Dictionary<string,string> _dictPrefs;
		private static object _lock=new object();

		///<summary>Replaces the copy with the rows of the table.</summary>
		internal static void FillCache(DataTable table) {
			Dictionary<string,string> dictPrefs=new Dictionary<string,string>();
			foreach(DataRow row in table.Rows) {
				dictPrefs[row["PrefName"].ToString()]=row["ValueString"].ToString();
			}
			lock(_lock) {
				_dictPrefs=dictPrefs;
			}
		}

		///<summary>The value of the preference; "" when it has no row.</summary>
		public static string GetString(PrefName prefName) {
			if(_dictPrefs==null) {
				Prefs.RefreshCache();
			}
			lock(_lock) {
				string value;
				return _dictPrefs.TryGetValue(prefName.ToString(),out value) ? value : "";
			}
		}

		///<summary>The value of the preference as a number; 0 when it has no row or is empty.</summary>
		public static int GetInt(PrefName prefName) {
			return SIn.Int(GetString(prefName),false);
		}

		public static long GetLong(PrefName prefName) {
			return SIn.Long(GetString(prefName),false);
		}

		public static double GetDouble(PrefName prefName) {
			return SIn.Double(GetString(prefName),false);
		}

		public static DateTime GetDate(PrefName prefName) {
			return SIn.Date(GetString(prefName));
		}

		///<summary>True when the value is 1 or true.</summary>
		public static bool GetBool(PrefName prefName) {
			return SIn.Bool(GetString(prefName));
		}

		///<summary>True when the office works with clinics (the ClinicsEnabled preference).</summary>
		public static bool HasClinicsEnabled {
			get { return GetBool(PrefName.ClinicsEnabled); }
		}

		///<summary>True in the maker's own (HQ) database: the IsODHQ preference.</summary>
		public static bool IsODHQ {
			get { return GetBool(PrefName.IsODHQ); }
		}

		///<summary>Where the patients' images are kept.</summary>
		public static DataStorageType AtoZfolderUsed {
			get { return (DataStorageType)GetInt(PrefName.AtoZfolderUsed); }
		}
	}

	///<summary>Where the patients' images are kept, stored as its number in the AtoZfolderUsed preference.</summary>
	public enum DataStorageType {
		InDatabase,
		LocalAtoZ,
		LocalAtoZverySlow,
		AmazonS3
	}
}
