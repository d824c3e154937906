/*
 * Forwards reads and writes of the eService feature list for one registration key number to
 * EServiceFeatures, and returns the list that EServiceFeatures gives back for reads.
 */
using CalmeFen.TableTypes;
using System.Collections.Generic;

namespace CalmeFen {
	public class FeaturePortalFPs {
		public static List<FeaturePortalFP> GetAvailableFeaturesForEService(Credentials credentials, long registrationKeyNum) {
			return EServiceFeatures.GetAvailableFeaturesForEService(registrationKeyNum);
		}

		public static void SetFeaturesForEService(Credentials credentials, long registrationKeyNum, List<FeaturePortalFP> listFeaturePortalFPs) {
			EServiceFeatures.SetFeaturesForEService(registrationKeyNum, listFeaturePortalFPs);
		}
	}
}
