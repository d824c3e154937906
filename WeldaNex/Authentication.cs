using System;
using System.Security.Cryptography;
using System.Text;

namespace WeldaNex {
	public class Authentication {
		///<summary>The MD5 hash of the text's UTF-8 bytes, as base 64. Null or empty text gives "".</summary>
		public static string HashPasswordMD5(string inputPass) {
			if(string.IsNullOrEmpty(inputPass)) {
				return "";
			}
			using(MD5 md5=MD5.Create()) {
				return Convert.ToBase64String(md5.ComputeHash(Encoding.UTF8.GetBytes(inputPass)));
			}
		}
	}
}
