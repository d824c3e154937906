using System.Collections.Generic;
using CodeBase;

namespace WeldaNex {
	///<summary>Builds the query strings of the lander URLs. As in the lander login URLs, each value is obfuscated (ConvertWebCore.GetObfuscatedString),
	///the pairs are joined by "/", and a checksum of them follows as "&amp;ch=", so the lander can tell a changed URL.</summary>
	public class ParseWebCore {
		public static string CreateQueryStringForFeaturePortal(long regKeyNum,eServiceCode eService) {
			return CreateQueryString("k",regKeyNum.ToString(),"e",((int)eService).ToString());
		}

		public static string CreateQueryStringForSignupPortal(long regKeyNum,SignupPortalPermission permission,long clinicNum,string programVersion) {
			return CreateQueryString("k",regKeyNum.ToString(),"p",((int)permission).ToString(),"c",clinicNum.ToString(),"v",programVersion??"");
		}

		public static string CreateQueryStringForConfirmationRequest(string shortGuid,bool isQuickConfirm) {
			return CreateQueryString("gv",shortGuid??"","q",isQuickConfirm ? "1" : "0");
		}

		public static string CreateQueryStringForOAuth(long regKeyNum,OAuthApplicationNames appName) {
			return CreateQueryString("k",regKeyNum.ToString(),"a",((int)appName).ToString());
		}

		///<summary>Takes names and values in turn.</summary>
		private static string CreateQueryString(params string[] arrayNamesValues) {
			List<string> listPairs=new List<string>();
			for(int i=0;i<arrayNamesValues.Length;i+=2) {
				listPairs.Add(arrayNamesValues[i]+"="+ConvertWebCore.GetObfuscatedString(arrayNamesValues[i+1]));
			}
			string cryptStr=string.Join("/",listPairs);
			return cryptStr+"&ch="+ConvertWebCore.CreateSimpleCheckSum(cryptStr);
		}
	}
}
