using DataConnectionBase;
using System.Linq;
using WeldaNex.Crud;

namespace WeldaNex {
	public class ProviderErxs {
		///<summary>The row with the key, or null.</summary>
		public static ProviderErx GetOne(long key) {
			return RowCrud.SelectOne<ProviderErx>(key);
		}

		///<summary>Writes each column that differs from the stored row.</summary>
		public static void Update(ProviderErx row) {
			ProviderErx rowOld=GetOne(row.ProviderErxNum);
			RowCrud.Update(row,rowOld??new ProviderErx());
		}

		///<summary>The row of the provider with the NPI for the eRx vendor, or null.</summary>
		public static ProviderErx GetOneForNpiAndOption(string npi,ErxOption erxOption) {
			return ProviderErxCrud.SelectMany("SELECT * FROM providererx WHERE NationalProviderID="+DbHelper.ParamChar+"npi AND ErxType="+SOut.Int((int)erxOption),
				new OdSqlParameter("npi",OdDbType.Text,npi)).FirstOrDefault();
		}

		public static long Insert(ProviderErx providerErx) {
			return RowCrud.Insert(providerErx);
		}
	}
}
