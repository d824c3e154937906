/*
 * Answers remote clinic lookups by delegating to WeldaNex.Clinics; the credentials argument is
 * accepted but never read here.
 */
using System.Collections.Generic;
using CodeBase;
using WeldaNex;
using CalmeFen.Remoting;

namespace CalmeFen {
	public class Clinics {
		public Clinics() {
		}

		public static Clinic GetClinic(Credentials credentials,long clinicNum) {
			return WeldaNex.Clinics.GetClinic(clinicNum);
		}

		public static List<Clinic> GetForUserod(Credentials credentials,Userod userCur) {
			return WeldaNex.Clinics.GetForUserod(userCur);
		}

		public static List<Clinic> GetClinics(Credentials credentials,List<long> listClinicNums,Userod userCur,bool doIncludeHQ) {
			List<Clinic> retVal;
			retVal = WeldaNex.Clinics.GetClinics(listClinicNums);
			// The practice, as clinic zero, is appended after the requested clinics only for
			// unrestricted users who ask for it.
			if(!userCur.ClinicIsRestricted && doIncludeHQ) {
				retVal.Add(WeldaNex.Clinics.GetPracticeAsClinicZero());
			}
			return retVal;
		}
	}
}
