using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Text;

namespace CalmeFen.Nexmo {
	///<summary>Client of the Nexmo SMS gateway (sends texts, searches, buys, sets up and cancels virtual long numbers). The gateway's address and account come from the settings NexmoApiUrl (default http://127.0.0.1), NexmoApiKey and NexmoApiSecret.</summary>
	public class NexmoAPI {
		private static string ApiUrl {
			get {
				return (ConfigurationManager.AppSettings["NexmoApiUrl"]??"http://127.0.0.1").TrimEnd('/');
			}
		}

		private static string ApiKey {
			get {
				return ConfigurationManager.AppSettings["NexmoApiKey"]??"";
			}
		}

		private static string ApiSecret {
			get {
				return ConfigurationManager.AppSettings["NexmoApiSecret"]??"";
			}
		}

		///<summary>Sends one text; the gateway's answer (status and price of each part) comes back as an SMSResponse.</summary>
		public static ISMSResponse SendSMS(SMSNexmoOut nexmoOut) {
			nexmoOut.SetCreds(ApiKey,ApiSecret);
			string json;
			using(WebClient wc=new WebClient()) {
				wc.Headers[HttpRequestHeader.ContentType]="application/json";
				wc.Encoding=Encoding.UTF8;
				json=wc.UploadString(ApiUrl+"/sms/json","POST",nexmoOut.JsonSerialize());
			}
			SMSResponse.OnJsonOutputAvailable?.Invoke(json);
			SMSResponse response=new SMSResponse();
			response.JsonDeserialize(json);
			return response;
		}

		///<summary>Numbers for sale in the country whose number starts with the area code ("" for any), less those in listNumbersToExclude.</summary>
		public static NumberSearchResponse NumberSearch(ISO31661 countryCode,string areaCode,List<string> listNumbersToExclude) {
			NameValueCollection args=new NameValueCollection() {
				{ "country",countryCode.ToString() },
			};
			if(!string.IsNullOrEmpty(areaCode)) {
				//North American msisdns carry the leading 1.
				args.Add("pattern",(IsNorthAmericanCountryCode(countryCode)?"1":"")+areaCode);
				args.Add("search_pattern","0");//starts with
			}
			NumberSearchResponse response=new NumberSearchResponse();
			response.JsonDeserialize(Get("/number/search",args));
			response.numbers.RemoveAll(x => listNumbersToExclude.Contains(x.msisdn));
			return response;
		}

		public static void NumberBuy(ISO31661 countryCode,string vln) {
			Post("/number/buy",new NameValueCollection() { { "country",countryCode.ToString() },{ "msisdn",vln } });
		}

		///<summary>Sets where the gateway sends the texts that patients send to the number; isMoHttpEnabled false leaves it sending them nowhere.</summary>
		public static void NumberUpdate(ISO31661 countryCode,string vln,bool isMoHttpEnabled,string moHttpUrl=null) {
			Post("/number/update",new NameValueCollection() {
				{ "country",countryCode.ToString() },
				{ "msisdn",vln },
				{ "moHttpUrl",isMoHttpEnabled ? (moHttpUrl??"") : "" },
			});
		}

		public static void NumberCancel(string countryCode,string vln) {
			Post("/number/cancel",new NameValueCollection() { { "country",countryCode },{ "msisdn",vln } });
		}

		///<summary>Buys the first number for sale in the country (with the area code when there is one) that is not in listNumbersToExclude (numbers held before), and sets it up as NumberUpdate does.</summary>
		public static NumberSearchResponse.VlnNumber AutoBuyVLN(ISO31661 countryCode,List<string> listNumbersToExclude,bool isMoHttpEnabled,string moHttpUrl,string areaCode="") {
			NumberSearchResponse.VlnNumber vln=NumberSearch(countryCode,areaCode,listNumbersToExclude).numbers.FirstOrDefault();
			if(vln==null) {
				throw new Exception("No number is for sale in country "+countryCode+(string.IsNullOrEmpty(areaCode) ? "" : " with area code "+areaCode)+".");
			}
			NumberBuy(countryCode,vln.msisdn);
			NumberUpdate(countryCode,vln.msisdn,isMoHttpEnabled,moHttpUrl);
			return vln;
		}

		public static bool IsNorthAmericanCountryCode(ISO31661 countryCode) {
			return countryCode==ISO31661.US || countryCode==ISO31661.CA;
		}

		private static NameValueCollection WithCreds(NameValueCollection args) {
			NameValueCollection retVal=new NameValueCollection() { { "api_key",ApiKey },{ "api_secret",ApiSecret } };
			retVal.Add(args);
			return retVal;
		}

		private static string Get(string route,NameValueCollection args) {
			using(WebClient wc=new WebClient()) {
				wc.Encoding=Encoding.UTF8;
				wc.QueryString=WithCreds(args);
				return wc.DownloadString(ApiUrl+route);
			}
		}

		private static string Post(string route,NameValueCollection args) {
			using(WebClient wc=new WebClient()) {
				return Encoding.UTF8.GetString(wc.UploadValues(ApiUrl+route,"POST",WithCreds(args)));
			}
		}

		///<summary>The country of the ISO 3166-1 alpha-2 code ("US", any case, spaces around it ignored); with includePlus a leading "+" is
		///allowed too ("+US"). A code that names no country throws, or gives ISO31661.Invalid when throwException is false.</summary>
		public static ISO31661 ConvertStringCountryCode(string countryCode,bool throwException=true,bool includePlus=true) {
			string code=(countryCode??"").Trim();
			if(includePlus && code.StartsWith("+")) {
				code=code.Substring(1);
			}
			ISO31661 retVal;
			if(code.Length==2 && code.All(char.IsLetter) && Enum.TryParse(code.ToUpper(),out retVal) && retVal!=ISO31661.Invalid) {
				return retVal;
			}
			if(throwException) {
				throw new ApplicationException("Invalid ISO 3166-1 alpha-2 country code: "+countryCode);
			}
			return ISO31661.Invalid;
		}

		///<summary>True if the gateway texts in the country: any real country code (not Invalid).</summary>
		public static bool IsCountryCodeSupported(ISO31661 countryCode) {
			return countryCode!=ISO31661.Invalid && Enum.IsDefined(typeof(ISO31661),countryCode);
		}

		///<summary>True if a customer may buy a number of the country here: a supported North American country, where AutoBuyVLN searches by area code.</summary>
		public static bool IsCountryAllowedCustomerPurchase(ISO31661 countryCode) {
			return IsCountryCodeSupported(countryCode) && IsNorthAmericanCountryCode(countryCode);
		}
	}
}
