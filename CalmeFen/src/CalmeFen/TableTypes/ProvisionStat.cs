using System;

namespace CalmeFen.TableTypes {
	///<summary>Actions:
	///No action required on verification failed.  No action on success.  Action taken on provision failed.
	///Cancel provisioning on PendingDelete.
	///By design the verification can follow once we try to reprocess after the verification failed.
	///In this case, we just ignore old errors since we want to know the current status of both items.
	///Otherwise reprocessing is not really required for other steps.</summary>
	[Flags]
	public enum ProvisionStat {
		/// <summary>
		/// Flags: states combine with bitwise OR. BothSuccessful is 18, which is
		/// ProvisionSuccessful 2 plus VerficationSuccessful 16, so test it with HasFlag or a mask.
		/// </summary>
		None=0,
		///<summary>Actions: Provision Twice, Send Reply PIN, Set Pend Veri, Send Provision SMS, Provisioned Flag On Unique ClinicNum.</summary>
		ProvisionPending=1,
		///<summary>No Action Required.</summary>
		ProvisionSuccessful=2,
		///<summary>Retry Provisioning Failed.</summary>
		ProvisionFailed=4,
		///<summary>Actions: Send Verification SMS.  Only one part is sent.</summary>
		VerificationPending=8,
		///<summary>No Action Required. Contains spelling error.</summary>
		VerficationSuccessful=16,
		///<summary>Verification and Provisioning have succeeded.</summary>
		BothSuccessful=18,
		///<summary>Retry Verification Failed.</summary>
		VerificationFailed=32,
		///<summary>Actions: Re-send Verification.</summary>
		PendingDelete=64,
	};

	/// <summary>
	/// Links a patient to a referral with the referral's name and email.
	/// </summary>
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = true, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class ReferralPP {
		public long PatNum;
		public long ReferralNum;
		public string ReferTo;
		public string EMail;
	}
}
