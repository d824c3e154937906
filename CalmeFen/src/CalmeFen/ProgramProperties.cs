using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WeldaNex;
using System.Data;
using System.Linq;
using XWeb = WeldaNex.WebTypes.Shared.XWeb;
using Primitives = CodeBase.ODPrimitiveExtensions;

namespace CalmeFen {
		public class ProgramProperties {

			///<summary>Common code for validating if web payments are allowed for the given clinic.</summary>
			public static bool IsPaymentsAllowedFromPortal(long clinicNum) {
				if(!EServiceFeatures.IsFeatureAllowed(eServiceCode.PatientPortal,Features.MakePayments)) {
					return false;
				}
				//check the validation criteria
				if(PrefC.HasClinicsEnabled) {
					//Clinics on, check the clinic's program properties.
					return IsWebPayEnabledForClinic(clinicNum);
				}
				else {
					//Clinics off, check the practice's program properties.
					return IsWebPayEnabledForClinic(0);
				}
			}

			///<summary>Common code for validating if web payments are allowed for any clinic.</summary>
			public static bool IsPaymentsAllowedFromLogin() {
				if(!EServiceFeatures.IsFeatureAllowed(eServiceCode.PatientPortal,Features.MakePayments)) {
					return false;
				}
				//check the validation criteria
				if(PrefC.HasClinicsEnabled) {
					//Clinics on, check the clinic's program properties.
					return WeldaNex.Clinics.GetDeepCopy(false)
						.Select(x => x.ClinicNum)
						.Union(new[] { (long)0 })
						.Any(x => IsWebPayEnabledForClinic(x));
				}
				else {
					//Clinics off, check the practice's program properties.
					return IsWebPayEnabledForClinic(0);
				}
			}

		///<summary>Common code for validating if web payments are allowed for the given clinic</summary>
		public static bool IsWebPayEnabledForClinic(long clinicNum) {
			return IsXWebWebPayEnabledForClinic(clinicNum) || IsPayConnectWebPayEnabledForClinic(clinicNum);
		}

		public static bool IsXWebWebPayEnabledForClinic(long clinicNum) {
			XWeb.WebPaymentProperties propStruct=new XWeb.WebPaymentProperties();
			try {
				WeldaNex.ProgramProperties.GetXWebCreds(clinicNum,out propStruct);
			} catch {
				return false;//test didn't pass, so we assume all features are off
			}
			return propStruct.IsPaymentsAllowed;
		}

		public static bool IsPayConnectWebPayEnabledForClinic(long clinicNum) {
			WeldaNex.PayConnect.WebPaymentProperties propStruct=new WeldaNex.PayConnect.WebPaymentProperties();
			try {
				WeldaNex.ProgramProperties.GetPayConnectPatPortalCreds(clinicNum,out propStruct);
			} catch {
				return false;//test didn't pass, so we assume all features are off
			}
			return propStruct.IsPaymentsAllowed;
		}
	}

}
