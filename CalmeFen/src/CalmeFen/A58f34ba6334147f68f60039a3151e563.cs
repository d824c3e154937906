namespace CalmeFen {
	///<summary>Stand-in for a decoder of hidden strings (the XML tags and table name of Serializing.CdtRP) that is not part of this code. It decodes nothing and gives no plain text.</summary>
	internal static class A58f34ba6334147f68f60039a3151e563 {
		internal static string A8afc0358774443308f92dff275d6e13d(int key,int start,int length) {
			return "";
		}
	}
}
