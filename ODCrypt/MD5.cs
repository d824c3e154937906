namespace ODCrypt {
	///<summary>MD5 hashes.</summary>
	public class MD5 {
		///<summary>The 16-byte MD5 hash of the bytes.</summary>
		public static byte[] Hash(byte[] data) {
			using(System.Security.Cryptography.MD5 md5=System.Security.Cryptography.MD5.Create()) {
				return md5.ComputeHash(data);
			}
		}
	}
}
