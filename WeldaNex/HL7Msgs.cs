using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Writes rows of the hl7msg table.</summary>
	public class HL7Msgs {
		public static long Insert(HL7Msg hl7Msg) {
			return RowCrud.Insert(hl7Msg);
		}
	}
}
