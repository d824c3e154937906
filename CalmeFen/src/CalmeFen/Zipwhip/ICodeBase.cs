using System.ComponentModel;

namespace CalmeFen.Zipwhip {
	/// <summary>
	/// These error codes can happen when sending messages to customers.  In most cases, the error is a permenant failure, and the message should not be retried.
	/// However, the interal errors could benefit from a RetryAttempt up to a certain point.
	/// </summary>
	public enum MessageSendErrorCode {
		///<summary>-1234</summary>
		[Description("Recipient sent \"STOP\" message, must send \"UNSTOP\" to resolve")]
		RecipientSentSTOP=-1234,
		///<summary>-855</summary>
		[Description("Internal Error")]
		InternalError1=-855,
		///<summary>-704</summary>
		[Description("Internal Error")]
		InternalErrorRetry=-704,
		///<summary>-703</summary>
		[Description("Internal Error - Bad argument (incorrect/invalid input)")]
		InternalErrorBadArg=-703,
		///<summary>-700</summary>
		[Description("Internal Error")]
		InternalError2=-700,
		///<summary>-394</summary>
		[Description("Invalid Parameter Length")]
		InvalidParameterLength=-394,
		///<summary>-124</summary>
		[Description("Unable to Determine Carrier")]
		UnableToDetermineCarrier=-124,
		///<summary>-3. Chosen here: the code holds no number of the gateway for it.</summary>
		[Description("To number length is not equal to 16")]
		ToNumberLengthIsNotEqual16=-3,
		///<summary>-2. Chosen here: the code holds no number of the gateway for it.</summary>
		[Description("Body is empty")]
		BodyIsEmpty=-2,
		///<summary>-1</summary>
		[Description("Unknown Error")]
		UnknownError=-1,
		///<summary>0</summary>
		[Description("No Error")]
		NoError=0, //This is only included for completeness.  We should never trap against this code because it will be covered by the successful receipt.
	}
	/// <summary>
	/// These status codes are returned by Zipwhip on receipts.
	/// </summary>
	public enum ProgressMessageCode {
		///<summary>-100</summary>
		[Description("Unknown Status Code")]
		UnknownStatusCode=-100,
		///<summary>0</summary>
		[Description("Delivered - No Confirmation")]
		DeliveredNoConfirmation=0,
		///<summary>1</summary>
		[Description("In Process")]
		InProcess=1,
		///<summary>2</summary>
		[Description("Queued")]
		Queued1=2,
		///<summary>3</summary>
		[Description("Queued")]
		Queued2=3,
		///<summary>4</summary>
		[Description("Delivered - Confirmed")]
		DeliveryConfirmed=4,
		///<summary>5</summary>
		[Description("Error - Confirmed")]
		ErrorConfirmed=5,
		///<summary>6</summary>
		[Description("Delivered - Confirmed by Delivery Receipt")]
		DeliveredConfirmedByDeliverReceipt=6,
		///<summary>7</summary>
		[Description("Error - Confirmed by Delivery Receipt")]
		ErrorConfirmedByDeliveryReceipt=7,
		///<summary>5, read as refused: the sender's fault (e.g. account out of credits).</summary>
		Refused=5,
		///<summary>7, read as blocked: billed like ChargedNoError.</summary>
		Blocked=7,
	}
	/// <summary>Just a status and error message.</summary>
	public class ProvisionStatus {
		/// <summary>
		/// ProvStat is a flags value, so it can hold several ProvisionStat states at once.
		/// </summary>
		public CalmeFen.TableTypes.ProvisionStat ProvStat;
		public string Description;
	}
}
