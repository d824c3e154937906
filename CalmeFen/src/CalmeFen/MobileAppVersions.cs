using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using CodeBase;
using Newtonsoft.Json;
using ODXamBusiness;
using CalmeFen.TableTypes;

namespace CalmeFen {
	///<summary>Used to determine which version is the most recently released official build for Android and iOs platforms.</summary>
	public class MobileAppVersions {
		///<summary>Cache containing the most recently released version for Android.</summary>
		private static Version _softwareVersionLatestReleaseAndroid;
		///<summary>Cache containing the most recently released version for iOS.</summary>
		private static Version _softwareVersionLatestReleaseiOS;
		private static bool _hasCacheBeenRefreshedThisInstance;

		///<summary>Used to refresh the cached app versions.</summary>
		public static void RefreshCache() {
			// Set before any download so a failed refresh is not retried lazily on every check;
			// later refreshes need an explicit call.
			_hasCacheBeenRefreshedThisInstance=true;
			//Apple Store
			string responseString="";
			using(var client=new HttpClient()) {
				// Download failures leave the response empty, which deserializes to null and takes
				// the logged error branch.
				ODException.SwallowAnyException(()=>responseString=client.GetStringAsync(PreferenceHQs.GetString(PrefNameHQ.MobileAppiOSUrl)).Result);
			}
			iTunesResults iTunesResults=null;
			try {
				iTunesResults=JsonConvert.DeserializeObject<iTunesResults>(responseString);
			}
			catch(Exception ex) {
				ex.DoNothing();
			}
			if(iTunesResults!=null && !iTunesResults.Results.IsNullOrEmpty()) {
				try {
					// Only the first result is read. A version that cannot be parsed is logged and
					// the previous cached value is kept, unlike a failed download, which clears
					// it.
					_softwareVersionLatestReleaseiOS=new Version(iTunesResults.Results[0].Version);
				}
				catch(Exception ex) {
					ex.DoNothing();
					LogWeb.InsertLog(LogLevel.Error,"Could not parse iOS version: "+iTunesResults.Results[0].Version);
				}
			}
			else {
				LogWeb.InsertLog(LogLevel.Error,"Could not download iOS latest version information from iTunes: "+responseString);
				_softwareVersionLatestReleaseiOS=null;
			}
			//Google Play
			string htmlCode="";
			using(var client=new HttpClient()) {
				ODException.SwallowAnyException(()=>htmlCode=client.GetStringAsync(PreferenceHQs.GetString(PrefNameHQ.MobileAppAndroidUrl)).Result);
			}
			// The Android version is scraped from the store page HTML; if the page layout stops
			// matching this pattern, the cache is cleared and logged as a failed download.
			string pattern=@"Current Version</div><span.*</span></div><div class=""content"">(.*)</div>";
			Match regex=Regex.Match(htmlCode,pattern);
			// Groups.Count is always above one for this pattern, so a failed match reaches the
			// parse with an empty value and is logged as a parse error, keeping the old cache.
			if(regex!=null && regex.Groups!=null && regex.Groups.Count>1) {
				try {
					_softwareVersionLatestReleaseAndroid=new Version(regex.Groups[1].Value);
				}
				catch(Exception ex) {
					ex.DoNothing();
					LogWeb.InsertLog(LogLevel.Error,"Could not parse Android version: "+regex.Groups[1].Value);
				}
			}
			else {
				LogWeb.InsertLog(LogLevel.Error,"Could not download Android latest version information from Google play: ");
				_softwareVersionLatestReleaseAndroid=null;
			}
		}

		public static bool IsAppStoreVersionMoreRecent(ApplicationPlatform platform,Version versionApp) {
			//Lazily refresh the cache if it's the first time we've used it this instance.
			if(!_hasCacheBeenRefreshedThisInstance) {
				RefreshCache();
			}
			Version appStoreSoftwareVersionLatestRelease=null;
			switch(platform) {
				case ApplicationPlatform.Android:
					appStoreSoftwareVersionLatestRelease=_softwareVersionLatestReleaseAndroid;
					break;
				case ApplicationPlatform.iOS:
					appStoreSoftwareVersionLatestRelease=_softwareVersionLatestReleaseiOS;
					break;
			}
			// Unknown platforms and missing store versions both report the installed app as
			// current.
			if(appStoreSoftwareVersionLatestRelease==null) {
				return false;
			}
			return appStoreSoftwareVersionLatestRelease>versionApp;
		}

		// Results class below is based off of the JSON you get from the iTunes store lookup.
		private class iTunesResults {
			public List<iTunesResult> Results;

			public class iTunesResult {
				public string Version;
			}
		}
	}
}
