using CodeBase;
using DataConnectionBase;
using WeldaNex;
using WeldaNex.Crud;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalmeFen {
	public class ProviderErxs {
		///<summary>Gets called from the client to process an incoming sync request from an upstream OD type by replicating the data locally.</summary>
		public static void SyncProviderErx(ProviderErx providerErxFromHq) {
			// A null or blank UserId from HQ aborts the sync before anything is written locally.
			if(providerErxFromHq==null
				|| string.IsNullOrWhiteSpace(providerErxFromHq.UserId))
			{
				throw new Exception("This practice does not have the dental school enabled option.");
			}
			// Matches on NPI plus eRx type, so a provider can hold one local row per eRx type.
			ProviderErx providerErx=WeldaNex.ProviderErxs.GetOneForNpiAndOption(providerErxFromHq.NationalProviderID,providerErxFromHq.ErxType);
			if(providerErx==null) {
				// A new row starts at PendingOff so the check below sees it as off and raises the
				// alert when HQ turns it on.
				providerErx=new ProviderErx() {
					UserId=providerErxFromHq.UserId,
					NationalProviderID=providerErxFromHq.NationalProviderID,
					IsIdentifyProofed=providerErxFromHq.IsIdentifyProofed,
					IsSentToHq=providerErxFromHq.IsSentToHq,
					IsEpcs=providerErxFromHq.IsEpcs,
					ErxType=providerErxFromHq.ErxType,
					IsEnabled=ErxStatus.PendingOff
				};
				WeldaNex.ProviderErxs.Insert(providerErx);
			}
			// Alerts only on an off-to-on change; a repeated sync with an already enabled row
			// raises no second alert.
			if(new[] { ErxStatus.Enabled,ErxStatus.PendingApproval }.Contains(providerErxFromHq.IsEnabled) //This provider is now having Erx turned on in HQ.
				&& !new[] { ErxStatus.Enabled,ErxStatus.PendingApproval }.Contains(providerErx.IsEnabled)) //This provider was previously turned off, or never turned on, in the office side.
			{ //Turning eRx on for this provider.
				DoseSpot.MakeProviderErxAlert(providerErx);
			}
			// Only status and UserId are copied on every sync; the other fields keep their
			// first-inserted values.
			providerErx.IsEnabled=providerErxFromHq.IsEnabled;
			providerErx.UserId=providerErxFromHq.UserId;
			WeldaNex.ProviderErxs.Update(providerErx);
			// Refreshes the provider cache so readers see the new eRx state without restarting.
			Cache.Refresh(InvalidType.Providers);
		}

		///<summary>Runs the passed-in command against the HQ connection and returns the resulting ProviderErx rows.</summary>
		[DtoIgnoreWebCore(Ignore=DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static List<ProviderErx> SelectManyFromCustomers(string command) {
			return DataAction.GetT<List<ProviderErx>>(() => {
				return ProviderErxCrud.SelectMany(command);
			},ConnectionNames.HQ);
		}

		///<summary>Should only ever be returning a list of one.  Returns all ids for the given patient or guarantor of the patient.</summary>
		[DtoIgnoreWebCore(Ignore=DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static List<string> GetAccountIdsForPatNum(long patNum,bool generateIfNoneFound=true) {
			// The patNum is matched against Guarantor, so passing a guarantor's number covers
			// every patient under that guarantor.
			List<string> listAccountIDs=SelectManyFromCustomers("SELECT * FROM providererx "
				+"WHERE providererx.UserId IN ("
					+"SELECT AccountId FROM patient "
					+"WHERE Guarantor="+SOut.Long(patNum)+") "
				+@"AND providererx.ErxType="+1.ToString()+";"
				).Select(x => x.AccountId).ToList();
			// With no match, a newly generated id is returned, so callers receive an empty list
			// only when generateIfNoneFound is false.
			if(generateIfNoneFound && listAccountIDs.Count==0) {
				listAccountIDs.Add(DoseSpot.GenerateAccountId(patNum));
			}
			return listAccountIDs;
		}

		///<summary>Should only ever be returning a list of one.  Returns an empty account id if multiple or none were found.</summary>
		[DtoIgnoreWebCore(Ignore=DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static string GetAccountIdForPatNum(long patNum) {
			string accountID="";
			List<string> listAccountIDs=GetAccountIdsForPatNum(patNum);
			// More than one id yields an empty string rather than an arbitrary pick.
			if(listAccountIDs.Count==1) {
				accountID=listAccountIDs[0];
			}
			return accountID;
		}
	}
}
