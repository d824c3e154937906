namespace CalmeFen {
	///<summary>Stand-in for a decoder of hidden strings (the SQL of EServiceVersions) that is not part of this code. It decodes nothing and gives no plain text.</summary>
	internal static class StringLookup9 {
		internal static string A846a1ebdd32b48dab7d2a27e6032c678(int key,int start,int length) {
			return "";
		}
	}
}
