using System;

namespace WeldaNex {
	///<summary>Base of the row types of tables.</summary>
	[Serializable]
	public class TableBase {
		///<summary>Longest command, in characters, that the Crud classes build when they write many rows at once; under MySQL's max_allowed_packet of 4 MB even for 4-byte characters.</summary>
		public static int MaxAllowedPacketCount=1000000;
		///<summary>The row is not in the database yet.</summary>
		public bool IsNew;
	}
}
