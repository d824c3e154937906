using System;
using System.Collections.Generic;
using System.Data;
using DataConnectionBase;
using CalmeFen.Crud;
using WeldaNex;
using System.Linq;
using System.Text;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public class EServiceFeatures {
		public const string TABLE_NAME="EServiceFeatures";
		///<summary>Used for thread-locking around the cached features retrieved from headquarters.</summary>
		private static object objLock=new object();
		private static DateTime dateTimeLastRefreshed=DateTime.MinValue;
		private static List<EServiceFeature> _list;

		/// <summary>This is the only way to get all of the features.
		/// Refreshes the local copy of the features from headquarters if it has been more than 15 minutes since the last refresh,
		/// then returns a copy of the local list.</summary>
		private static List<EServiceFeature> _listGet {
			get {
				bool refreshList=false;
				lock(objLock) {
					// Cutoff is strictly over 15 minutes; DateTime.MinValue as the starting
					// timestamp makes the first call always refresh.
					if(DateTime.Now.Subtract(dateTimeLastRefreshed).TotalMinutes > 15) {//only refresh if it's been at least 15 minutes since last refresh
						refreshList=true;
						// The timestamp is stamped before the fetch, so other threads skip
						// refreshing while this one calls headquarters, and a failed fetch still
						// waits the full interval before retrying.
						dateTimeLastRefreshed=DateTime.Now;
					}
				}
				// The headquarters call runs outside the lock so readers are not blocked on the
				// network; until it returns, callers get the previous list.
				if(refreshList) {
					List<EServiceFeature> listEServiceFeatures=CalmeFen.Serializing.EServiceFeature.FromDataTable(WebServiceHQs.GetFeaturesForCustomer(new Credentials(),
						PrefC.GetString(PrefName.RegistrationKey)));
					// The new list is swapped in whole under the lock, never edited in place, so
					// the copy loop below never sees it half built.
					lock(objLock) {
						_list=listEServiceFeatures;
					}
				}
				// Callers get copies, so changes they make never reach the shared cache; before
				// any successful fetch the result is empty.
				List <EServiceFeature> retList=new List<EServiceFeature>();
				lock(objLock) {
					if(_list!=null) {
						for(int i=0;i<_list.Count;i++){
							retList.Add(_list[i].Copy());
						}
					}
				}
				return retList;
			}
		}

		///<summary>Gets a filtered list based on the eService parameter from all of the EServiceFeatures.</summary>
		public static List<EServiceFeature> GetFeaturesForService(eServiceCode eService) {
			return _listGet.FindAll(x => x.EService==eService);
		}

		///<summary>Returns false if the feature exists for the eService and is disabled by the customer or by HQ.</summary>
		public static bool IsFeatureAllowed(eServiceCode eService,Features feature) {
			// A feature with no row, or with any status other than the two disabled ones, counts
			// as allowed.
			if(GetFeaturesForService(eService).Exists(x => x.Feature==feature && (x.FeatureStatus==FeatureStatuses.DisabledByCustomer || x.FeatureStatus==FeatureStatuses.DisabledByHQ))) {
				return false;
			}
			return true;
		}

		///<summary>This returns all of the eServiceFeatures for all of the eServiceAccounts.</summary>
		public static List <EServiceFeature> GetAll() {
			return EServiceFeatureCrud.SelectMany("SELECT * FROM eservicefeature");
		}

		///<summary>Gets all eservicefeatures for a specific customer by RegistrationKeyNum.
		///Returns an empty list if customer has no specific eservice features.</summary>
		public static List<EServiceFeature> GetAllForCustomer(long registrationKeyNum) {
			return EServiceFeatureCrud.SelectMany("SELECT * FROM eservicefeature WHERE RegistrationKeyNum="+SOut.Long(registrationKeyNum));
		}

		public static DataTable GetFeaturesForCustomer(string registrationKey) {
			EServiceAccount eServiceAccount=EServiceAccounts.GetByRegKeyStr(registrationKey);
			if(eServiceAccount==null) {
				throw new ApplicationException("Eservice account not found for regkey: "+registrationKey);
			}
			// Both the account's PatNum and its RegistrationKeyNum must match, so rows saved under
			// another customer for the same key are not returned.
			return aaShared.GetDataTable("SELECT * FROM eservicefeature WHERE CustPatNum="+SOut.Long(eServiceAccount.PatNum)
					+" AND RegistrationKeyNum="+SOut.Long(eServiceAccount.RegistrationKeyNum),"EServiceFeatures");
		}

		///<summary>Gets a list of FeaturePortalFP that represents features in a way that makes sense for displaying in the eService Feature Portal.
		///Every feature in this list should be present and have a state of either DisabledByHQ, DisabledByCustomer, or Enabled.
		///If a feature does not yet exist in the database, it will create it in memory with the default enabled.
		///An exception will be thrown if eServiceAccount is null, so HQ's code needs to create that first before calling this function.</summary>
		public static List<FeaturePortalFP> GetAvailableFeaturesForEService(long registrationKeyNum) {
			EServiceAccount eServiceAccount=EServiceAccounts.GetByRegKeyNum(registrationKeyNum);
			if(eServiceAccount==null) {
				throw new ApplicationException("No eService account found for RegistrationKeyNum: "+registrationKeyNum.ToString());
			}
			List<FeaturePortalFP> features=new List<FeaturePortalFP>();
			//Get all eServiceFeatures
			List<EServiceFeature> listEServiceFeatures=EServiceFeatureCrud.SelectMany("SELECT * FROM eservicefeature WHERE CustPatNum="+SOut.Long(eServiceAccount.PatNum)
				+" AND RegistrationKeyNum="+SOut.Long(eServiceAccount.RegistrationKeyNum)+" AND (EService="+SOut.Int((int)eServiceCode.PatientPortal)+")");
			// Every listed feature is always returned, so the portal shows a fixed set even when
			// the customer has no rows saved.
			features.Add(ConvertToFeaturePortalResult(listEServiceFeatures,Features.MakePayments));
			//Enable/disable modules.
			features.Add(ConvertToFeaturePortalResult(listEServiceFeatures,Features.ModuleAccount));
			features.Add(ConvertToFeaturePortalResult(listEServiceFeatures,Features.ModuleWebMail));
			features.Add(ConvertToFeaturePortalResult(listEServiceFeatures,Features.ModuleCareSummary));
			features.Add(ConvertToFeaturePortalResult(listEServiceFeatures,Features.ModuleImages));
			features.Add(ConvertToFeaturePortalResult(listEServiceFeatures,Features.ModuleAppointments));
			features.Add(ConvertToFeaturePortalResult(listEServiceFeatures,Features.ModuleTreatmentPlan));
			return features;
		}

		private static FeaturePortalFP ConvertToFeaturePortalResult(List<EServiceFeature> listEServiceFeatures,Features feature) {
			FeaturePortalFP featurePortalFP=new FeaturePortalFP() {
				Feature=feature,
				EServiceCode=getEServiceCodeFromFeature(feature),
			};
			// When several rows share a feature, only the first one returned decides its status.
			EServiceFeature eServiceFeature=listEServiceFeatures.FirstOrDefault(x => x.Feature==feature);
			// No row means the feature was never changed from the default, which is Enabled.
			if(eServiceFeature==null) {
				featurePortalFP.FeatureStatus=FeatureStatuses.Enabled;
			}
			else {
				featurePortalFP.FeatureStatus=eServiceFeature.FeatureStatus;
			}
			return featurePortalFP;
		}

		///<summary>Gets Modules that support eServices to find the corresponding eServiceCode.</summary>
		private static eServiceCode getEServiceCodeFromFeature(Features feature) {
			// Every feature shown in the portal maps to the patient portal; any other feature
			// throws, so a new portal feature must be added here.
			switch(feature) {
				case Features.MakePayments:
				case Features.ModuleAccount:
				case Features.ModuleWebMail:
				case Features.ModuleCareSummary:
				case Features.ModuleImages:
				case Features.ModuleAppointments:
				case Features.ModuleTreatmentPlan:
					return eServiceCode.PatientPortal;
			}
			throw new Exception("Feature has no eService: "+feature.ToString());
		}

		public static void SetFeaturesForEService(long registrationKeyNum,List<FeaturePortalFP> listFeaturePortalFPs) {
			EServiceAccount eServiceAccount=EServiceAccounts.GetByRegKeyNum(registrationKeyNum);
			if(eServiceAccount==null) {
				throw new ApplicationException("No eService account found for RegistrationKeyNum: "+registrationKeyNum.ToString());
			}
			foreach(FeaturePortalFP feature in listFeaturePortalFPs) {
				// Notes are never overwritten from the portal, so a portal save keeps existing
				// notes and writes none on new rows.
				SetFeatureStatus(eServiceAccount,feature.EServiceCode,feature.Feature,feature.FeatureStatus,false,"used to throw exception");
			}
		}

		public static void SetFeatureStatus(EServiceAccount eServiceAccount,eServiceCode eService,Features feature,
		FeatureStatuses featureStatus,bool overWriteNotes,string note) {
			EServiceFeature eServiceFeature=EServiceFeatureCrud.SelectOne("SELECT * FROM eservicefeature WHERE CustPatNum="+SOut.Long(eServiceAccount.PatNum)
				+" AND RegistrationKeyNum="+SOut.Long(eServiceAccount.RegistrationKeyNum)+" AND EService = '"+SOut.String(eService.ToString())+"' AND Feature = '"+SOut.String(feature.ToString())+"'");
			if(eServiceFeature==null) {//eServiceFeature does not exist, create and store it.
				// Enabled with no note is the default state, so no row is stored for it.
				if(featureStatus==FeatureStatuses.Enabled && string.IsNullOrEmpty(note)) {
					return;
				}
				eServiceFeature=new EServiceFeature();
				eServiceFeature.CustPatNum=eServiceAccount.PatNum;
				eServiceFeature.RegistrationKeyNum=eServiceAccount.RegistrationKeyNum;
				eServiceFeature.EService=eService;
				eServiceFeature.Feature=feature;
				eServiceFeature.FeatureStatus=featureStatus;
				if(overWriteNotes) {
					eServiceFeature.Notes=note;
				}
				EServiceFeatureCrud.Insert(eServiceFeature);
			}
			else {//eServiceFeature exists, check notes and feature status and update.
				// Deleting only happens when notes may be overwritten; otherwise an Enabled row
				// stays so that existing notes are kept.
				if(featureStatus==FeatureStatuses.Enabled && string.IsNullOrEmpty(note) && overWriteNotes) {
					EServiceFeatureCrud.Delete(eServiceFeature.EServiceFeatureNum);
				}
				else if(eServiceFeature.FeatureStatus!=featureStatus || eServiceFeature.Notes!=note) {
					eServiceFeature.FeatureStatus=featureStatus;
					if(overWriteNotes) {
						eServiceFeature.Notes=note;
					}
					EServiceFeatureCrud.Update(eServiceFeature);
				}
			}
		}
	}
}
