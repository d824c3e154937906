// Stand-in for the maker's EHR licence checks: the provider keys and quarterly keys that it sells and whose rules
// are not shipped with this code. Both checks refuse every key, so FormEhrMeasures lists no provider and shows
// "No providers found with valid EHR keys.". Compiled into EHR/EHR.csproj.
namespace EHR {
	///<summary>Checks the EHR key of a provider for a year. The stand-in refuses every key.</summary>
	public class ProvKey {
		public static bool ProvKeyIsValid(string lName,string fName,int yearValue,string provKey) {
			return false;
		}
	}

	///<summary>Checks the quarterly EHR key of a practice. The stand-in refuses every key.</summary>
	public class QuarterlyKey {
		public static bool QuarterlyKeyIsValid(string year,string quarter,string practiceTitle,string qkey) {
			return false;
		}
	}
}
