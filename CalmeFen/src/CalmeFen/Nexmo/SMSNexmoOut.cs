using CodeBase;
using WeldaNex;
using System;
using System.Linq;

namespace CalmeFen.Nexmo {
	/// <summary>
	/// Outgoing send request, serialized to the JSON body the provider expects.
	/// </summary>
	public class SMSNexmoOut : IJsonSerializable{
		public string api_key;
		public string api_secret;
		///<summary>The virtual long number. Reply-to number, must be an inbound VLN.</summary>
		public string from;
		///<summary>The number the text is being sent to.</summary>
		public string to;
		public string type;
		///<summary>The actual text.</summary>
		public string text;
		public string status_report_req;
		///<summary>Our unique ID for the message.</summary>
		public string client_ref;

		/// <summary>
		/// Always sends a plain text type and always asks for a delivery receipt.
		/// </summary>
		public SMSNexmoOut(string from, string to, string text, string clientRef) {
			type="text";
			status_report_req="1";
			this.from=from;
			this.to=to;
			this.text=text;
			client_ref=clientRef;
		}
		public void SetCreds(string apiKey,string apiSecret) {
			api_key=apiKey;
			api_secret=apiSecret;
		}
		/// <summary>
		/// The Replace calls act on the whole JSON text, so the same substrings inside the message
		/// text or a number are rewritten too.
		/// </summary>
		public string JsonSerialize() {
			return Newtonsoft.Json.JsonConvert.SerializeObject(this)
				//Nexmo expects the 'status_report_req' coming through here to be named 'status-report-req' per their documentation and dll
				.Replace("status_report_req","status-report-req")
				.Replace("from_","from");
		}
	}
}
