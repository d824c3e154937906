using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the laboratory table.</summary>
	public class Laboratories {
		///<summary>The laboratory, or null.</summary>
		public static Laboratory GetOne(long laboratoryNum) {
			return RowCrud.SelectOne<Laboratory>(laboratoryNum);
		}
	}
}
