namespace CalmeFen {
	///<summary>Stand-in for a decoder of hidden strings (the XML tags of Serializing.CCDPP) that is not part of this code. It decodes nothing and gives no plain text.</summary>
	internal static class A4e0224192661467493016adfd59e5da5 {
		internal static string Ad50ddf71b3004e928c1134e210b1372e(int key,int start,int length) {
			return "";
		}
	}
}
