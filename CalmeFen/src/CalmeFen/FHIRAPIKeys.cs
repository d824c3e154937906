/*
 * Manages fhirapikey rows: lookup by key string or registration key, and a check for the key
 * string in fhirequeue. GetAllForRegKey can attach each key's permissions and developer from their
 * own tables. UpdateKeys reconciles an edited list of keys against the list as first loaded. It
 * updates each matching key, inserts added permissions, deletes removed ones in one statement, and
 * then deletes old keys whose key string no longer appears. Update rejects a nonzero developer
 * number that has no developer row.
 */
using CalmeFen.Crud;
using System;
using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public class FHIRAPIKeys {
		public static FHIRAPIKey GetKey(string apiKey) {
			return FHIRAPIKeyCrud.SelectOne("SELECT * FROM fhirapikey WHERE APIKey = '" + SOut.String(apiKey) + "'");
		}

		public static List<FHIRAPIKey> GetAll() {
			return FHIRAPIKeyCrud.SelectMany("SELECT * FROM fhirapikey");
		}

		public static bool IsKeyInUse(string apiKey) {
			return DataCore.GetScalar("SELECT COUNT(*) FROM fhirequeue WHERE clientkey = '" + SOut.String(apiKey) + "'") != "0";
		}

		public static List<FHIRAPIKey> GetAllForRegKey(string registrationKey, bool includePermissions=true, bool includeDevelopers=false) {
			List<FHIRAPIKey> listAPIKeys = FHIRAPIKeyCrud.SelectMany("SELECT * "
				+ "FROM fhirapikey WHERE RegistrationKey = '"+SOut.String(registrationKey)+"'");
			if (includePermissions) {
				// Permissions are appended to each key's existing ListPermissions; e.g. rows
				// (5,A), (5,B), (7,A) give key 5 the values A and B, and key 7 the value A.
				List<FHIRAPIKeyPermission> listPermissions = FHIRAPIKeyPermissions.GetAllByKeys(listAPIKeys.Select(x=>x.FHIRAPIKeyNum).Distinct().ToList());
				listAPIKeys.ForEach(x => {
					x.ListPermissions.AddRange(listPermissions.Where(y=>y.FHIRAPIKeyNum==x.FHIRAPIKeyNum).Select(y=>y.Permission).ToList());
				});
			}
			if (includeDevelopers) {
				// Developer number 0 is left out of the lookup; such keys, and keys whose
				// developer row is missing, get a new empty FHIRDeveloper rather than null.
				List<FHIRDeveloper> listDevelopers = FHIRDevelopers.GetByDeveloperNums(listAPIKeys.Where(x=>x.FHIRDeveloperNum!=0).Select(x=>x.FHIRDeveloperNum).Distinct().ToList());
				listAPIKeys.ForEach(x => {
					x.Developer = listDevelopers.FirstOrDefault(y => y.FHIRDeveloperNum == x.FHIRDeveloperNum) ?? new FHIRDeveloper();
				});
			}
			return listAPIKeys;
		}

		public static long Insert(FHIRAPIKey fHIRAPIKey) {
			return FHIRAPIKeyCrud.Insert(fHIRAPIKey);
		}

		public static void Update(FHIRAPIKey fHIRAPIKey) {
			// Zero means no developer and skips the check; any other number must match an existing
			// developer row.
			if (fHIRAPIKey.FHIRDeveloperNum!=0 && FHIRDevelopers.GetOne(fHIRAPIKey.FHIRDeveloperNum)==null) {
				throw new ApplicationException("Developer Not Found.");
			}
			FHIRAPIKeyCrud.Update(fHIRAPIKey);
		}

		public static void UpdateKeys(List<FHIRAPIKey> listAPIKeysUpdated, List<FHIRAPIKey> listAPIKeysOld, string regKey, long regKeyNum) {
			List<FHIRAPIKeyPermission> listPermsToInsert = new List<FHIRAPIKeyPermission>();
			List<FHIRAPIKeyPermission> listPermsToDelete = new List<FHIRAPIKeyPermission>();
			foreach(FHIRAPIKey apiKey in listAPIKeysUpdated) {
				// Updated keys are matched to the loaded ones by FHIRAPIKeyNum; a key with no
				// match is skipped entirely.
				FHIRAPIKey apiKeyOld = listAPIKeysOld.FirstOrDefault(x=>x.FHIRAPIKeyNum==apiKey.FHIRAPIKeyNum);
				if(apiKeyOld==null) {//probably shouldn't ever happen.
					continue;
				}
				// A key with no developer number gets its Developer object inserted first, and the
				// new number is stored before the update.
				if(apiKey.FHIRDeveloperNum==0) {
					apiKey.FHIRDeveloperNum=FHIRDevelopers.Insert(apiKey.Developer);
				}
				apiKey.RegistrationKey=regKey;
				apiKey.RegistrationKeyNum=regKeyNum;
				try {
					FHIRAPIKeys.Update(apiKey);
				}
				catch(ApplicationException) {
					//Developer may have been deleted since the form was loaded so no update to be done.
					apiKey.FHIRDeveloperNum=0;
					// Update throws ApplicationException only for the missing-developer case, so
					// clearing the number to 0 lets the second call pass the check.
					FHIRAPIKeys.Update(apiKey);
				}
				// Set differences per key: with old {A,B} and new {B,C}, C is queued for insert
				// and A for delete.
				foreach(APIPermission perm in apiKey.ListPermissions.FindAll(x=>!apiKeyOld.ListPermissions.Contains(x))) {
					FHIRAPIKeyPermission apiPerm = new FHIRAPIKeyPermission();
					apiPerm.FHIRAPIKeyNum = apiKey.FHIRAPIKeyNum;
					apiPerm.Permission = perm;
					listPermsToInsert.Add(apiPerm);
				}
				foreach(APIPermission perm in apiKeyOld.ListPermissions.FindAll(x=>!apiKey.ListPermissions.Contains(x))) {
					FHIRAPIKeyPermission apiPerm = new FHIRAPIKeyPermission();
					apiPerm.FHIRAPIKeyNum = apiKey.FHIRAPIKeyNum;
					apiPerm.Permission = perm;
					listPermsToDelete.Add(apiPerm);
				}
			}
			foreach(FHIRAPIKeyPermission apiPerm in listPermsToInsert) {
				FHIRAPIKeyPermissions.Insert(apiPerm);
			}
			if(listPermsToDelete.Count > 0) {
				string command = "DELETE FROM fhirapikeypermission WHERE ";
				foreach(FHIRAPIKeyPermission apiPerm in listPermsToDelete) {
					// Each pair is followed by " OR ", so two removals give "(…) OR (…) OR false".
					command+="(FHIRAPIKeyNum="+SOut.Long(apiPerm.FHIRAPIKeyNum) + " AND Permission="+SOut.Int((int)apiPerm.Permission) + ") OR ";
				}
				command+="false";//Makes OR logic have no effect with mysql
				DataCore.NonQ(command);
			}
			List<FHIRAPIKey> listAPIKeysNoLongerPresent = listAPIKeysOld.FindAll(x=>!listAPIKeysUpdated.Exists(y=>y.APIKey==x.APIKey));//needs to be .APIKey to allow for insert.
			if(listAPIKeysNoLongerPresent.Count>0) {
				// Key strings are passed through SOut.String and joined inside quotes, giving IN
				// ('k1','k2').
				DataCore.NonQ("DELETE FROM fhirapikey WHERE APIKey IN ('"+String.Join("','",listAPIKeysNoLongerPresent.Select(x=>SOut.String(x.APIKey)))+"')");
			}
			//Keys to insert are taken care of in FHIRKeyEdit since a GUID must be generated.
		}
	}
}
