using System;
using System.Collections.Generic;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads and writes rows of the repeatcharge table.</summary>
	public class RepeatCharges {
		///<summary>The repeat charges of the patient.</summary>
		public static RepeatCharge[] Refresh(long patNum) {
			return RowCrud.SelectMany<RepeatCharge>("PatNum="+DbHelper.ParamChar+"patNum",new OdSqlParameter("patNum",OdDbType.Text,SOut.Long(patNum))).ToArray();
		}

		///<summary>The repeat charges of every patient of the guarantor's family, and of the super family when one is given.</summary>
		public static List<RepeatCharge> GetByGuarantorOrSuperFamily(long guarantor,long superFamily) {
			return RowCrud.TableToList<RepeatCharge>(DataCore.GetTable("SELECT repeatcharge.* FROM repeatcharge "
				+"INNER JOIN patient ON patient.PatNum=repeatcharge.PatNum "
				+"WHERE patient.Guarantor="+DbHelper.ParamChar+"guarantor OR ("+DbHelper.ParamChar+"superFamily>0 AND patient.SuperFamily="+DbHelper.ParamChar+"superFamily) "
				+"ORDER BY repeatcharge.RepeatChargeNum",
				new OdSqlParameter("guarantor",OdDbType.Text,SOut.Long(guarantor)),new OdSqlParameter("superFamily",OdDbType.Text,SOut.Long(superFamily))));
		}

		public static long Insert(RepeatCharge repeatCharge) {
			return RowCrud.Insert(repeatCharge);
		}

		///<summary>Writes the columns that differ from the row in the database.</summary>
		public static void Update(RepeatCharge repeatCharge) {
			RowCrud.Update(repeatCharge,RowCrud.SelectOne<RepeatCharge>(repeatCharge.RepeatChargeNum)??new RepeatCharge());
		}

		///<summary>True when the charge has started (a start date is set and is not after today) and has not stopped (no stop date, or one after today).</summary>
		public static bool IsRepeatChargeActive(DateTime dateStart,DateTime dateStop) {
			return dateStart.Year>1880 && dateStart<=DateTime.Today && (dateStop.Year<1880 || dateStop>DateTime.Today);
		}
	}
}
