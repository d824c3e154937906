using WeldaNex;
using WeldaNex.Crud;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace CalmeFen {
	public class ClinicErxs {
		public ClinicErxs() {
		}

		public static void SyncClinicErx(ClinicErx clinicErxFromHq) {
			if(clinicErxFromHq==null
				||string.IsNullOrWhiteSpace(clinicErxFromHq.ClinicId)
				||string.IsNullOrWhiteSpace(clinicErxFromHq.ClinicKey)) {
				throw new Exception("HQ failed to sync information required for eRx.");
			}
			//See if a ClinicErx row can be found in the middle tier database.
			ClinicErx clinicErxMidTier=WeldaNex.ClinicErxs.GetByClinicIdAndKey(clinicErxFromHq.ClinicId,clinicErxFromHq.ClinicKey);
			bool doFireErxClinicStatusRequest=false;
			if(clinicErxMidTier==null) {
				//Insert a new ClinicErx row if at least one doesn't currently exist in the middle tier database.
				clinicErxMidTier=new ClinicErx {
					ClinicId=clinicErxFromHq.ClinicId,
					ClinicKey=clinicErxFromHq.ClinicKey,
					EnabledStatus=ErxStatus.PendingAccountId,
					ClinicDesc=clinicErxFromHq.ClinicDesc,
					ClinicNum=-1//Same as HQ.  Middle tier will mirror HQ's ClinicErx table.  No ChildKeys.
				};
				WeldaNex.ClinicErxs.Insert(clinicErxMidTier);
				//Now we need to check if we need to add default program properties OR use the actual eRx information from HQ.
				List<ProgramProperty> listProgramPropertyErxs=WeldaNex.ProgramProperties.GetForProgram(Programs.GetProgramNum(ProgramName.eRx))
					.FindAll(x => x.ClinicNum==0 && (x.PropertyDesc==Erx.PropertyDescs.ClinicID || x.PropertyDesc==Erx.PropertyDescs.ClinicKey));
				if(listProgramPropertyErxs.FindAll(x => !string.IsNullOrWhiteSpace(x.PropertyValue)).Count==0) {
					//We're going to use the information from HQ. 
					//Update the ClinicErx.ClinicNum to 0 so that the below code can find the only ClinicErx row (at mulitloc).
					clinicErxMidTier.ClinicNum=0;
					//Add the default, practice level, ClinicID program property in the middle tier database.
					ProgramProperty prop=listProgramPropertyErxs.FirstOrDefault(x => x.PropertyDesc==Erx.PropertyDescs.ClinicID);
					if(prop==null) {
						prop=new ProgramProperty();
						prop.ProgramNum=Programs.GetProgramNum(ProgramName.eRx);
						prop.PropertyDesc=Erx.PropertyDescs.ClinicID;
						prop.ClinicNum=clinicErxMidTier.ClinicNum;
						prop.PropertyValue=clinicErxMidTier.ClinicId;
						WeldaNex.ProgramProperties.Insert(prop);
					}
					else {
						prop.PropertyValue=clinicErxMidTier.ClinicId;
						WeldaNex.ProgramProperties.Update(prop);
					}
					//Add the default, practice level, ClinicKey program property in the middle tier database.
					ProgramProperty progProp=listProgramPropertyErxs.FirstOrDefault(x => x.PropertyDesc==Erx.PropertyDescs.ClinicKey);
					if(progProp==null) {
						progProp=new ProgramProperty();
						progProp.ProgramNum=Programs.GetProgramNum(ProgramName.eRx);
						progProp.PropertyDesc=Erx.PropertyDescs.ClinicKey;
						progProp.ClinicNum=clinicErxMidTier.ClinicNum;
						progProp.PropertyValue=clinicErxMidTier.ClinicKey;
						WeldaNex.ProgramProperties.Insert(progProp);
					}
					else {
						progProp.PropertyValue=clinicErxMidTier.ClinicKey;
						WeldaNex.ProgramProperties.Update(progProp);
					}
					Cache.Refresh(InvalidType.Programs);//CacheSync cannot reach middle tier.
					doFireErxClinicStatusRequest=true;//We know that we've updated the program properties so that all clinics can sript now.
				}
			}
			else {
				//The clinicErx row already exists in the middle tier database.
				doFireErxClinicStatusRequest=true;
			}
			//Make sure to always update the existing ClinicErx row so that we don't have multiple rows with the same ClinicId+Key that get out of sync.
			ErxStatus statusOld=clinicErxMidTier.EnabledStatus;
			clinicErxMidTier.EnabledStatus=clinicErxFromHq.EnabledStatus;
			WeldaNex.ClinicErxs.Update(clinicErxMidTier);
			Cache.Refresh(InvalidType.ClinicErxs);//CacheSync cannot reach middle tier.
			if(clinicErxFromHq.EnabledStatus==ErxStatus.Enabled && statusOld!=ErxStatus.Enabled) {
				DoseSpot.MakeClinicErxAlert(clinicErxMidTier,doFireErxClinicStatusRequest);//Only want to create this alert once since this web service is called at startup.
			}
		}

		///<summary>Selects ClinicErxes from all Customer databases.</summary>
		[DtoIgnoreWebCore(Ignore=DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static List<ClinicErx> SelectManyFromCustomers(string command) {
			return DataAction.GetT(() => {
				return ClinicErxCrud.SelectMany(command);
			},ConnectionNames.CustomersHQ);
		}

		///<summary>Will return one or more account IDs for a given patNum. Generates an account ID if none are found, and returns a list containing its value.</summary>
		[DtoIgnoreWebCore(Ignore=DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static List<string> GetAccountIdsForPatNum(long patNum,bool generateIfNoneFound=true) {
			//Get array of accountIds.  
			List<string> accountIds=ClinicErxs.SelectManyFromCustomers(
				"SELECT * FROM clinicerx WHERE PatNum = "+DataConnectionBase.SOut.Long(patNum))
				.Select(x => x.AccountId).ToList();
			if(generateIfNoneFound && accountIds.Count==0) {
				accountIds.Add(DoseSpot.GenerateAccountId(patNum));
			}
			return accountIds;
		}

		///<summary>Will return an account ID only if exactly one is found or generated for a given patNum.</summary>
		[DtoIgnoreWebCore(Ignore=DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static string GetAccountIdForPatNum(long patNum) {
			string accountId="";
			List<string> accountIds=GetAccountIdsForPatNum(patNum);
			if(accountIds.Count==1) {
				accountId=accountIds[0];
			}
			return accountId;
		}


	}
}
