/*
 * Resolves the patient portal home settings for one clinic. Each of four boolean preferences takes
 * the clinic's stored value when one exists and otherwise the practice-wide value.
 */
using System;
using WeldaNex;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public class HomeActWSs {
		public HomeActWSs() {
		}

		public static HomeActWS GetCache(Credentials credentials,long clinicNum) {
			//No remoting role check; no call to db.
			Func<PrefName,bool> getBool=(pref) => {
				//A clinic's own preference overrides the practice default.
				bool isEnabled=PrefC.GetBool(pref);
				ClinicPref clinicPref=ClinicPrefs.GetPref(pref,clinicNum);
				// No clinic row means the practice default stands.
				if(clinicPref!=null) {
					isEnabled=DataConnectionBase.SIn.Bool(clinicPref.ValueString);
				}
				return isEnabled;
			};
			HomeActWS homeAct=new HomeActWS {
				DoAllowChildren=getBool(PrefName.PatientPortalAllowChildren),
				DoVerifyInfo=getBool(PrefName.PatientPortalVerifyInfo),
				Do2StepEmailAuth=getBool(PrefName.PatientPortalForceEmailAuth),
				Do2StepTextAuth=getBool(PrefName.PatientPortalForceTextAuth)
			};
			return homeAct;
		}
	}
}
