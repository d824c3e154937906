using CodeBase;
using WeldaNex;
using System;
using System.Linq;

namespace CalmeFen.Nexmo {
	/// <summary>
	/// Delivery receipt for a sent message; client_ref holds the message guid given at send time.
	/// </summary>
	public class SMSReceipt : IJsonDeserializable {
		///<summary>The phone number which received the original message. Corresponds to the "from" field in your original request.</summary>
		public string to;
		///<summary>Contains the mobile country code (MCC) and mobile network code (MNC) of the recipient's phone in the form MCC-MNC. 
		///This is usually the info for the network which the phone number was originally issued, but may be the network it has been ported to. 
		///In rare cases it may not be present.</summary>
		public string network_code;
		///<summary>The unique ID that identifies a request. This is the same as the "message-id" field that was returned in the response of the original request.</summary>
		public string messageId;
		///<summary>The phone number to which the original SMS was sent. This is the same as the "to" field in the original request.</summary>
		public string msisdn;
		///<summary>"Provides the status of the message, possible values are:
		///delivered = successful delivery to the recipient
		///expired = delivery not possible
		///failed = failed to deliver to the handset
		///pending = still trying to delivery
		///accepted = message has entered the Nexmo system
		///buffered = message is queued up to be delivered later (which may be because of handset back off rules)
		///unknown = unrecognised status code-if this happens you need to contact us
		///rejected = message cannot be sent using that account 
		///"
		///</summary>
		public string status;
		public string err_code;
		public string price;
		///<summary>Timestamp. Format YYMMDDHHMM.
		///Indicates the timestamp the message was sent to the mobile phone from our SMSC. Missing in receipts relating to two-factor authentication requests.</summary>
		public string scts;
		///<summary>Timestamp. 
		///Indicates the timestamp when we received this receipt. 
		///Will be in the format YYYY-MM-DD HH:MM:SS and will always be in UTC</summary>
		public string message_timestamp;
		///<summary>" Your unique ref that was sent with the original request"
		///We use passthru to send our actual guid message.</summary>
		public string client_ref;

		/// <summary>
		/// Hyphenated keys are renamed to the underscore field names before parsing. Keys not
		/// listed here, such as "messageId", must already match the field names exactly.
		/// </summary>
		public void JsonDeserialize(string json) {
			//The Nexmo dll class they threw at us doesn't have any of these attributes, so we have to do some renaming ourselves before we deserialize.
			json=json.Replace("network-code","network_code")
				.Replace("err-code","err_code")
				.Replace("message-timestamp","message_timestamp")
				.Replace("client-ref","client_ref");
			SMSReceipt receiptProperties=Newtonsoft.Json.JsonConvert.DeserializeObject<SMSReceipt>(json);
			to=receiptProperties.to;
			network_code=receiptProperties.network_code;
			messageId=receiptProperties.messageId;
			msisdn=receiptProperties.msisdn;
			status=receiptProperties.status;
			err_code=receiptProperties.err_code;
			price=receiptProperties.price;
			scts=receiptProperties.scts;
			message_timestamp=receiptProperties.message_timestamp;
			client_ref=receiptProperties.client_ref;
		}
	}
}
