/*
 * Holds the charge and discount for one message in US dollars; both values are set only by the
 * constructor, since their setters are private.
 */
namespace CalmeFen.TableTypes{
	///<summary>Cost of a message</summary>
	public class SMSMessageCharge{
		///<summary></summary>
		public float MsgChargeUSD { get; private set; }
		///<summary></summary>
		public float MsgDiscountUSD { get; private set; }

		public SMSMessageCharge(float msgChargeUSD,float msgDiscountUSD) {
			MsgChargeUSD=msgChargeUSD;
			MsgDiscountUSD=msgDiscountUSD;
		}
	}
}
