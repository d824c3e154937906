using System.Linq;

namespace WeldaNex {
	public class TelephoneNumbers {
		///<summary>The three-digit area code of a North American number, written with or without the leading 1 and with any punctuation ("18015551234", "(801) 555-1234" give "801"); "" for a number of any other length.</summary>
		public static string GetAreaCode(string phoneNum) {
			string digits=new string((phoneNum??"").Where(char.IsDigit).ToArray());
			if(digits.Length==11 && digits[0]=='1') {
				digits=digits.Substring(1);
			}
			if(digits.Length!=10) {
				return "";
			}
			return digits.Substring(0,3);
		}
	}
}
