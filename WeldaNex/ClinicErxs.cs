using DataConnectionBase;
using System.Linq;
using WeldaNex.Crud;

namespace WeldaNex {
	public class ClinicErxs {
		///<summary>The row with the key, or null.</summary>
		public static ClinicErx GetOne(long key) {
			return RowCrud.SelectOne<ClinicErx>(key);
		}

		///<summary>Writes each column that differs from the stored row.</summary>
		public static void Update(ClinicErx row) {
			ClinicErx rowOld=GetOne(row.ClinicErxNum);
			RowCrud.Update(row,rowOld??new ClinicErx());
		}

		///<summary>The row of the eRx clinic with the id and key, or null.</summary>
		public static ClinicErx GetByClinicIdAndKey(string clinicId,string clinicKey) {
			return ClinicErxCrud.SelectMany("SELECT * FROM clinicerx WHERE ClinicId="+DbHelper.ParamChar+"clinicId AND ClinicKey="+DbHelper.ParamChar+"clinicKey",
				new OdSqlParameter("clinicId",OdDbType.Text,clinicId),new OdSqlParameter("clinicKey",OdDbType.Text,clinicKey)).FirstOrDefault();
		}

		public static long Insert(ClinicErx clinicErx) {
			return RowCrud.Insert(clinicErx);
		}
	}
}
