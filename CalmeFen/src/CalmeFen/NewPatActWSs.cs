/*
 * Gathers the new-patient web scheduling settings into one NewPatActWS object: reason definitions,
 * message text, phone-format and provider-selection flags, and a provider list.
 */
using CalmeFen.TableTypes;
using WeldaNex;

namespace CalmeFen {
	public class NewPatActWSs {
		public static NewPatActWS GetCache(Credentials credentials) {
			NewPatActWS retVal = new NewPatActWS();
			retVal.ListReasonDefs=WeldaNex.Defs.GetDefsForCategory(DefCat.WebSchedNewPatApptReason);
			retVal.WebSchedNewPatApptMessage=PrefC.GetString(PrefName.WebSchedNewPatApptMessage);
			retVal.DoFormatPhone=PrefC.GetBool(PrefName.WebSchedNewPatApptDoFormatPhone);
			retVal.DoAllowProvSelection=PrefC.GetBool(PrefName.WebSchedNewPatApptAllowProviderSelection);
			// Must come after the provider-selection flag is set, because that flag is passed in
			// to shape the provider list.
			retVal.ListProviders=ProviderWSs.GetProviderWSList(WeldaNex.Providers.GetProvidersForWebSchedNewPatAppt(),retVal.DoAllowProvSelection);
			return retVal;
		}
	}
}
