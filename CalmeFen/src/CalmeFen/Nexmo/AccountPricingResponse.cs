/*
 * Holds one country's pricing reply, filled from JSON by copying the fields of a freshly
 * deserialized instance, with the message price kept as text and parsed when read.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Globalization;

namespace CalmeFen.Nexmo {
	public class AccountPricingResponse: IJsonDeserializable {
		public string country;
		public string name;
		public string prefix;
		public string mt;
		public List<NexmoNetwork> networks;

		public AccountPricingResponse() {
		}

		///<summary>Returns the MT (mobile terminated) message price in Euros.</summary>
		public float MsgCostEuro {
			get {
				float retVal=0;
				// The invariant culture always reads a dot as the decimal point, so "0.0057"
				// parses the same on any machine; null or unparsable text leaves 0.
				float.TryParse(mt,NumberStyles.Float,CultureInfo.InvariantCulture,out retVal);
				return retVal;
			}
		}

		public void JsonDeserialize(string json) {
			AccountPricingResponse jsonObj=JsonConvert.DeserializeObject<AccountPricingResponse>(json);
			country=jsonObj.country;
			name=jsonObj.name;
			prefix=jsonObj.prefix;
			mt=jsonObj.mt;
			networks=jsonObj.networks;
		}

		public class NexmoNetwork {
			public string code;
			public string network;
			public string mtPrice;
			public List<string> ranges;
		}
	}
}
