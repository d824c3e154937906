using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace ODCrypt {
	///<summary>AES encryption and GZip compression of strings; both give base64 text.</summary>
	public class Encryption {
		///<summary>Encrypts with one of two built-in keys, picked by useKey2; the decrypting end must pass the same useKey2. On failure the error is appended to errMsg.</summary>
		public static bool EncryptString(string str,bool useKey2,out string encrypted,ref string errMsg) {
			return RunRef(() => Crypt(str,true,BuiltInKey(useKey2),BuiltInIV(useKey2)),out encrypted,ref errMsg);
		}

		///<summary>As above, but errMsg holds only the error. C# can't overload on ref versus out alone, so this one has a trailing optional parameter that callers leave out.</summary>
		public static bool EncryptString(string str,bool useKey2,out string encrypted,out string errMsg,bool overloadOnly=true) {
			return Run(() => Crypt(str,true,BuiltInKey(useKey2),BuiltInIV(useKey2)),out encrypted,out errMsg);
		}

		///<summary>Encrypts with the given key and initialization vector, any non-null strings; the SHA-256 of each gives the AES key and IV. useKey2 has no effect here.</summary>
		public static bool EncryptString(string str,bool useKey2,string key,string iv,out string encrypted,out string errMsg) {
			return Run(() => Crypt(str,true,Hash(key,32),Hash(iv,16)),out encrypted,out errMsg);
		}

		///<summary>Reverses EncryptString with the same useKey2. On failure the error is appended to errMsg.</summary>
		public static bool DecryptString(string str,bool useKey2,out string decrypted,ref string errMsg) {
			return RunRef(() => Crypt(str,false,BuiltInKey(useKey2),BuiltInIV(useKey2)),out decrypted,ref errMsg);
		}

		///<summary>As above, but errMsg holds only the error. The trailing optional parameter only keeps this apart from the ref overload.</summary>
		public static bool DecryptString(string str,bool useKey2,out string decrypted,out string errMsg,bool overloadOnly=true) {
			return Run(() => Crypt(str,false,BuiltInKey(useKey2),BuiltInIV(useKey2)),out decrypted,out errMsg);
		}

		///<summary>Reverses EncryptString with the same key and initialization vector. A wrong key fails on the padding or on the text that comes out.</summary>
		public static bool DecryptString(string str,bool useKey2,string key,string iv,out string decrypted,out string errMsg) {
			return Run(() => Crypt(str,false,Hash(key,32),Hash(iv,16)),out decrypted,out errMsg);
		}

		///<summary>GZips the UTF-8 bytes of str into base64. On failure the error is appended to errMsg.</summary>
		public static bool CompressString(string str,out string compressed,ref string errMsg) {
			return RunRef(() => Zip(str),out compressed,ref errMsg);
		}

		///<summary>As above, but errMsg holds only the error. The trailing optional parameter only keeps this apart from the ref overload.</summary>
		public static bool CompressString(string str,out string compressed,out string errMsg,bool overloadOnly=true) {
			return Run(() => Zip(str),out compressed,out errMsg);
		}

		///<summary>Reverses CompressString. On failure the error is appended to errMsg.</summary>
		public static bool DecompressString(string str,out string decompressed,ref string errMsg) {
			return RunRef(() => Unzip(str),out decompressed,ref errMsg);
		}

		///<summary>As above, but errMsg holds only the error. The trailing optional parameter only keeps this apart from the ref overload.</summary>
		public static bool DecompressString(string str,out string decompressed,out string errMsg,bool overloadOnly=true) {
			return Run(() => Unzip(str),out decompressed,out errMsg);
		}

		///<summary>Turns any Unicode text into plain ASCII (base64 of its UTF-8 bytes), so it passes through code that only keeps ASCII.</summary>
		public static string EncodeForUnicode(string str) {
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
		}

		///<summary>Reverses EncodeForUnicode.</summary>
		public static string DecodeForUnicode(string str) {
			return Encoding.UTF8.GetString(Convert.FromBase64String(str));
		}

		private static bool Run(Func<string> func,out string result,out string errMsg) {
			try {
				result=func();
				errMsg="";
				return true;
			}
			catch(Exception ex) {
				result="";
				errMsg=ex.Message;
				return false;
			}
		}

		private static bool RunRef(Func<string> func,out string result,ref string errMsg) {
			string err;
			if(Run(func,out result,out err)) {
				return true;
			}
			errMsg+=err;
			return false;
		}

		///<summary>Encrypts text into base64, or decrypts base64 into text. Decrypted bytes that aren't valid UTF-8 throw.</summary>
		private static string Crypt(string str,bool isEncrypt,byte[] key,byte[] iv) {
			using(Aes aes=Aes.Create())
			using(ICryptoTransform transform=isEncrypt?aes.CreateEncryptor(key,iv):aes.CreateDecryptor(key,iv)) {
				byte[] input=isEncrypt?Encoding.UTF8.GetBytes(str):Convert.FromBase64String(str);
				byte[] output=transform.TransformFinalBlock(input,0,input.Length);
				return isEncrypt?Convert.ToBase64String(output):new UTF8Encoding(false,true).GetString(output);
			}
		}

		private static string Zip(string str) {
			byte[] bytes=Encoding.UTF8.GetBytes(str);
			using(MemoryStream ms=new MemoryStream()) {
				using(GZipStream gzip=new GZipStream(ms,CompressionMode.Compress)) {
					gzip.Write(bytes,0,bytes.Length);
				}
				return Convert.ToBase64String(ms.ToArray());
			}
		}

		private static string Unzip(string str) {
			using(GZipStream gzip=new GZipStream(new MemoryStream(Convert.FromBase64String(str)),CompressionMode.Decompress))
			using(StreamReader reader=new StreamReader(gzip,Encoding.UTF8)) {
				return reader.ReadToEnd();
			}
		}

		///<summary>The first length bytes of the SHA-256 of str's UTF-8 bytes.</summary>
		private static byte[] Hash(string str,int length) {
			using(SHA256 sha=SHA256.Create()) {
				byte[] hash=sha.ComputeHash(Encoding.UTF8.GetBytes(str));
				Array.Resize(ref hash,length);
				return hash;
			}
		}

		private static byte[] BuiltInKey(bool useKey2) {
			return Hash("ODCrypt built-in key "+(useKey2?2:1),32);
		}

		private static byte[] BuiltInIV(bool useKey2) {
			return Hash("ODCrypt built-in IV "+(useKey2?2:1),16);
		}
	}
}
