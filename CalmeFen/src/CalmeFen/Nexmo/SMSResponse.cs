using CodeBase;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace CalmeFen.Nexmo {
	/// <summary>
	/// Send result. Every status property reads only the first message part and throws when no
	/// parts came back.
	/// </summary>
	public class SMSResponse:ISMSResponse, IJsonDeserializable {
		#region Encapsulation
		///<summary>For use in testing only.</summary>
		public static SMSResponseJson OnJsonOutputAvailable;

		///<summary>Always a string containing an integer of the number of parts the message was split into. For example, if the message length is 321 characters the value would be 3</summary>
		private string _messageCountRaw;
		///<summary>Member of Encapsulation, use in o-ring behaviors only.
		///Always a string containing an integer of the number of parts the message was split into. For example, if the message length is 321 characters the value would be 3</summary>
		public string MessageCountRaw {
			get {
				return _messageCountRaw;
			}
			set {
				_messageCountRaw=value;
			}
		}
		private List<Message> _messages;
		///<summary>Member of Encapsulation, use in o-ring behaviors only. List of messages.</summary>
		public List<Message> Messages {
			get {
				return _messages;
			}
			set {
				_messages=value;
			}
		}
		#endregion Encapsulation

		///<summary>Always an integer of the number of parts the message was split into. For example, if the message length is 321 characters the value would be 3</summary>
		public byte MessageCount {
			get {
				byte parseVal=0;
				byte.TryParse(MessageCountRaw,out parseVal);
				return parseVal;
			}
		}
		/// <summary>
		/// Sums the price of every part. For example, three parts at 0.0333 each give 0.0999, and a
		/// part whose price does not parse counts as 0.
		/// </summary>
		public float MessageCostEuros {
			get {
				if(!HasResponse || MessageCount<=0) {
					return 0;
				}
				float costTally = 0;
				foreach(Message msg in Messages) {
					costTally+=msg.MessagePriceFloat;
				}
				return costTally;
			}
		}
		public List<float> MessageCostsRaw {
			get {
				List<float> listFloats = new List<float>();
				if(!HasResponse || MessageCount<=0) {
					return listFloats;
				}
				foreach(Message msg in Messages) {
					listFloats.Add(msg.MessagePriceFloat);
				}
				return listFloats;
			}
		}
		/// <summary>
		/// Depends only on the parsed count, not on the Messages list, so a count of 1 or more with
		/// a null list makes the callers below throw.
		/// </summary>
		public bool HasResponse {
			get {
				return MessageCount>=1;
			}
		}
		public bool IsThrottled {
			get {
				if(!HasResponse) {
					throw new Exception("SDK returned no response.  Can not tell if throttled.");
				}
				// Status 1 means throttled, 0 means success, and 2 or more means an error. A
				// status of -1 from an unparsable value matches none of these three checks.
				return (Messages[0].StatusCodeForSend==1);
			}
		}
		public bool IsError {
			get {
				if(!HasResponse) {
					throw new Exception("SDK returned no response.  Can not see errors.");
				}
				return (Messages[0].StatusCodeForSend>=2);
			}
		}
		public bool IsSuccess {
			get {
				if(!HasResponse) {
					throw new Exception("SDK returned no response.  Can not tell if succeeded.");
				}
				return (Messages[0].StatusCodeForSend==0);
			}
		}
		public int StatusCodeForSend {
			get {
				if(!HasResponse) {
					throw new Exception("SDK returned no response.  Can not see status.");
				}
				return Messages[0].StatusCodeForSend;
			}
		}
		/// <summary>
		/// Codes that are not in the enum, including -1 from an unparsable status, map to
		/// NotDefined. Because -1 is also NotDefined's own value, both cases look the same to
		/// callers.
		/// </summary>
		public ErrorCode ErrorCodeFromAPI {
			get {
				if(!Enum.IsDefined(typeof(ErrorCode),StatusCodeForSend)) {
					return ErrorCode.NotDefined;
				}
				return (ErrorCode)StatusCodeForSend;
			}
		}
		public string ErrorText {
			get {
				if(!HasResponse) {
					throw new Exception("SDK returned no response.  Can not see error.");
				}
				return Messages[0].ErrorText;
			}
		}
		public CurrencyUnit CostCurrency {
			get {
				return CurrencyUnit.Euro;
			}
		}
		/// <summary>
		/// Always returns "N/A"; the provider's id is only available on each part's MessageId.
		/// </summary>
		public string MessageId {
			get {
				return "N/A";
			}
		}

		public SMSResponse() {
		}

		/// <summary>
		/// Hyphenated keys are renamed to underscore names first. The renamed keys and the property
		/// names differ, so the effect of this mapping depends on the serializer's settings.
		/// </summary>
		public void JsonDeserialize(string json) {
			//The Nexmo dll class they threw at us doesn't have any of these attributes, so we have to do some renaming ourselves before we deserialize.
			json=json.Replace("client-ref","ClientRef")
				.Replace("message-price","MessagePrice")
				.Replace("remaining-balance","RemainingBalance")
				.Replace("message-id","MessageId")
				.Replace("message-count","MessageCountRaw")
				.Replace("status-report-req","status_report_req")
				.Replace("api-key","api_key")
				.Replace("api-secret","api_secret");
			SMSResponse responseProperties=Newtonsoft.Json.JsonConvert.DeserializeObject<SMSResponse>(json);
			MessageCountRaw=responseProperties.MessageCountRaw;
			Messages=responseProperties.Messages;
		}
		///<summary>Delegate declaration for unit testing.</summary>
		public delegate void SMSResponseJson(string json);
		/// <summary>
		/// Values match the status numbers the provider sends; 10, 17 and 18 are not defined, and
		/// NotDefined stands for anything else.
		/// </summary>
		public enum ErrorCode {
			NotDefined=-1,
			///<summary>Success</summary>
			Success=0,
			///<summary>Throttled</summary>
			Throttled=1,
			///<summary>Missing parameters (from/to/text), i.e. the request is malformed.</summary>
			MissingParams=2,
			///<summary>Invalid value in params (e.g. to incorrect value, invalid account values with reference to username, password & api_key, etc).</summary>
			InvalidParams=3,
			///<summary>Invalid credentials were provided (e.g. username & password, api_key, etc)</summary>
			InvalidCredentials=4,
			///<summary>Internal error in the Nexmo platform while attempting to deliver the message.</summary>
			InternalError=5,
			///<summary>The Nexmo platform was unable to process this message for example, an un-recognized number prefix</summary>
			InvalidMessage=6,
			///<summary>The number you are trying to submit to is blacklisted and may not receive messages</summary>
			NumberBarred=7,
			///<summary>Your Nexmo account is not provisioned for sending to this network please contact Nexmo support as you need to enable sending to this network</summary>
			PartnerAccountBarred=8,
			///<summary>You do not have sufficient credit to send the message</summary>
			PartnerQuotaExceeded=9,
			///<summary>The account your are using to submit messages is not enabled for http access, please contact support to enable</summary>
			AccountNotEnabledForREST=11,
			///<summary>The length of udh and body was greater than 140 octets, should you wish to supply a long body then please use the multipart feature  (undocumented)</summary>
			MessageTooLong=12,
			///<summary>Message was rejected by the handset e.g. no roaming allowed (undocumented).</summary>
			CommunicationFailed=13,
			///<summary>When you do not provide a valid signature. See Signing Requests. This API is optional and you will need to ask us to specifically enable for your account</summary>
			InvalidSignature=14,
			///<summary>Invalid Sender Address (from) 	You either did not specify or specified an incorrect sender ID in the from field of the API request.</summary>
			InvalidSenderAddress=15,
			///<summary>This will happen when you supply an invalid value for the ttl parameter. See Optional Params</summary>
			InvalidTTL=16,
			///<summary>Facility not allowed.</summary>
			FacilityNotAllowed=19,
			///<summary>Invalid message class.</summary>
			InvalidMessageClass=20,
		}
		#region SMSResponseMessage
		public class Message {
			///<summary>Can be one of the following:
			///0 : Success
			///1 : Throttled
			///2 : Missing params
			///3 : Invalid params
			///4 : Invalid credentials
			///5 : Internal error
			///6 : Invalid message
			///7 : Number barred
			///8 : Partner account barred
			///9 : Partner quota exceeded
			///11 : Account not enabled for REST 
			///12 : Message too long
			///13 : Communication Failed
			///14 : Invalid Signature 
			///15 : Invalid Sender Address (from)\r\nDon't specify an alphanumeric value in the from field of an API request. 
			///16 : Invalid TTL 
			///19 : Facility not allowed
			///20 : Invalid Message class
			///Be aware that some errors may appear after the Message Request phase, and are sent via a Delivery Receipt.</summary>
			private string _status;
			///<summary>Member of Encapsulation, use in o-ring behaviors only.
			///Can be one of the following:
			///0 : Success
			///1 : Throttled
			///2 : Missing params
			///3 : Invalid params
			///4 : Invalid credentials
			///5 : Internal error
			///6 : Invalid message
			///7 : Number barred
			///8 : Partner account barred
			///9 : Partner quota exceeded
			///11 : Account not enabled for REST 
			///12 : Message too long
			///13 : Communication Failed
			///14 : Invalid Signature 
			///15 : Invalid Sender Address (from)\r\nDon't specify an alphanumeric value in the from field of an API request. 
			///16 : Invalid TTL 
			///19 : Facility not allowed
			///20 : Invalid Message class
			///Be aware that some errors may appear after the Message Request phase, and are sent via a Delivery Receipt.</summary>
			public string Status {
				get {
					return _status;
				}
				set {
					_status=value;
				}
			}
			///<summary>The ID of the sent message from Nexmo, max 19 characters; will be on all DLRs and can be used to track the message for its whole lifetime of the message.</summary>
			private string _messageId;
			///<summary>Member of Encapsulation, use in o-ring behaviors only.
			///The ID of the sent message from Nexmo, max 19 characters; will be on all DLRs and can be used to track the message for its whole lifetime of the message.</summary>
			public string MessageId {
				get {
					return _messageId;
				}
				set {
					_messageId=value;
				}
			}
			///<summary>The mobile number the message was sent to.</summary>
			private string _to;
			///<summary>Member of Encapsulation, use in o-ring behaviors only.
			///The mobile number the message was sent to.</summary>
			public string To {
				get {
					return _to;
				}
				set {
					_to=value;
				}
			}
			///<summary>Our unique ID for the message.</summary>
			private string _clientRef;
			///<summary>Member of Encapsulation, use in o-ring behaviors only.
			///Our unique ID for the message.</summary>
			public string ClientRef {
				get {
					return _clientRef;
				}
				set {
					_clientRef=value;
				}
			}
			///<summary>Select totals its remaining value of currency.</summary>
			private string _remainingBalance;
			///<summary>Member of Encapsulation, use in o-ring behaviors only.
			///Select totals its remaining value of currency.</summary>
			public string RemainingBalance {
				get {
					return _remainingBalance;
				}
				set {
					_remainingBalance=value;
				}
			}
			///<summary>The amount deducted from the account for this message.</summary>
			private string _messagePrice;
			///<summary>Member of Encapsulation, use in o-ring behaviors only.
			///The amount deducted from the account for this message.</summary>
			public string MessagePrice {
				get {
					return _messagePrice;
				}
				set {
					_messagePrice=value;
				}
			}
			///<summary>The number/ID for the network the recipient is on (used to supply delivery receipts).</summary>
			private string _network;
			///<summary>Member of Encapsulation, use in o-ring behaviors only.
			///The number/ID for the network the recipient is on (used to supply delivery receipts).</summary>
			public string Network {
				get {
					return _network;
				}
				set {
					_network=value;
				}
			}
			///<summary>This field only appears if the Status field is not 0.</summary>
			private string _errorText;
			///<summary>Member of Encapsulation, use in o-ring behaviors only.
			///This field only appears if the Status field is not 0.</summary>
			public string ErrorText {
				get {
					return _errorText;
				}
				set {
					_errorText=value;
				}
			}

			/// <summary>
			/// Returns -1 when the status is missing or not an integer.
			/// </summary>
			public int StatusCodeForSend {
				get {
					int intVal=0;
					if(!int.TryParse(Status,out intVal)) {
						return -1;//negative means the status could not be parsed.
					}
					return intVal;
				}
			}
			/// <summary>
			/// A missing or unparsable price counts as 0.
			/// </summary>
			public float MessagePriceFloat {
				get {
					float floatVal=0;
					if(!float.TryParse(MessagePrice,NumberStyles.Float,CultureInfo.InvariantCulture,out floatVal)) {
						return 0;
					}
					return floatVal;
				}
			}
		}
		#endregion SMSResponseMessage
	}
}
