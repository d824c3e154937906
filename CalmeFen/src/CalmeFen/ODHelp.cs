using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase;
using System.Security.Cryptography;
using System.Windows.Forms;
using WeldaNex;
using System.Data;
using ODCrypt;

namespace CalmeFen {
	/// <summary>
	/// Builds help page links for forms from a cache filled from the database on first use.
	/// </summary>
	public static class ODHelp {
		///<summary>Dictionary containing all the form+version to page mappings from the help database.</summary>
		public static Dictionary<string, string> _dictFormsToPages=new Dictionary<string, string>();
		///<summary>The current version of the help website, compared against the version passed in when building help urls.</summary>
		private static string _helpPagesWebsiteVersion;

		/// <summary>
		/// The version must contain at least two dot-separated parts, or the indexing below throws.
		/// </summary>
		public static string GetManualPageForForm(string formName,string version) {
			if(_dictFormsToPages.Count==0) {
				FillCache();
			}
			//version 14.3.20.0 where 14.3.20 is the version and .0 is the type (i.e. for dev releases or regular releases)
			string[] arrayMainAndRevisionVersions=version.Split('.');
			string mainAndRevisionVersion=arrayMainAndRevisionVersions[0]+arrayMainAndRevisionVersions[1];//"14.3.1.0" becomes "143"
			string manualPage="";
			// Keys are the short version followed by the form name, for example "143FormX", and
			// this lookup builds the key in the same order.
			if(!_dictFormsToPages.TryGetValue(mainAndRevisionVersion+formName,out manualPage)) {
				return getHelpUrl("https://www.meldarel.com/site/programhelpnotfound.html",mainAndRevisionVersion);
			}
			return getHelpUrl(manualPage,mainAndRevisionVersion);
		}

		///<summary>Generates an encrypted help key to associate to the help ticket to be created.
		///onSupport uses a different key to verify if the ticket is on support or the dual team.</summary>
		public static string GenerateHelpKey(bool onSupport) {
			// Encrypts the current UTC time plus a marker that tells support tickets from
			// dual-team tickets.
			return getHelpUrl(DateTime.UtcNow.ToString()+(onSupport?"SupportEncrypt":"DualTeam"));
		}

		private static string getHelpUrl(string helpKey) {
				string errMsg="Error encrypting help key: ";
				string str2;
				if(!Encryption.EncryptString(helpKey,true,out str2,ref errMsg)) {
					throw new ApplicationException(errMsg);
				}
				return str2;
		}

		///<summary>Populates the dictionary with the form to page mappings found in the databases help table. This is called automatically when required by
		///the GetManualPageForForm method.</summary>
		public static void FillCache() {
			//Load the form to manual page mappings from the database.
			FillCacheLocal();
			//Get the current version of the help website.
			FillCacheFromServer();
		}

		/// <summary>
		/// One row can list several versions separated by commas, and each version gets its own
		/// key. A later row with the same key overwrites the earlier one.
		/// </summary>
		private static void FillCacheLocal() {
			DataTable tableFormsToPages = DataCore.GetTable("SELECT p.Name, p.ManualPage, p.ManualVersion " +
					"FROM helpsubscriptions s, helppages p " +
					"WHERE s.UserNum=0 AND s.FormName=p.Name;");
			foreach(DataRow row in tableFormsToPages.Rows) {
				string versions=DataConnectionBase.SIn.String(row[2].ToString());
				string formName = DataConnectionBase.SIn.String(row[0].ToString());
				if(!string.IsNullOrEmpty(versions)) {
					foreach(string version in versions.Split(',')) {
						string key = version + formName;
						_dictFormsToPages[key] = DataConnectionBase.SIn.String(row[1].ToString());
					}
				}
			}
		}

		private static void FillCacheFromServer() {
			_helpPagesWebsiteVersion=DataCore.GetScalar("SELECT ManualPage FROM helppages WHERE Name='AccessControl'");
		}

		///<summary>Appends .html to the provided manual page when missing and builds the help url for the provided version.</summary>
		///<returns>Returns the programhelp url for the manual page.</returns>
		private static string getHelpUrl(string manualPage,string version) {
			// Any page that already contains ".html" anywhere is left unchanged.
			if(!manualPage.Contains(".html")) {
				manualPage+=".html";
			}
			string baseUrl="https://programhelp.meldarel.com/#";
			// The current website version gets a link with no version segment, and older versions
			// get the version in the path, for example "#143/page.html".
			if(version==_helpPagesWebsiteVersion) {
				return baseUrl+"/"+manualPage;
			}
			else {
				return baseUrl+version+"/"+manualPage;
			}
		}
	}
}
