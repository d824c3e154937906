namespace CalmeFen {
	///<summary>Stand-in for a decoder of hidden strings (the method names EhrCCDDto sends) that is not part of this code. It decodes nothing and gives no plain text.</summary>
	internal static class CcdRemotingStrings {
		internal static string A013586bce3cf405393bb92331fefe297(int key,int start,int length) {
			return "";
		}
	}
}
