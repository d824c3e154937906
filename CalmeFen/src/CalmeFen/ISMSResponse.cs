using System.Collections.Generic;

namespace CalmeFen {
	///<summary>The answer of an SMS gateway to one send (Nexmo.SMSResponse, Zipwhip.SMSResponse): what SMSSender and its callers read from either.</summary>
	public interface ISMSResponse {
		bool HasResponse { get; }
		bool IsThrottled { get; }
		bool IsError { get; }
		bool IsSuccess { get; }
		int StatusCodeForSend { get; }
		string ErrorText { get; }
		byte MessageCount { get; }
		float MessageCostEuros { get; }
		List<float> MessageCostsRaw { get; }
		CurrencyUnit CostCurrency { get; }
		string MessageId { get; }
	}
}
