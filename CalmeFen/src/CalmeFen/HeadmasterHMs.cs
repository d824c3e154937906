/*
 * Wraps the Headmaster API for login, periodic health checks and the user list. The API secret
 * must be set before requests, because the request layer puts it in every URL. CheckAll sets it
 * first, but Login and GetUsers rely on it already being set. GetUsers saves each fetched list to
 * a JSON file and returns that file's contents when the request fails.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Hosting;
using CodeBase;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public class HeadmasterHMs {
		///<summary>Path to the file where serialized UserHM objects are stored.</summary>
		private static string _filePath;

		private const string HEADMASTER="Headmaster";

		static HeadmasterHMs() {
			// Computed once, from the web app's physical root, so the cache always sits under its
			// OutboundSms folder.
			_filePath=ODFileUtils.CombinePaths(HostingEnvironment.ApplicationPhysicalPath,"OutboundSms","UserHMs.cache");
		}

		public static string Login(Credentials creds) {
			try {
				// The response arrives as a JSON string literal, so its surrounding quotes are
				// trimmed.
				return CalmeFen.Headmaster.HeadmasterAPI.SendRequest<string>(CalmeFen.Headmaster.ApiEndpoint.Headmaster_Login,HttpMethod.Post,
					JsonConvert.SerializeObject(creds),"","","").Trim(new Char[] { '"' });
			}
			catch(Exception ex) {
				// Only a WebException carrying 401 becomes an authentication error. Any other
				// failure, including a plain Exception thrown by SendRequest, returns "Invalid".
				if(ex is WebException 
					&& ((HttpWebResponse)((WebException)ex).Response).StatusCode==HttpStatusCode.Unauthorized) {
					throw new Exception("Authentication failed");
				}
				ex.DoNothing();
				return "Invalid";
			}
		}
		
		public static void CheckAll() {
			// The secret is set before the checks, pings and texts run, since each may send API
			// requests.
			SetApiSecret();
			MonitoredServiceHMs.CheckAll(new Credentials(),true);
			MonitoredDeviceHMs.PingAll(new Credentials());
			TextingHMs.SendTextsForDown();
		}

		///<summary>Decrypts the API secret from the config file, unless it has already been set.</summary>
		public static void SetApiSecret() {
			// Once set, the secret stays for the life of the process, so the config value is
			// decrypted only once.
			if(CalmeFen.Headmaster.HeadmasterAPI.IsApiSecretSet) {
				return;
			}
			string apiSecret;
			// A missing ServicePassword setting is passed on as an empty string.
			DentalCodes.SecureDentalCodes.Decrypt(System.Configuration.ConfigurationManager.AppSettings["ServicePassword"]?.ToString()??"",out apiSecret);
			CalmeFen.Headmaster.HeadmasterAPI.ApiSecret=apiSecret;
		}

		public static List<UserHM> GetUsers(Credentials creds) {
			try {
				List<UserHM> listUsers=CalmeFen.Headmaster.HeadmasterAPI.SendRequest<List<UserHM>>(CalmeFen.Headmaster.ApiEndpoint.User_List,
					HttpMethod.Get,JsonConvert.SerializeObject(creds),new List<UserHM>(),"","");
				// The cache is only refreshed after a successful fetch.
				cacheUsers(listUsers);
				return listUsers;
			}
			catch(Exception ex) {
				Logger.WriteException(ex,"HeadmasterHMs");
				// A failed request returns the last cached list, or an empty one if none was ever
				// saved.
				return readUsersFromFile();
			}
		}

		///<summary>Try to save UserHMs to file.</summary>
		private static void cacheUsers(List<UserHM> listUsers) {
			// Write failures are ignored so a fetched list is still returned.
			ODException.SwallowAnyException(() => {
				File.WriteAllText(_filePath,JsonConvert.SerializeObject(listUsers));
			});
		}

		///<summary>Reads UserHMs from file and returns them in a list.</summary>
		private static List<UserHM> readUsersFromFile() {
			if(!File.Exists(_filePath)) {
				return new List<UserHM>();
			}
			return JsonConvert.DeserializeObject<List<UserHM>>(File.ReadAllText(_filePath));
		}
	}
}
