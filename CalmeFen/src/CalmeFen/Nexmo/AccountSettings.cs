using System;
using Newtonsoft.Json;

namespace CalmeFen.Nexmo {
	public class AccountSettings: IJsonDeserializable {
		public String ApiSecret;
		public String MoCallbackUrl;
		public String ReceiptCallbackUrl;
		public String MaxOutboundRequest;
		public String MaxInboundRequest;

		public AccountSettings() {
		}

		public AccountSettings(string json) {
			JsonDeserialize(json);
		}

		public void JsonDeserialize(string json) {
			//fix unnatural looking keys
			json=json.Replace("max-outbound-request","MaxOutboundRequest");//In == Out need to use exact same casing to prevent overwrite exception
			json=json.Replace("max-inbound-request","MaxInboundRequest");
			//fix invalid secret is an int if leading zeroes are omitted
			json=json.Replace("moCallBackUrl","MoCallbackUrl");//has inconsistent casing
			json=json.Replace("receiptCallBackUrl","ReceiptCallbackUrl");
			// Both camel-case and hyphenated callback key spellings map to the same field, so
			// either reply shape fills it.
			json=json.Replace("mo-callback-url","MoCallbackUrl");
			json=json.Replace("receipt-callback-url","ReceiptCallbackUrl");

			AccountSettings jsonObject=JsonConvert.DeserializeObject<AccountSettings>(json);
			ApiSecret=jsonObject.ApiSecret;
			MoCallbackUrl=jsonObject.MoCallbackUrl;
			ReceiptCallbackUrl=jsonObject.ReceiptCallbackUrl;
			MaxOutboundRequest=jsonObject.MaxOutboundRequest;
			MaxInboundRequest=jsonObject.MaxInboundRequest;
		}

	}
}
