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
	}
}
