/*
 * Builds a two-factor contact record for one registration key and clinic from the matching mobile
 * app clinic row.
 */
namespace CalmeFen {
	public class EClipboard2FactorAuthFPs {
		public static TableTypes.EClipboard2FactorAuthFP GetOne(long regKeyNum, long clinicNum) {
			TableTypes.MobileAppClinic mobileAppClinic = MobileAppClinics.GetOne(regKeyNum,clinicNum);
			TableTypes.EClipboard2FactorAuthFP eClipboard2FactorAuthFP = new TableTypes.EClipboard2FactorAuthFP();
			// When no clinic row is found, the user name, email and phone fall back to empty
			// strings rather than null.
			eClipboard2FactorAuthFP.UserName=mobileAppClinic?.Username ?? "";
			eClipboard2FactorAuthFP.RegKeyNum=regKeyNum;
			eClipboard2FactorAuthFP.ClinicNum=clinicNum;
			eClipboard2FactorAuthFP.Email=mobileAppClinic?.TwoFactorEmail ?? "";
			eClipboard2FactorAuthFP.PhoneNumber=mobileAppClinic?.TwoFactorPhoneNumber ?? "";
			return eClipboard2FactorAuthFP;
		}

	}
}
