using System;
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

		///<summary>Turns the args of a patient facing page ("?RSID=..&amp;RID=..&amp;C=.." Web Sched, "?MID=.." Mobile Web, "?ID=.." Patient Portal) into the
		///lander query string of that eService for the account: "k" the account's key, "e" the eService, then each arg. An arg "v" is the program version
		///(else programVersionDefault). Args naming none of the three are for eServiceDefault.</summary>
		public static string CreateQueryString(string queryArgs,RegistrationKey account,out string programVersion,out eServiceCode subApplication,
			string programVersionDefault,eServiceCode eServiceDefault)
		{
			programVersion=programVersionDefault;
			subApplication=eServiceDefault;
			List<string> listNamesValues=new List<string>() { "k",account.RegistrationKeyNum.ToString(),"e","" };
			foreach(string pair in queryArgs.Trim().TrimStart('?').Split(new[] { '&' },StringSplitOptions.RemoveEmptyEntries)) {
				string[] arrayNameValue=pair.Split('=');
				if(arrayNameValue.Length!=2 || arrayNameValue[0]=="") {
					throw new Exception("Not a name=value pair: "+pair);
				}
				string name=arrayNameValue[0].ToUpper();
				if(name=="RSID") {
					subApplication=eServiceCode.WebSched;
				}
				else if(name=="MID") {
					subApplication=eServiceCode.MobileWeb;
				}
				else if(name=="ID") {
					subApplication=eServiceCode.PatientPortal;
				}
				else if(name=="V") {
					programVersion=arrayNameValue[1];
				}
				listNamesValues.Add(arrayNameValue[0]);
				listNamesValues.Add(arrayNameValue[1]);
			}
			listNamesValues[3]=((int)subApplication).ToString();
			return CreateQueryString(listNamesValues.ToArray());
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
