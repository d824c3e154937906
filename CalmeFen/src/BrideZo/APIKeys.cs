/*
 * Resolves an API key string to an APIKey record carrying its permissions, developer name, key
 * status, registration key and connector address, and checks those permissions for each request.
 * Records are built by GetApiKeyFromCustomerDatabase and held in a static dictionary shared by all
 * threads under lockObj. GetAPIKey serves a cached record until it is older than fifteen minutes
 * and then rebuilds just that key. RefreshCache rebuilds every key from tables loaded once and
 * replaces the whole cache. CheckAPIKey throws a Forbidden FHIRException when a permission is
 * missing, with a message chosen by the key's status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using System.Net;
using CodeBase;
using CalmeFen;
using BrideZo.DataInterface;
using CalmeFen.TableTypes;

namespace BrideZo {

	public class APIKeys {

		/// <summary>
		/// Age in minutes after which GetAPIKey reloads a cached key from the database; an entry
		/// checked 20 minutes ago gives 20 &gt; 15 and is reloaded.
		/// </summary>
		private const int TIME_TO_DB_CHECK_MIN = 15;
		/// <summary>
		/// Guards every read and write of keyCache; database work runs outside this lock.
		/// </summary>
		private static object lockObj = new object();
		/// <summary>
		/// Maps the raw key string to its built record; RefreshCache replaces it wholesale and
		/// GetAPIKey adds or replaces single entries.
		/// </summary>
		private static Dictionary<string, APIKey> keyCache = new Dictionary<string, APIKey>();


		/// <summary>
		/// An exact match in the key's permission list is required.
		/// </summary>
		public static bool HasPermission(APIKey key, APIPermission perm) {
			return key.Permissions.Any(x => x == perm);
		}

		public static void RefreshCache() {
			ConnectionStore.SetDbT(ConnectionNames.office);
			// All four tables are loaded once and passed in, so building each key looks up these
			// lists instead of querying per key.
			List<FHIRAPIKey> listFHIRApiKeys=FHIRAPIKeys.GetAll();
			List<FHIRAPIKeyPermission> listFHIRApiKeyPermissions=FHIRAPIKeyPermissions.GetAll();
			List<FHIRDeveloper> listDevelopers=FHIRDevelopers.GetAll();
			List<EServiceAccount> listEServiceAccounts=EServiceAccounts.GetAll();
			List<APIKey> list=new List<APIKey>();
			foreach(FHIRAPIKey fhirApiKey in listFHIRApiKeys) {
				try {
					list.Add(GetApiKeyFromCustomerDatabase(fhirApiKey.APIKey,fhirApiKey,listFHIRApiKeyPermissions,listDevelopers,listEServiceAccounts));
				}
				catch(Exception ex) {
					// A key that throws is logged and left out, so after the swap below it is
					// missing from the cache until GetAPIKey loads it on demand.
					Shared.LogError("Skipping Cache Refresh of Invalid FHIRAPIKeyNum: "+fhirApiKey.FHIRAPIKeyNum+"\r\n"
						+CodeBase.MiscUtils.GetExceptionText(ex));
				}
			}
			//once we have done all fo the error checking that might throw for individual keys, actually update the cache here.
			lock(APIKeys.lockObj) {
				keyCache.Clear();
				foreach(APIKey key in list) {
					keyCache[key.Key]=key;
				}
			}
		}

		/// <summary>Throws FHIRException if API key is not valid. Also uses cache if able.</summary>
		public static APIKey GetAPIKey(string key) {
			if(String.IsNullOrEmpty(key)) {
				throw new FHIRException("Invalid API key: no ApiKey header found.",IssueSeverity.error,IssueType.login,HttpStatusCode.Unauthorized);
			}

			bool recheck;
			APIKey apiKey;
			lock(lockObj) {
				//keyCache.TryGetValue returns false if not there.
				recheck=!keyCache.TryGetValue(key,out apiKey)
						|| DateTime.Now.Subtract(apiKey.LastChecked).TotalMinutes>TIME_TO_DB_CHECK_MIN;
			}

			// Reload happens when the key is absent or stale; two concurrent requests may both
			// reload it, and the later write replaces the earlier.
			if(recheck || apiKey==null) {
				//if the cache is stale, update the one item
				apiKey=GetApiKeyFromCustomerDatabase(key);
				lock(lockObj) {
					//Don't clear cache whenever checking each key. Instead only modify or create a newly found APIKey in cache.
					keyCache[key]=apiKey;
				}
			}
			return apiKey;
		}

		/// <summary>
		/// When the lists are null, each item is queried by number. A list entry that is not found
		/// also falls back to the database for the developer and the eService account.
		/// </summary>
		private static APIKey GetApiKeyFromCustomerDatabase(string key,FHIRAPIKey fhirApiKey = null,List<FHIRAPIKeyPermission> listFHIRApiKeyPermission = null,List<FHIRDeveloper> listDevelopers = null,
			List<EServiceAccount> listEServiceAccounts = null) {
			ConnectionStore.SetDbT(ConnectionNames.office);
			//try and find the key we are trying to authorize in the database
			APIKey apiKey=new APIKey() { Key=key };
			fhirApiKey=fhirApiKey??FHIRAPIKeys.GetKey(key);
			if(fhirApiKey==null) {
				throw new FHIRException("API Key not found. ",IssueSeverity.fatal,IssueType.exception,HttpStatusCode.InternalServerError);
			}
			FHIRDeveloper dev=listDevelopers?.FirstOrDefault(x => x.FHIRDeveloperNum==fhirApiKey.FHIRDeveloperNum);
			if(dev==null) {
				dev=FHIRDevelopers.GetOne(fhirApiKey.FHIRDeveloperNum);
			}
			FHIRDeveloper devFhir=dev;
			// A developer number of 0 with no matching row is allowed, and the key is named "IT
			// Admin".
			if(devFhir==null && fhirApiKey.FHIRDeveloperNum>0) {
				throw new FHIRException("Developer not found. ",IssueSeverity.fatal,IssueType.exception,HttpStatusCode.InternalServerError);
			}
			apiKey.DeveloperName=devFhir?.DeveloperName??"IT Admin";

			//permissions
			apiKey.Permissions=listFHIRApiKeyPermission?.Where(x => x.FHIRAPIKeyNum==fhirApiKey.FHIRAPIKeyNum).Select(x => x.Permission).ToList() //from param list
				//were not passed in the list so go get them from database
				??FHIRAPIKeyPermissions.GetPermissionsForKey(fhirApiKey.FHIRAPIKeyNum);
			// Added before the status filter; for a key that is neither Full nor Suspended it
			// survives, because its name does not end in view, read or query.
			apiKey.Permissions.Add(APIPermission.FHIRCapabilityStatement);

			// Suspended keys lose every permission, including the capability statement one added
			// above.
			if(fhirApiKey.KeyStatus==APIKeyStatus.Suspended) {
				apiKey.Permissions=new List<APIPermission>();
			}
			else if(fhirApiKey.KeyStatus!=APIKeyStatus.Full) {
				//remove all/some permissions if disabled or if terminated
				apiKey.Permissions.RemoveAll(x => x.ToString().ToLower().EndsWith("view")); //if the operation ends with View, remove it
				// Matching is on the lower-cased enum name, so AppointmentsRead is dropped for any
				// key that is not Full.
				apiKey.Permissions.RemoveAll(x => x.ToString().ToLower().EndsWith("read"));
				apiKey.Permissions.RemoveAll(x => x.ToString().ToLower().EndsWith("query"));
			}

			apiKey.KeyStatus=fhirApiKey.KeyStatus;
			EServiceAccount eServiceAccount=listEServiceAccounts?.FirstOrDefault(x => x.RegistrationKeyNum==fhirApiKey.RegistrationKeyNum)
				?? EServiceAccounts.GetByRegKeyNum(fhirApiKey.RegistrationKeyNum);
			if(eServiceAccount==null) {
				throw new FHIRException("EServiceAccount not found. ",IssueSeverity.fatal,IssueType.exception,HttpStatusCode.InternalServerError);
			}
			apiKey.RegKey=eServiceAccount.RegKey;
			apiKey.RegKeyNum=eServiceAccount.RegistrationKeyNum;
			
			try {
				// A failed lookup is ignored, and IPAddress and ListenerPort keep whatever values
				// they held.
				EServiceAccounts.GetEConnectorIpPort(eServiceAccount,out apiKey.IPAddress,out apiKey.ListenerPort,null);
			}
			catch(Exception ex) {
				ex.DoNothing();//we don't need to break but we still want virtually empty catch blocks to be obvious
			}
			apiKey.UseHqProxy=(eServiceAccount.ListenerTypeFromHeartbeat==ListenerServiceType.MeldaRelHQProxy);
			// GetAPIKey compares this timestamp against TIME_TO_DB_CHECK_MIN to decide when to
			// reload.
			apiKey.LastChecked=DateTime.Now;
			return apiKey;
		}




		public static void CheckAPIKey(APIKey key,APIPermission permission) {
			if(HasPermission(key,permission)) {
				return;
			}
			// A missing permission whose name does not end in view, read or query always gets the
			// generic message; only those read-style names reach the status-specific messages
			// below.
			if(!permission.ToString().ToLower().EndsWith("view") &&
							  !permission.ToString().ToLower().EndsWith("read") &&
							  !permission.ToString().ToLower().EndsWith("query")) {
				throw new FHIRException("API Key does not have the " + permission.ToString() + " permission. "
					,IssueSeverity.error,IssueType.forbidden
					,HttpStatusCode.Forbidden);
			}
			// For example, a Pending key asking for AppointmentsRead gets the approval message,
			// and a Full key that lacks the permission falls to default.
			switch(key.KeyStatus) {
				case APIKeyStatus.Pending:
					throw new FHIRException("Sorry, but Developer account with this key has not yet been approved. Please look to your dentist for approval. ",
						IssueSeverity.error,IssueType.forbidden,HttpStatusCode.Forbidden); 
				case APIKeyStatus.Submitted:
					throw new FHIRException("Sorry, but the key does not have permission to view static information, create SmartOnFhir Login, or List FHIR Capabilities",
						IssueSeverity.error,IssueType.forbidden,HttpStatusCode.Forbidden); 
				case APIKeyStatus.Recertification:
					throw new FHIRException("Sorry, but developer account with this key is pending hq certification. ",
						IssueSeverity.error,IssueType.forbidden,HttpStatusCode.Forbidden); 
				case APIKeyStatus.Suspended:
					throw new FHIRException("Sorry, but the key does not have permission to view static information ,create SmartOnFhir Login, or list FHIR Capabilities", 
						IssueSeverity.error,IssueType.forbidden,HttpStatusCode.Forbidden); 
				default:
					throw new FHIRException("API Key does not have the " + permission.ToString() + " permission. ", 
						IssueSeverity.error,IssueType.forbidden,HttpStatusCode.Forbidden); 

			}
		}
	}
}
