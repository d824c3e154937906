namespace CalmeFen {
	///<summary>Stand-in for a decoder of hidden strings (the SQL and file names of EhrCCDs) that is not part of this code. It decodes nothing and gives no plain text.</summary>
	internal static class CcdMessageStrings {
		internal static string A023a23b6c1f94ae8a2dd483604b70679(int key,int start,int length) {
			return "";
		}
	}
}
