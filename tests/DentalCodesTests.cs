/*
 * Checks SecureDentalCodes in three ways: a round trip through both the out-parameter and the
 * returning encrypt and decrypt calls, the hash QuickHashFile gives for a three-byte file, and
 * that the caller check refuses this assembly.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using DentalCodes;
using Xunit;

namespace Tests {
	public class DentalCodesTests {
		[Fact]
		public void EncryptDecrypt_RoundTrip() {
			Assert.True(SecureDentalCodes.Encrypt("first secret",out string encrypted));
			Assert.NotEqual("first secret",encrypted);
			Assert.True(SecureDentalCodes.Decrypt(encrypted,out string decrypted));
			Assert.Equal("first secret",decrypted);
			Assert.Equal("second secret",SecureDentalCodes.TryDecrypt(SecureDentalCodes.TryEncrypt("second secret")));
		}

		[Fact]
		public void QuickHashFile_SmallFileIsItsBytesAndSize() {
			string path=Path.GetTempFileName();
			File.WriteAllText(path,"abc");
			// The expected hash input is the file's 3 bytes followed by its length as a 4-byte int
			// from BitConverter, in machine byte order: 7 bytes in all.
			byte[] bytes=new byte[7];
			Encoding.ASCII.GetBytes("abc").CopyTo(bytes,0);
			BitConverter.GetBytes(3).CopyTo(bytes,3);
			Assert.Equal(Convert.ToBase64String(SHA512.Create().ComputeHash(bytes)),SecureDentalCodes.QuickHashFile(path));
			File.Delete(path);
		}

		[Fact]
		public void VerifyCallingAssembly_RefusesThisCaller() {
			// Assert.Throws needs the exact type, so both calls must throw a plain Exception.
			Assert.Throws<Exception>(() => SecureDentalCodes.VerifyCallingAssembly());
			Assert.Throws<Exception>(() => SecureDentalCodes.CreateSaltedHash("text"));
			//The V2 key lies behind the check, so V2 text does not decrypt.
			Assert.False(SecureDentalCodes.Decrypt("odv2e$AAAAAAAAAAAAAAAAAAAAAA==",out string plainText));
		}
	}
}
