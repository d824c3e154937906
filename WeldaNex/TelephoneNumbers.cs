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

		///<summary>A North American number of ten digits, with any punctuation, written as (801)555-1234; any other text as it is.</summary>
		public static string ReFormat(string phoneNum) {
			string digits=new string((phoneNum??"").Where(char.IsDigit).ToArray());
			if(digits.Length!=10) {
				return phoneNum;
			}
			return "("+digits.Substring(0,3)+")"+digits.Substring(3,3)+"-"+digits.Substring(6);
		}
	}
}
