using System;
using System.Linq;
using CalmeFen;
using WeldaNex;

namespace CalmeFen.TableTypes {
    /// <summary>Represents the rates that OD will use to bill customers for text messages proxying through NexmoOD.
    /// This class also stores the rates OD is paying their vendor for sending out SMSMTSents to get a profit per SMSMTSent (including test SMSs).</summary>
    [Serializable()]
	[TableTypeWebCore(HasJavaTableType=false, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = false, AutoGenCSharpDataInterface = true)]
    [CrudTable(IsSynchable = true)]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.CustomerPortal)]
    public class SMSRate : TableBase {
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey = true)]
		public long SMSRateNum;
		///<summary>This is the monthly rental costs in Euros that we pay to NexmoOD. OD gets charged for number and messages.</summary>
		public float VlnMonthlyCostEuro;
		///<summary>This is the amount in Euros that we pay to NexmoOD. OD gets charged for sending message and not when they attempt to send failed messages.</summary>
		public float MsgCostEuro;
		///<summary>Represents the cost USD to bill the customer to use our special SMS text feature.</summary>
		public float MsgChargeUSD;
		///<summary>OD sets this manually for now. Determines how much we charge customers for SMS conversion from Euros to USD.</summary>
		public float ExchangeRateEuroToUS;
		/// <summary>
		/// An extra USD amount on top of the message charge.
		/// </summary>
		public float MsgSurchargeUSD;
		///<summary>Immutable. Gives no reason in the code to ever reference SMSRateNums. Always use this field.</summary>
		public string CountryCode;
		/// <summary>True if this country uses a fixed price for sending and receiving messages
		/// which is applied regardless of the MsgParts.
		/// False if this country charges more for messages that are multiple parts.</summary>
		public bool IsFixedMsgCharge;
		/// <summary>We won't "host" people from these countries, but if they want to configure a phone with a Twilio/ZipWhip API she will bill per usage as normal.</summary>
		public bool IsSupported;
		/// <summary>
		/// Timestamp column, so the database sets it on every change. Code should not rely on
		/// values written into it.
		/// </summary>
		[CrudColumn(SpecialType=CrudSpecialColType.TimeStamp)]
		public DateTime DateTStamp;
		///<summary>If IsSupported, this represents the $X a month charge to the customer to rent a temporary toll free VLN.</summary>
		public float VlnMonthlyChargeUSD;

		/// <summary>Non-Zipwhip only atm. This is modified by OD on a case by case basis when bulk upgrades happen.</summary>
		public float ZipwhipMonthlyChargeUSD;

		/// <summary>
		/// Shallow copy. All fields are value types or strings.
		/// </summary>
		public SMSRate Clone() {
			return (SMSRate)this.MemberwiseClone();
		}
	}
}
