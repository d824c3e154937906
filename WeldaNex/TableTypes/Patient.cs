using System;

namespace WeldaNex {
	///<summary>A row of the patient table.</summary>
	[Serializable]
	[CrudTable]
	public class Patient:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long PatNum;
		public string LName;
		public string FName;
		public string MiddleI;
		public string Preferred;
		public PatientStatus PatStatus;
		public PatientGender Gender;
		public PatientPosition Position;
		public DateTime Birthdate;
		public string SSN;
		public string Address;
		public string Address2;
		public string City;
		public string State;
		public string Zip;
		public string HmPhone;
		public string WkPhone;
		public string WirelessPhone;
		public long Guarantor;
		public string CreditType;
		public string Email;
		public string Salutation;
		public double EstBalance;
		public long PriProv;
		public long SecProv;
		public long FeeSched;
		public long BillingType;
		public string ImageFolder;
		public string AddrNote;
		public string FamFinUrgNote;
		public string MedUrgNote;
		public string ApptModNote;
		public string StudentStatus;
		public string SchoolName;
		public string ChartNumber;
		public string MedicaidID;
		public double Bal_0_30;
		public double Bal_31_60;
		public double Bal_61_90;
		public double BalOver90;
		public double InsEst;
		public double BalTotal;
		public long EmployerNum;
		public string EmploymentNote;
		public string County;
		public PatientGrade GradeLevel;
		public TreatmentUrgency Urgency;
		public DateTime DateFirstVisit;
		public long ClinicNum;
		public string HasIns;
		public string TrophyFolder;
		public bool PlannedIsDone;
		public bool Premed;
		public string Ward;
		public ContactMethod PreferConfirmMethod;
		public ContactMethod PreferContactMethod;
		public ContactMethod PreferRecallMethod;
		public TimeSpan SchedBeforeTime;
		public TimeSpan SchedAfterTime;
		public byte SchedDayOfWeek;
		public string Language;
		public DateTime AdmitDate;
		public string Title;
		public double PayPlanDue;
		public long SiteNum;
		public DateTime DateTStamp;
		public long ResponsParty;
		public byte CanadianEligibilityCode;
		public int AskToArriveEarly;
		public ContactMethod PreferContactConfidential;
		public long SuperFamily;
		public YN TxtMsgOk;
		public string SmokingSnoMed;
		public string Country;
		public DateTime DateTimeDeceased;
		public int BillingCycleDay;
		public long SecUserNumEntry;
		public DateTime SecDateEntry;
		public bool HasSuperBilling;
		public long PatNumCloneFrom;
		public long DiscountPlanNum;

		///<summary>Whole years since Birthdate; 0 when it is not set.</summary>
		public int Age {
			get {
				if(Birthdate.Year<1880) {
					return 0;
				}
				int age=DateTime.Today.Year-Birthdate.Year;
				if(Birthdate.Date>DateTime.Today.AddYears(-age)) {
					age--;
				}
				return age;
			}
		}

		public Patient Copy() {
			return (Patient)MemberwiseClone();
		}

		///<summary>Last, 'Preferred' First Middle.</summary>
		public string GetNameLF() {
			return JoinName(LName+",",string.IsNullOrEmpty(Preferred) ? "" : "'"+Preferred+"'",FName,MiddleI);
		}

		///<summary>Last, First Middle.</summary>
		public string GetNameLFnoPref() {
			return JoinName(LName+",",FName,MiddleI);
		}

		///<summary>First 'Preferred' Middle Last.</summary>
		public string GetNameFL() {
			return JoinName(FName,string.IsNullOrEmpty(Preferred) ? "" : "'"+Preferred+"'",MiddleI,LName);
		}

		///<summary>The preferred name, else the first, then Middle Last.</summary>
		public string GetNameFirstOrPrefML() {
			return JoinName(string.IsNullOrEmpty(Preferred) ? FName : Preferred,MiddleI,LName);
		}

		private static string JoinName(params string[] parts) {
			return string.Join(" ",Array.FindAll(parts,x => !string.IsNullOrEmpty(x))).Trim(',',' ');
		}
	}

	///<summary>How a patient wants to be reached. Stored as its ordinal.</summary>
	public enum ContactMethod {
		None
	}

	///<summary>Stored as its ordinal.</summary>
	public enum PatientGender {
		Male,
		Female,
		Unknown
	}

	///<summary>School grade of a patient. Stored as its ordinal.</summary>
	public enum PatientGrade {
		Unknown
	}

	///<summary>Marital position of a patient. Stored as its ordinal.</summary>
	public enum PatientPosition {
		Single,
		Married,
		Child,
		Widowed,
		Divorced
	}

	///<summary>Stored as its number; the callers' SQL reads 0 as a patient, above 0 as not active and 4 as deleted.</summary>
	public enum PatientStatus {
		Patient=0,
		Inactive,
		Deleted=4,
		Deceased
	}

	///<summary>Stored as its ordinal.</summary>
	public enum TreatmentUrgency {
		None
	}
}
