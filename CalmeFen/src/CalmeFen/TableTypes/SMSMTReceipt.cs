using Newtonsoft.Json;
using System;
using System.Linq;
using CalmeFen;
using WeldaNex;

namespace CalmeFen.TableTypes {
    ///<summary>Represents an incoming receipt from patient for test SMSMTSent that was unable to be inserted in HQ DB.</summary>
    [Serializable()]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.CustomerPortal)]
    [TableTypeWebCore(HasJavaTableType = false, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = false, AutoGenCSharpDataInterface = true)]
    public class SMSMTReceipt : TableBase {
        ///<summary>Primary key.</summary>
        [CrudColumn(IsPriKey = true)]
        public long SMSMTReceiptNum;
        ///<summary>Only used and look at for 1Way Confirmation test receipts. 	This is the uniqueID assigned to everystructued message and can be refrenced via eConfrimation when the patient confirmes or denys an appointment as part of the SMSMTSent.
		///SMSMTSentNum can not be used because HQMTReceiptDict() uses it to keep track of SMSMTReceipts its already added.</summary>
		public string GuidMessage;
		/// <summary>
		/// Patient phone number the receipt reports on.
		/// </summary>
		public string PhonePat;
		/// <summary>
		/// Practice phone number the original message was sent from.
		/// </summary>
		public string PhoneProv;
		/// <summary>
		/// Time the vendor reports the patient received the message.
		/// </summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime DateTimePatRcv;//Patient Received
		/// <summary>
		/// Time the vendor reports sending the message.
		/// </summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime DateTimeVendorSent;
		///<summary>Identifies the cost of a single text message. Vendor API returns price in Euros and we store it as they give.</summary>
		public float MsgCostEuro;
		///<summary>This is the status of the msg that comes back from the vendor pipeline.
		///For test confirmations, this status of Delivered indicates the receipt is confirmed, any other status will show as unconfirmed</summary>
		public string Status;
		///<summary>Status Code passed from SMS provider NexmoOD.</summary>
		public int StatusCodeForReceipt;
		///<summary>If vendor has a problem for why a message was not delivered, it will come back here. Should never display to end users.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string DebugError;
		///<summary>Represents what vendor was used to generate or receive the SMS.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.EnumAsString)]
		public SMSVendor VendorPlatform;

		/// <summary>
		/// Parameterless constructor, kept for serialization.
		/// </summary>
		public SMSMTReceipt() {
		}

		/// <summary>
		/// Shallow copy. Every field is a value type, a string or an enum, so the copy is
		/// independent of the original.
		/// </summary>
		public SMSMTReceipt Clone() {
			return (SMSMTReceipt)this.MemberwiseClone();
		}
	}
}
