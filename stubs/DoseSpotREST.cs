// Stand-in for the REST calls to the DoseSpot eRx service (an outside electronic prescribing service), which is not part of this code.
// No call leaves this machine: each one is recorded in DoseSpot.Sent. Compiled into WeldaNex/WeldaNex.csproj.
using System;

namespace WeldaNex {
	public class DoseSpotREST {
		///<summary>A token for the user at the clinic: a new local one, as no DoseSpot server is reached.</summary>
		public static string GetToken(string userId,string clinicId,string clinicKey) {
			lock(DoseSpot.Sent) {
				DoseSpot.Sent.Add("GetToken "+userId+" "+clinicId);
			}
			return Guid.NewGuid().ToString("N");
		}

		///<summary>Would add the patient to DoseSpot; "" as no DoseSpot patient id is given here.</summary>
		public static string AddPatient(string token,Patient patient) {
			lock(DoseSpot.Sent) {
				DoseSpot.Sent.Add("AddPatient "+patient?.PatNum);
			}
			return "";
		}
	}
}
