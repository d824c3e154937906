using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CodeBase {
	public static class MiscUtils {
		private const string ALPHANUMERIC="ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

		///<summary>The type, message and stack trace of the exception and of each inner exception.</summary>
		public static string GetExceptionText(Exception e) {
			StringBuilder strb=new StringBuilder();
			for(Exception ex=e;ex!=null;ex=ex.InnerException) {
				if(ex!=e) {
					strb.AppendLine("Inner exception:");
				}
				strb.AppendLine(ex.GetType().FullName+": "+ex.Message);
				if(ex.StackTrace!=null) {
					strb.AppendLine(ex.StackTrace);
				}
			}
			return strb.ToString();
		}

		///<summary>True if item equals any of the values.</summary>
		public static bool In<T>(T item,params T[] values) {
			return In(item,(IEnumerable<T>)values);
		}

		public static bool In<T>(T item,IEnumerable<T> values) {
			return values.Contains(item);
		}

		public static void ForEach<T>(IEnumerable<T> items,Action<T> action) {
			foreach(T item in items) {
				action(item);
			}
		}

		///<summary>A string of the given length of random letters and digits from a cryptographic generator.</summary>
		public static string CreateRandomAlphaNumericString(int length) {
			byte[] arrayBytes=new byte[length];
			using(RandomNumberGenerator rng=RandomNumberGenerator.Create()) {
				StringBuilder strb=new StringBuilder(length);
				while(strb.Length<length) {
					rng.GetBytes(arrayBytes);
					//Bytes of 248 and above are skipped so each character is equally likely (248=4*62).
					foreach(byte b in arrayBytes.Where(x => x<248).Take(length-strb.Length)) {
						strb.Append(ALPHANUMERIC[b%ALPHANUMERIC.Length]);
					}
				}
				return strb.ToString();
			}
		}
	}
}
