// Stand-in for the DoseSpot eRx bridge (an outside electronic prescribing service), which is not part of this code.
// No call leaves this machine: each one is recorded in Sent. Compiled into WeldaNex/WeldaNex.csproj.
using System;
using System.Collections.Generic;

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
	}
}
