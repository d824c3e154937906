using Newtonsoft.Json;
using WeldaNex;

namespace CalmeFen.TableTypes {
	/// <summary>
	/// JSON names are single letters to keep cached payloads small; renaming a property keeps the
	/// wire format, changing a letter breaks existing cached data.
	/// </summary>
	public class CacheMessageCount {
		///<summary>Type of message to be cached.</summary>
		[JsonProperty(PropertyName = "A")]
		public SmsMessageSource MtMsgType;
		///<summary>Total number of sms message periods billed for particular MtMsgType.</summary>
		[JsonProperty(PropertyName = "B")]
		public long MtMsgCount;
		///<summary>Total amount in USD the customer will be charged for categorized MtMsgCount.</summary>
		[JsonProperty(PropertyName = "C")]
		public double MtMsgChargeUSD;
		///<summary>Total amount in EURO that comes from sending MtMsgCount.</summary>
		[JsonProperty(PropertyName = "D")]
		public double MtMsgCostEuro;
		///<summary>Total amount in USD of any discount for this MtMsgType.</summary>
		[JsonProperty(PropertyName = "E")]
		public double MtMsgDiscountUSD;

		///<summary>The price in USD for MtMsgCount before any discount.</summary>
		[JsonIgnore]
		public double MtMsgChargeUSDPreDiscount => MtMsgChargeUSD + MtMsgDiscountUSD;

		public override string ToString() {
			return MtMsgType.ToString()+" - "+MtMsgCount;
		}
	}
}
