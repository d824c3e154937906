using System.Collections.Specialized;
using System.Configuration;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using CalmeFen.TableTypes;

namespace CalmeFen.Zipwhip {
	///<summary>Client of the Zipwhip SMS gateway. Its address and account come from the settings ZipwhipApiUrl (default http://127.0.0.1) and ZipwhipApiKey.</summary>
	public class ZipwhipWrapper {
		private static ZipwhipWrapper _apiInstance=new ZipwhipWrapper();

		///<summary>The one client, for the gateway the settings name.</summary>
		public static ZipwhipWrapper APIInstance {
			get {
				return _apiInstance;
			}
		}

		private string ApiUrl {
			get {
				return (ConfigurationManager.AppSettings["ZipwhipApiUrl"]??"http://127.0.0.1").TrimEnd('/');
			}
		}

		///<summary>Ends the texting the gateway provides for the number (the number stays the office's own).</summary>
		public void DeleteProvision(string phoneNumber) {
			using(WebClient wc=new WebClient()) {
				wc.UploadValues(ApiUrl+"/provision/delete","POST",new NameValueCollection() {
					{ "api_key",ConfigurationManager.AppSettings["ZipwhipApiKey"]??"" },
					{ "phoneNumber",phoneNumber },
				});
			}
		}

		///<summary>Asks the gateway whether it can provide texting for the office's own number.</summary>
		public ProvisionEligibilityResponse IsEligibleForProvision(string phoneNumber) {
			return JsonConvert.DeserializeObject<ProvisionEligibilityResponse>(PostProvision("/provision/eligibility",phoneNumber));
		}

		///<summary>Asks the gateway to provide texting for the office's own number; StatusCode 100 means the request was taken.</summary>
		public ProvisionRequestResponse RequestProvision(string phoneNumber) {
			return JsonConvert.DeserializeObject<ProvisionRequestResponse>(PostProvision("/provision/request",phoneNumber));
		}

		private string PostProvision(string route,string phoneNumber) {
			using(WebClient wc=new WebClient()) {
				return Encoding.UTF8.GetString(wc.UploadValues(ApiUrl+route,"POST",new NameValueCollection() {
					{ "api_key",ConfigurationManager.AppSettings["ZipwhipApiKey"]??"" },
					{ "phoneNumber",phoneNumber },
				}));
			}
		}
	}
}
