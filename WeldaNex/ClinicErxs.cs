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
	}
}
