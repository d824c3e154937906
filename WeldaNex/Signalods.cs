using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataConnectionBase;

namespace WeldaNex {
	public class Signalods {
		///<summary>The database time of the last RefreshForWeb; signals after it are new.</summary>
		public static DateTime SignalLastRefreshedWeb=DateTime.MinValue;
		///<summary>What the new signals of the last RefreshForWeb said is out of date (signalod.IType).</summary>
		public static List<int> ListITypesLastRefresh=new List<int>();

		///<summary>Tells the other programs on this database that what the type names is out of date: a signal of the type at the database's time.</summary>
		public static void SetInvalid(InvalidType invalidType) {
			DataCore.NonQ("INSERT INTO signalod (IType,SigDateTime) VALUES ("+SOut.Int((int)invalidType)+",NOW())");
		}

		///<summary>Reads the signals sent since the last refresh and moves the mark to now. The web layer here keeps no caches (every read goes to the database), so the types are only kept.</summary>
		public static void RefreshForWeb() {
			DateTime dateTimeNow=MiscData.GetNowDateTime();
			DataTable table=DataCore.GetTable("SELECT DISTINCT IType FROM signalod WHERE SigDateTime>@Last AND SigDateTime<=@Now",
				new OdSqlParameter("Last",OdDbType.Text,SignalLastRefreshedWeb),new OdSqlParameter("Now",OdDbType.Text,dateTimeNow));
			ListITypesLastRefresh=table.Rows.OfType<DataRow>().Select(x => SIn.Int(x["IType"].ToString())).ToList();
			SignalLastRefreshedWeb=dateTimeNow;
		}

		///<summary>Inserts the signals, each dated now by the database's clock (the time RefreshForWeb compares with).</summary>
		public static void Insert(Signalod[] arraySignals) {
			DateTime dateTimeNow=MiscData.GetNowDateTime();
			foreach(Signalod signal in arraySignals) {
				signal.SigDateTime=dateTimeNow;
				Crud.RowCrud.Insert(signal);
			}
		}
	}
}
