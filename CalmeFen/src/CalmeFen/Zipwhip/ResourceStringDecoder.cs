/*
 * Produces a string from three integers. It reads an embedded manifest resource, copies a slice of
 * its bytes, XORs them with bytes from a seeded Random, and decodes the result as UTF-16. Each
 * result is cached by key, and the whole lookup runs under a Monitor lock on _lockObj. That lock
 * means one thread at a time creates, reads or fills the lazily built cache.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Collections.Generic;

namespace CalmeFen.Zipwhip
{
	internal static class ResourceStringDecoder
	{
		private static readonly object _lockObj;

		private static Dictionary<int, string> _dictCache;

		static ResourceStringDecoder()
		{
			ResourceStringDecoder._lockObj = new object();
		}

		internal static string DecodeResourceString(int Key, int Start, int Length)
		{
			string str;
			object lockObj = ResourceStringDecoder._lockObj;
			Monitor.Enter(lockObj);
			try
			{
				// The transformed key is both the cache key and the Random seed, so repeated calls
				// with the same Key hit the cache and regenerate identical mask bytes.
				int key = Key ^ 1669807087;
				if (ResourceStringDecoder._dictCache == null || !ResourceStringDecoder._dictCache.ContainsKey(key))
				{
					Assembly executingAssembly = Assembly.GetExecutingAssembly();
					byte[] numArray = null;
					using (Stream manifestResourceStream = executingAssembly.GetManifestResourceStream("90d23dccde544a57822149025c46cd69"))
					{
						numArray = new byte[manifestResourceStream.Length];
						manifestResourceStream.Read(numArray, 0, Convert.ToInt32(manifestResourceStream.Length));
					}
					int start = Start;
					byte[] publicKeyToken = executingAssembly.GetName().GetPublicKeyToken();
					// The start offset depends on the assembly's public key token. With an 8-byte
					// token it is XORed with both 4-byte halves, otherwise with a fixed value, so
					// signing changes which bytes are read.
					if (publicKeyToken == null || publicKeyToken.Length != 8)
					{
						start = start ^ 881580182;
					}
					else
					{
						int num = BitConverter.ToInt32(publicKeyToken, 0);
						start = start ^ num ^ BitConverter.ToInt32(publicKeyToken, 4);
					}
					int length = Length ^ 1997731280;
					byte[] numArray1 = new byte[length];
					int num1 = 0;
					// A start or length outside the resource array throws. The finally block still
					// releases the lock, and nothing is cached for that key.
					for (int i = start; i < start + length; i++)
					{
						int num2 = num1;
						num1 = num2 + 1;
						numArray1[num2] = numArray[i];
					}
					byte[] numArray2 = new byte[length];
					(new Random(key)).NextBytes(numArray2);
					for (int j = 0; j < length; j++)
					{
						numArray1[j] ^= numArray2[j];
					}
					string str1 = Encoding.Unicode.GetString(numArray1);
					if (ResourceStringDecoder._dictCache == null)
					{
						ResourceStringDecoder._dictCache = new Dictionary<int, string>();
					}
					// Add cannot meet a duplicate here, because this branch runs only when the key
					// is absent and the lock is held.
					ResourceStringDecoder._dictCache.Add(key, str1);
					str = str1;
				}
				else
				{
					str = ResourceStringDecoder._dictCache[key];
				}
			}
			finally
			{
				Monitor.Exit(lockObj);
			}
			return str;
		}
	}
}
