using CodeBase;
using WeldaNex;

namespace CalmeFen.TableTypes
{
	///<summary>Front end transfer class for eService signups that are in progress.</summary>
	[TableTypeWebCore(HasJavaTableType=true,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=false,AutoGenCSharpDataInterface=false)]
	public class ESignupFP
	{
		///<summary>PK.</summary>
		public long EServiceSignupNum;
		///<summary>The customer's customer patient num.</summary>
		public long CustPatNum;
		///<summary>The registration key num.</summary>
		public long RegistrationKeyNum;
		///<summary>The clinic num of the eService being signed up for.</summary>
		public long ClinicNum;
		///<summary>The proc code signed up for.</summary>
		public string ProcCode;
		///<summary>The eService code for the eService that is being signed up for.</summary>
		public eServiceCode EService;
		///<summary>The billing repeat charge num.</summary>
		public long RepeatChargeNum;
		///<summary>Identifies if it has an existing repeat charge or not.</summary>
		public bool HasExistingRepeatCharge;
		///<summary>Identifies if the repeat charge is active or not.</summary>
		public bool HasActiveRepeatCharge;
		///<summary>Identifies if it has an existing clinic charge for the clinic being signed up for or not.</summary>
		public bool HasExistingClinicChargeForSelf;
		///<summary>Identifies if it has an existing bundle charge for the clinic being signed up for or not.</summary>
		public bool HasExistingBundleChargeForSelf;
		///<summary>Identifies if it has an existing clinic charge for another clinic or not.</summary>
		public bool HasExistingClinicChargeForOtherClinic;
		///<summary>Identifies if it is free with support or not.</summary>
		public bool IsFreeWithSupport;
		///<summary>The charge amount (Dollar).</summary>
		public double ChargeAmt;
		///<summary>The eService name that we want to create a signupportal for.</summary>
		public string EServiceLabel;
		///<summary>Special single-use area for things like listing an eTextEd template being set and what that template is.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.TextIsClob)]
		public string SpecialNote;
		///<summary>The description of the signup based on the current step of the signup process and the clinic signing up.</summary>
		public string MarketingDescription;
		///<summary>An identifiable string indicating who signed up for the eService.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.EnumAsString)]
		public SignupSources SignupSource;
		///<summary>The URL to host the signup portal.</summary>
		public string HostedUrl;
		///<summary>The URL on the NEW signup site to submit the payment.</summary>
		public string HostedUrlPayment;
		///<summary>The latest signup status of this row.</summary>
		public SignupStatuses SignupStatus;
		///<summary>Designates if this signup portal was modified by the patient or not.</summary>
		public bool IsModified;
		///<summary>Designates if this signup portal that is modified by the patient but they want to signup for it or not.</summary>
		public bool IsSignupDesired;
		///<summary>The charge amount for signing up for SMS alerts (Dollar).</summary>
		public double ChargeAmtZipwhip;

		///<summary>.</summary>
		public ESignupFP()
		{
		}

		///<summary>Returns true if the clinic has a valid charge for itself or not.</summary>
		public bool HasValidChargeForSelf {
			// Only charges for this same clinic count; HasExistingClinicChargeForOtherClinic is
			// left out on purpose, so a charge held by another clinic does not make this one
			// valid.
			get {
				return (HasExistingBundleChargeForSelf || HasExistingClinicChargeForSelf);
			}
		}

		/// <summary>
		/// True only for integrated texting, confirmation requests and Web Sched ASAP; every other
		/// eService returns false. Adding a texting-based service means adding it to this list.
		/// </summary>
		public bool DoSetDateTimeZipwhip=>(EService.In(eServiceCode.IntegratedTexting,eServiceCode.ConfirmationRequest,eServiceCode.WebSchedASAP));

		///<summary>Returns a string representation of this object.</summary>
		public override string ToString() {
			// The labels are abbreviations for the repeat charge and the clinic charge for self;
			// the other flags and the amounts are left out of the text.
			return EService.ToString()+" ReasChg:"+HasExistingRepeatCharge.ToString()+" ReasClinChgSelf:"+HasExistingClinicChargeForSelf.ToString();
		}
	}
}
