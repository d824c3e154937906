using CodeBase;
using WeldaNex;
using System;
using System.Linq;

namespace CalmeFen.Nexmo {
	/// <summary>
	/// Inbound text from a patient; only the fields copied in JsonDeserialize are filled in.
	/// </summary>
	public class SMSInbound : IJsonDeserializable {
		///<summary>Indicates that this is an SMS message. Always present.</summary>
		public string type;
		///<summary>The virtual long number (VLN) to which the message was sent. 
		///This is the number of the Nexmo customer we need to attach our message to (account+inbound number).</summary>
		public string to;
		///<summary>The number the message was sent from. This is the patient's number.</summary>
		public string msisdn;
		///<summary>An identifier for this specific SMS.</summary>
		public string messageId;
		///<summary>The timestamp of when the message was sent. 
		///Will be in the format 'YYYY-MM-DD HH:MM:SS' and will always be in the UTC timezone.</summary>
		public string message_timestamp;
		///<summary>The contents of the message.</summary>
		public string text;
		///<summary>If the first word of a single part SMS message matches one of the strings specified in the 'Keywords' column (case insensitive) for a HTTPS number then this field will be populated with the matched Keyword.
		///This field will be omitted if there is no match. It will also always be omitted for a text received by a SMS number.</summary>
		public string keyword;
		///<summary>If the 'concat' flag is set to true in the message then this field will be included with a value of 'true'. It is omitted otherwise.</summary>
		public string concat;
		///<summary>This is a concatenated message and this value is the reference for all parts of this message. This is a hex value between 0 and FF.</summary>
		public string concat_ref;
		///<summary>This is a concatenated message and this value is the total number of parts in this message.</summary>
		public string concat_total;
		///<summary>This is a concatenated message and this value is the reference number of this part.</summary>
		public string concat_part;
		///<summary>This is a Binary SMS. This value is the binary data encoded according to RFC 4648 without padding.</summary>
		public string data;
		///<summary>This is a Binary SMS and this value is the payload of the “User Data Header” (UDH) encoded according to RFC 4648 without padding.</summary>
		public string udh;

		/// <summary>
		/// Fills this instance by parsing into a temporary copy and copying selected fields across.
		/// </summary>
		public void JsonDeserialize(string json) {
			//The Nexmo dll class they threw at us doesn't have any of these attributes, so we have to do some renaming ourselves before we deserialize.
			json=json.Replace("\"message-timestamp\"","\"message_timestamp\"");
			json=json.Replace("\"message-id\"","\"messageId\"");
			SMSInbound inboundProperties=Newtonsoft.Json.JsonConvert.DeserializeObject<SMSInbound>(json);
			// The concat, binary and udh fields are never copied, so they stay null after
			// deserializing.
			type=inboundProperties.type;
			to=inboundProperties.to;
			msisdn=inboundProperties.msisdn;
			messageId=inboundProperties.messageId;
			message_timestamp=inboundProperties.message_timestamp;
			text=inboundProperties.text;
			keyword=inboundProperties.keyword;
		}
	}
}
