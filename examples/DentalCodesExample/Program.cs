using System;
using DentalCodes;

namespace DentalCodesExample {
	///<summary>Encrypts and decrypts two strings, hashes a file (the first argument, else this program) and shows the caller check refusing this program.</summary>
	class Program {
		static int Main(string[] args) {
			foreach(string text in new[] { "first secret","second secret" }) {
				SecureDentalCodes.Encrypt(text,out string encrypted);
				SecureDentalCodes.Decrypt(encrypted,out string decrypted);
				Console.WriteLine(text+" -> "+encrypted+" -> "+decrypted);
			}
			string path=args.Length>0 ? args[0] : typeof(Program).Assembly.Location;
			Console.WriteLine("QuickHashFile("+path+") = "+SecureDentalCodes.QuickHashFile(path));
			try {
				SecureDentalCodes.VerifyCallingAssembly();
				Console.WriteLine("VerifyCallingAssembly passed");
				return 1;
			}
			catch(Exception ex) {
				Console.WriteLine("VerifyCallingAssembly refused: "+ex.Message);
				return 0;
			}
		}
	}
}
