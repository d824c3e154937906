/*
 * Wraps WeldaNex.SmsPhones writes: each method writes first and then inserts a single Email-type
 * Signalod, so no signal is sent when the write throws.
 */
namespace CalmeFen {
	public class SmsPhones {

		public static long Insert(WeldaNex.SmsPhone smsPhone) {
			var retVal=WeldaNex.SmsPhones.Insert(smsPhone);
			WeldaNex.Signalods.Insert(new WeldaNex.Signalod[]{new WeldaNex.Signalod(){IType=WeldaNex.InvalidType.Email}});
			return retVal;
		}

		public static void SetInactive(string vln) {
			WeldaNex.SmsPhones.UpdateToInactive(vln);
			WeldaNex.Signalods.Insert(new WeldaNex.Signalod[]{new WeldaNex.Signalod(){IType=WeldaNex.InvalidType.Email}});
		}
	}
}
