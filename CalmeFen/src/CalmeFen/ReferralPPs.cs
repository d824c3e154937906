using System.Collections.Generic;
using DataConnectionBase;
using WeldaNex;

namespace CalmeFen {
	public class ReferralPPs {
		///<summary>The referrals attached to the patient, each with the referral's name and email.</summary>
		public static List<TableTypes.ReferralPP> GetReferralsForPatient(Credentials credentials,long patNum) {
			return Serializing.ReferralPP.FromDataTable(DataCore.GetTable("SELECT refattach.PatNum,referral.ReferralNum,"
				+"TRIM(CONCAT(referral.FName,' ',referral.LName)) ReferTo,referral.EMail "
				+"FROM refattach INNER JOIN referral ON referral.ReferralNum=refattach.ReferralNum "
				+"WHERE refattach.PatNum="+SOut.Long(patNum)+" ORDER BY refattach.ItemOrder"));
		}
	}
}
