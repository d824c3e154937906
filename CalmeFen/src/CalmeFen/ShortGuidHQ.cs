using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CalmeFen {
	/// <summary>
	/// Makes 7-character codes: six base-62 digits followed by one check digit.
	/// </summary>
	public class ShortGuidHQ {
		private static RandomNumberGenerator _rand=RandomNumberGenerator.Create();
		/// <summary>
		/// This is 62^6-1. GenerateShortGuid accepts only values below it.
		/// </summary>
		private static long _maxGuidValue=Convert.ToInt64(Math.Pow(62,6)-1);//62^6 = 56,800,235,584
		private static long _randGuidAsLong {
			get {
				// NextRandomDouble is below 1, so the product stays within 0 to _maxGuidValue.
				return Convert.ToInt64(NextRandomDouble()*_maxGuidValue);//0 to (62^6 - 1)
			}
		}
		/// <summary>
		/// The order of these characters sets each digit's value. Changing it breaks every code
		/// already issued.
		/// </summary>
		private const string _chars= "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";

		///<summary>Returns a cryptographically strong random number from 0 (inclusive) to 1 (exclusive).</summary>
		private static double NextRandomDouble() {
			byte[] arrayBytes=new byte[8];
			_rand.GetBytes(arrayBytes);
			// Keeps the top 53 bits, the full precision of a double, and divides by 2^53. The
			// result is always in [0,1).
			return (BitConverter.ToUInt64(arrayBytes,0)>>11)/(double)(1UL<<53);
		}

		///<summary>Generates a unique ShortGuidHQ.  Calls funcIsDuplicate to make sure the guid doesn't already exist.  Retries if a dup is found, but will limit the number of retries.</summary>
		public static string GenerateUniqueGuid(Func<string,bool> funcIsDuplicate) {
			int attempts=0;
			// After 1000 duplicates in a row this gives up and throws rather than looping forever.
			while(attempts<1000) {
				string shortGuid=GenerateGuid();
				if(!funcIsDuplicate(shortGuid)) {
					return shortGuid;
				}
				attempts++;
			}
			throw new Exception("Could not generate a unique ShortGuidHQ");
		}

		///<summary>Run to test how well short guid generation algorithm works.</summary>
		public static void Test(int iterations=1,bool regenerateGuid=true) {
			List<long> lstShortGuidAsLongs=new List<long>(iterations);
			List<string> lstShortGuidAsStrings=new List<string>(iterations);
			for(int i=1;i<=iterations;i++) {
				long shortGuidAsLong;
				string shortGuidAsString;
				GenerateGuid(out shortGuidAsLong,out shortGuidAsString);
				lstShortGuidAsLongs.Add(shortGuidAsLong);
				lstShortGuidAsStrings.Add(shortGuidAsString);
				if(regenerateGuid) {
					//As a sanity check: Generate the long guid back into a string guid, and make sure they match.
					string shortGuidGenerated=GenerateShortGuid(shortGuidAsLong);
					if(shortGuidAsString!=shortGuidGenerated) {
						throw new Exception("Guid mismatch");
					}
				}
			}
			//Hi-jacking this block to show how frequently the core guid is duplicated.
			lstShortGuidAsLongs.GroupBy(x => x)
				.Where(x => x.Count()>1)
				.OrderByDescending(x => x.ToList().Count)
				.ThenBy(x => x.Key)
				.ToDictionary(x => x.Key,x => x.ToList().Count); //Just here to force enumeration.
			//Check for dups.
			lstShortGuidAsStrings.GroupBy(x => x)
				.Where(x => x.Count()>1)
				.OrderByDescending(x => x.ToList().Count)
				.ThenBy(x => x.Key)
				.ToDictionary(x => x.Key,x =>x.ToList().Count); //Just here to force enumeration
		}

		///<summary>Returns true if the check digit is correct, may be used with tryParse() methods.</summary>
		public static bool ValidateChecksum(string shortGuid, out string err) {
			err="";
			try {
				// Only exact 7-character input is checked. Null, empty or any other length fails.
				if(string.IsNullOrEmpty(shortGuid) || shortGuid.Length!=7) {
					throw new Exception("Invalid shortGuid:"+shortGuid);//need to throw exception to escape method.
				}
				char checkDigit=shortGuid[6]; //last char is the check digit.
				long sumOfFirstSixCharacters=0;
				for(int i=0;i<6;i++) {
					// A character not in _chars gives -1 from IndexOf, which usually makes the
					// checksum fail.
					long charVal=(long)_chars.IndexOf(shortGuid[i]);
					sumOfFirstSixCharacters+=charVal;
				}
				// The check digit is the sum of the six digit values mod 62, the same rule
				// GenerateShortGuid uses.
				if(sumOfFirstSixCharacters%62!=(long)_chars.IndexOf(checkDigit)) {
					throw new Exception("Checksum is incorrect for ShortGuidHQ.");//need to throw exception to escape method.
				}
				return true;
			}
			catch (Exception ex) {
				// Errors come back through err and a false return, so callers never have to catch.
				err=ex.Message;//Let the calling code decide what to do with the exception.
			}
			return false;
		}

		///<summary>Used in sanity check testing process.</summary>
		public static void GenerateGuid(out long asLong,out string asString) {
			// Returns the raw number along with the string so Test can convert it back and
			// compare.
			asLong=_randGuidAsLong;//0-(62^6 - 1) = 56800235583
			asString=GenerateShortGuid(asLong);
			//Sanity check that the generated short guid generated is valid by running the same checksum algorithm as the server.
			string err;
			if(!ValidateChecksum(asString,out err)) {
				throw new Exception("ShortGuidHQ failed its own internal checksum validation. Inner exception: "+err);//should never happen.
			}
		}

		///<summary>Normal way to generate ShortGuidHQs.</summary>
		public static string GenerateGuid() {
			string ret=GenerateShortGuid(_randGuidAsLong);
			//Sanity check that the generated short guid generated is valid by running the same checksum algorithm as the server.
			string err;
			if(!ValidateChecksum(ret,out err)) {
				throw new Exception("ShortGuidHQ failed its own internal checksum validation. Inner exception: "+err);//should never happen.
			}
			return ret;
		}

		///<summary>Generates a numeric code up to 6 digits long. (up to 999,999)</summary>
		public static string GenerateVerificationCode() {
			// Rounds to the nearest whole number in 0 to 999,999 and left-pads to 6 digits. For
			// example, 42 becomes "000042".
			string verificationCode=Convert.ToInt32((NextRandomDouble()*999999)).ToString().PadLeft(6,'0');
			return verificationCode;
		}

		///<summary>Converts a number into six characters followed by a check digit. {AsLong 0-56800235583}</summary>
		private static string GenerateShortGuid(long asLong) {
			string ret="";
			if(asLong<0 || asLong >=_maxGuidValue) {
				throw new Exception("ShortGuidHQ out of range, was:");//should not happen.
			}
			long remainder = asLong;
			long[] digitsAsCharIndexes = new long[6];
			// Writes the most significant base-62 digit first. For example, 63 gives indexes
			// 0,0,0,0,1,1, so the result is "000011" plus check digit '2' (1+1), making "0000112".
			for(int i=5;i>=0;i--) {
				long powOf62=Convert.ToInt64(Math.Pow(62,i));
				digitsAsCharIndexes[i]=remainder/powOf62;
				remainder=remainder%powOf62;
				ret+=ConvertToCharacter(digitsAsCharIndexes[i]).ToString();
			}
			char checksumDigit=ConvertToCharacter(digitsAsCharIndexes.Sum()%62);
			ret+=checksumDigit.ToString();
			return ret;
		}

		private static char ConvertToCharacter(long input) {
			if(input<0 || input >=_chars.Length) {
				throw new Exception("Invalid characters index was "+_chars.Length.ToString()+" characters long ("+input.ToString());//should not happen.
			}
			return _chars[(int)input];
		}
	}
}
