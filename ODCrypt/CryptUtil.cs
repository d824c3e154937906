using System.Security.Cryptography;
using System.Text;

namespace ODCrypt {
	public class CryptUtil {
		private const string _chars="ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

		///<summary>A string of length letters and digits from a cryptographic random source.</summary>
		public static string RandomString(int length) {
			byte[] bytes=new byte[length];
			using(RNGCryptoServiceProvider rng=new RNGCryptoServiceProvider()) {
				rng.GetBytes(bytes);
			}
			StringBuilder sb=new StringBuilder(length);
			for(int i=0;i<length;i++) {
				sb.Append(_chars[bytes[i]%_chars.Length]);
			}
			return sb.ToString();
		}
	}
}
