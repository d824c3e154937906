// Stand-in for the DoseSpot eRx bridge (an outside electronic prescribing service), which is not part of this code.
// No call leaves this machine: each one is recorded in Sent. Compiled into WeldaNex/WeldaNex.csproj.
using System;
using System.Collections.Generic;
using System.Linq;

namespace WeldaNex {
	public class DoseSpot {
		///<summary>Each call made, as its name and arguments.</summary>
		public static List<string> Sent=new List<string>();

		///<summary>Tells the office that eRx was turned on for the clinic; doRequestStatus asks DoseSpot for the clinic's status as well.</summary>
		public static void MakeClinicErxAlert(ClinicErx clinicErx,bool doRequestStatus) {
			lock(Sent) {
				Sent.Add("MakeClinicErxAlert "+clinicErx.ClinicErxNum+" "+doRequestStatus);
			}
		}

		///<summary>Tells the office that eRx was turned on for the provider.</summary>
		public static void MakeProviderErxAlert(ProviderErx providerErx) {
			lock(Sent) {
				Sent.Add("MakeProviderErxAlert "+providerErx.ProviderErxNum);
			}
		}

		///<summary>A new eRx account id for the patient: the PatNum, a dash and a random part, as no DoseSpot account can be made here.</summary>
		public static string GenerateAccountId(long patNum) {
			lock(Sent) {
				Sent.Add("GenerateAccountId "+patNum);
			}
			return patNum+"-"+Guid.NewGuid().ToString("N").Substring(0,8).ToUpper();
		}

		///<summary>DoseSpot patient ids given to patients here, by PatNum.</summary>
		private static Dictionary<long,string> _dictPatIds=new Dictionary<long,string>();

		///<summary>The DoseSpot user id of the user: the UserId of the providererx row with its provider's NPI; "" when there is none.</summary>
		public static string GetUserID(Userod userod,long clinicNum) {
			Provider provider=Providers.GetProv(userod.ProvNum);
			if(provider==null || provider.NationalProvID=="") {
				return "";
			}
			return Crud.ProviderErxCrud.SelectOne("SELECT * FROM providererx WHERE NationalProviderID='"+DataConnectionBase.SOut.String(provider.NationalProvID)+"'")?.UserId??"";
		}

		///<summary>The clinic's DoseSpot ClinicID and ClinicKey from the eRx program's properties given; "" for one not there.</summary>
		public static void GetClinicIdAndKey(long clinicNum,string doseSpotUserId,Program program,List<ProgramProperty> listProgramProperties,out string clinicId,out string clinicKey) {
			clinicId=listProgramProperties.FirstOrDefault(x => x.ClinicNum==clinicNum && x.PropertyDesc==Erx.PropertyDescs.ClinicID)?.PropertyValue??"";
			clinicKey=listProgramProperties.FirstOrDefault(x => x.ClinicNum==clinicNum && x.PropertyDesc==Erx.PropertyDescs.ClinicKey)?.PropertyValue??"";
		}

		///<summary>The DoseSpot patient id given to the patient here; null when it has none.</summary>
		public static string GetDoseSpotPatID(long patNum) {
			lock(_dictPatIds) {
				return _dictPatIds.TryGetValue(patNum,out string patId) ? patId : null;
			}
		}

		///<summary>Keeps the DoseSpot patient id for the patient.</summary>
		public static void CreateOIDForPatient(int doseSpotPatId,long patNum) {
			lock(_dictPatIds) {
				_dictPatIds[patNum]=doseSpotPatId.ToString();
			}
		}

		///<summary>The single sign on part of the DoseSpot URL: clinic, user and patient, each as "&amp;name=value".</summary>
		public static string GetSingleSignOnQueryString(string clinicId,string clinicKey,string userId,string patientId,Patient patient) {
			if(patientId=="" && patient!=null) {
				patientId=GetDoseSpotPatID(patient.PatNum)??"";
			}
			return "&SingleSignOnClinicId="+Uri.EscapeDataString(clinicId??"")+"&SingleSignOnUserId="+Uri.EscapeDataString(userId??"")
				+(patientId=="" ? "" : "&PatientId="+Uri.EscapeDataString(patientId));
		}

		///<summary>Would send the patient's prescriptions to DoseSpot; records the call.</summary>
		public static void SyncPrescriptionsToDoseSpot(string clinicId,string clinicKey,string userId,long patNum) {
			lock(Sent) {
				Sent.Add("SyncPrescriptionsToDoseSpot "+clinicId+" "+userId+" "+patNum);
			}
		}
	}
}
