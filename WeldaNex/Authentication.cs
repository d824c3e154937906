using System;
using System.Security.Cryptography;
using System.Text;

namespace WeldaNex {
	///<summary>Hashes and checks passwords. A stored password is written "HashType$Salt$Hash", the salt and hash in base64.</summary>
	public class Authentication {
		///<summary>The password hashed with SHA-512 and a new random salt.</summary>
		public static PasswordContainer GenerateLoginDetailsSHA512(string password) {
			byte[] salt=new byte[16];
			using(RandomNumberGenerator rng=RandomNumberGenerator.Create()) {
				rng.GetBytes(salt);
			}
			string saltStr=Convert.ToBase64String(salt);
			return new PasswordContainer(HashTypes.SHA512,saltStr,HashSHA512(password,saltStr));
		}

		///<summary>True when the user has a password and the given one hashes to it.</summary>
		public static bool CheckPassword(UserWeb userWeb,string password) {
			PasswordContainer loginDetails=userWeb.LoginDetails;
			if(loginDetails.HashType!=HashTypes.SHA512 || string.IsNullOrEmpty(loginDetails.Hash)) {
				return false;
			}
			return HashSHA512(password??"",loginDetails.Salt)==loginDetails.Hash;
		}

		///<summary>True when the reseller has a password and the given one hashes to it.</summary>
		public static bool CheckPassword(Reseller reseller,string password) {
			PasswordContainer loginDetails=DecodePass(reseller.ResellerPassword);
			if(loginDetails.HashType!=HashTypes.SHA512 || string.IsNullOrEmpty(loginDetails.Hash)) {
				return false;
			}
			return HashSHA512(password??"",loginDetails.Salt)==loginDetails.Hash;
		}

		///<summary>Reads a stored password; text that is not one gives a container of HashType None.</summary>
		public static PasswordContainer DecodePass(string passwordHash) {
			string[] parts=(passwordHash??"").Split('$');
			HashTypes hashType;
			if(parts.Length!=3 || !Enum.TryParse(parts[0],out hashType)) {
				return new PasswordContainer(HashTypes.None,"","");
			}
			return new PasswordContainer(hashType,parts[1],parts[2]);
		}

		public static string EncodePass(PasswordContainer loginDetails) {
			if(loginDetails==null || loginDetails.HashType==HashTypes.None) {
				return "";
			}
			return loginDetails.HashType+"$"+loginDetails.Salt+"$"+loginDetails.Hash;
		}

		///<summary>The MD5 hash of the text's UTF-8 bytes, as base 64. Null or empty text gives "".</summary>
		public static string HashPasswordMD5(string inputPass) {
			if(string.IsNullOrEmpty(inputPass)) {
				return "";
			}
			using(MD5 md5=MD5.Create()) {
				return Convert.ToBase64String(md5.ComputeHash(Encoding.UTF8.GetBytes(inputPass)));
			}
		}

		private static string HashSHA512(string password,string salt) {
			using(SHA512 sha=SHA512.Create()) {
				return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(salt+password)));
			}
		}
	}
}
