using System.Linq;
using System;
using System.Drawing;

namespace WeldaNex {
	///<summary>A row of the provider table: a dentist or hygienist.</summary>
	public class Provider:TableBase {
		public long ProvNum;
		public string LName;
		public string FName;
		public bool IsHidden;
		public int ItemOrder;
		///<summary>The EHR stage (1 to 3) of the provider's measures; 0 leaves it to the ShowFeatureEhrMu preference.</summary>
		public int EhrMuStage;
		public string Abbr;
		public string MI;
		public string Suffix;
		///<summary>The text Web Sched shows about the provider.</summary>
		public string WebSchedDescript;
		///<summary>The file name of the provider's picture in the ProviderImages folder; "" or "*" when there is none.</summary>
		public string WebSchedImageLocation;
		///<summary>The provider's picture as base64 text, once loaded; not stored.</summary>
		[CrudColumn(IsNotDbColumn=true)]
		public string WebSchedImageBase64;
		public long FeeSched;
		public long Specialty;
		public string SSN;
		public string StateLicense;
		public string DEANum;
		public bool IsSecondary;
		public Color ProvColor;
		public bool UsingTIN;
		public string BlueCrossID;
		public bool SigOnFile;
		public string MedicaidID;
		public Color OutlineColor;
		public long SchoolClassNum;
		public string NationalProvID;
		public string CanadianOfficeNum;
		public DateTime DateTStamp;
		public long AnesthProvType;
		public string TaxonomyCodeOverride;
		public bool IsCDAnet;
		public string EcwID;
		public string StateRxID;
		public bool IsNotPerson;
		public string StateWhereLicensed;
		public long EmailAddressNum;
		public bool IsInstructor;
		public long ProvNumBillingOverride;
		public string CustomID;
		public ProviderStatus ProvStatus;
		public bool IsHiddenReport;
		public ErxEnabledStatus IsErxEnabled;
		public string SchedNote;
		public DateTime Birthdate;
		public double HourlyProdGoalAmt;
		public DateTime DateTerm;

		///<summary>"LName, FName".</summary>
		///<summary>"FName MI LName, Suffix", leaving out what is empty.</summary>
		public string GetFormalName() {
			string retVal=string.Join(" ",new[] { FName,MI,LName }.Where(x => !string.IsNullOrEmpty(x)));
			return (string.IsNullOrEmpty(Suffix) ? retVal : retVal+", "+Suffix);
		}

		public string GetLongDesc() {
			return LName+", "+FName;
		}
	}

	///<summary>Stored as its number.</summary>
	public enum ProviderStatus {
		Active,
		Deleted
	}

	///<summary>Whether the provider may send electronic prescriptions. Stored as its number.</summary>
	public enum ErxEnabledStatus {
		Disabled,
		Enabled
	}
}
