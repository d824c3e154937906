using CodeBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using CalmeFen.TableTypes;
using WeldaNex;
using CalmeFen.Crud;
using System.IO;
using System.Web.Hosting;
using DataConnectionBase;

namespace CalmeFen {
	public class EServiceVersions{
		///<summary>The physical root path of the hosting web application.</summary>
		private static string ROOT_DIRECTORY {
			get {
				return HostingEnvironment.ApplicationPhysicalPath;
			}
		}

		#region Get Methods
		///<summary>Gets one EServiceVersion from the database.</summary>
		public static EServiceVersion GetOne(long eServiceVersionNum){
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				return Meth.GetObject<EServiceVersion>(MethodBase.GetCurrentMethod(), eServiceVersionNum);
			}
			return EServiceVersionCrud.SelectOne(eServiceVersionNum);
		}

		///<summary>Gets multiple EServiceVersions from the database with the given EServiceVersionNums.</summary>
		public static List<EServiceVersion> GetMany(List<long> listEServiceVersionNums){
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				return Meth.GetObject<List<EServiceVersion>>(MethodBase.GetCurrentMethod(), listEServiceVersionNums);
			}
			List<EServiceVersion> retVal=new List<EServiceVersion>();
			// Returns early so an empty IN list is never sent to the database.
			if(listEServiceVersionNums==null || listEServiceVersionNums.Count<1) {
				return retVal;
			}
			return EServiceVersionCrud.SelectMany(StringLookup9.A846a1ebdd32b48dab7d2a27e6032c678(144222391,1391706283,2069441808)
				+string.Join(StringLookup9.A846a1ebdd32b48dab7d2a27e6032c678(1373168065,1391706285,2069441892),listEServiceVersionNums)
				+StringLookup9.A846a1ebdd32b48dab7d2a27e6032c678(1208422803,1391706287,2069441892));
		}

		///<summary>filterInvalid: Whether to also exclude invalid services from the result list.</summary>
		public static List<EServiceVersion> GetAll(bool filterInvalid) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				return Meth.GetObject<List<EServiceVersion>>(MethodBase.GetCurrentMethod(), filterInvalid);
			}
			return EServiceVersionCrud.SelectMany(StringLookup9.A846a1ebdd32b48dab7d2a27e6032c678(161782881,1391706325,2069441884))
				.FindAll(x => x.IsValid || !filterInvalid)
				.OrderBy(x => x.EService)
				.ThenBy(x => x.ProgramVersion)
				.ToList();
		}
		#endregion
		#region Insert
		public static long Insert(EServiceVersion eServiceVersion) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				// The key assigned by the server is copied back onto the passed object so the
				// caller sees it in both roles.
				eServiceVersion.EServiceVersionNum=Meth.GetLong(MethodBase.GetCurrentMethod(), eServiceVersion);
				return eServiceVersion.EServiceVersionNum;
			}
			return EServiceVersionCrud.Insert(eServiceVersion);
		}

		#endregion
		#region Update

		public static void Update(EServiceVersion eServiceVersion) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				Meth.GetVoid(MethodBase.GetCurrentMethod(), eServiceVersion);
				return;
			}
			EServiceVersionCrud.Update(eServiceVersion);
		}

		#endregion
		#region Delete
		public static void Delete(long eServiceVersionNum) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				Meth.GetVoid(MethodBase.GetCurrentMethod(), eServiceVersionNum);
				return;
			}
			EServiceVersionCrud.Delete(eServiceVersionNum);
		}

		public static void Delete(eServiceCode eCode,string version) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				Meth.GetVoid(MethodBase.GetCurrentMethod(), eCode,version);
				return;
			}
			DataCore.NonQ(StringLookup9.A846a1ebdd32b48dab7d2a27e6032c678(856063056,1391706233,2069441852)+SOut.Int((int)eCode)
				+StringLookup9.A846a1ebdd32b48dab7d2a27e6032c678(747339784,1391706137,2069441862)+SOut.String(version)
				+StringLookup9.A846a1ebdd32b48dab7d2a27e6032c678(796057879,1391706139,2069441892));
		}
		#endregion
		#region Sync
		///<summary>Syncs user entered list of EServiceVersions with database.</summary>
		public static void Sync(List<EServiceVersion> listVersions) {
			//No need to check RemotingRole; no call to db.
			List<EServiceVersion> listDbVersions=GetAll(false);//includes invalid services
			//Get list of items to insert into database
			List<EServiceVersion> listInsert=listVersions.FindAll(x=>!listDbVersions.Exists(y=>y.EService==x.EService && y.Version==x.Version));
			//Get list of items to delete from database
			List<EServiceVersion> listDelete=listDbVersions.FindAll(x => !listVersions.Exists(y => y.EService==x.EService && y.Version==x.Version));
			//Perform Inserts and Deletes
			listInsert.ForEach(x => Insert(x));
			// Deletes by service and version string rather than by key, so every duplicate row
			// with that pair is removed.
			listDelete.ForEach(x => Delete(x.EService,x.Version));
		}
		#endregion
		#region Get Version Information

		///<summary>Gets all available Sub-Application Versions based on the folders/directories stored on the server.</summary>
		public static List<EServiceVersion> GetAvailableSubAppVersions() {
			List<EServiceVersion> retVal=new List<EServiceVersion>();
			// Only the listed services have sub-application folders. Any other code falls through
			// the switch and adds nothing.
			foreach(eServiceCode service in Enum.GetValues(typeof(eServiceCode))) {
				switch(service) {
					case eServiceCode.MobileWeb:
					case eServiceCode.PatientPortal:
					case eServiceCode.PatientPortal-1:
						retVal.AddRange(GetAvailableSubAppVersionsForEService(service));
						break;
				}
			}
			return retVal;
		}

		///<summary>Throws exception. Helper method to GetAvailableSubAppVersions().</summary>
		private static List<EServiceVersion> GetAvailableSubAppVersionsForEService(eServiceCode eService) {
			List<EServiceVersion> retVal=new List<EServiceVersion>();
			//Check for Subapplication directory. -------------------------------------------------
			DirectoryInfo dirInfo=new DirectoryInfo(ODFileUtils.CombinePaths(ROOT_DIRECTORY,eService.ToString()));
			// The service folder name must equal the enum name exactly, since the path is built
			// from ToString().
			if(!dirInfo.Exists) {
				throw new ODException("Folder not found: "+eService.ToString(),207);
			}
			//Find all Web Application Version Directories. ---------------------------------------
			foreach(DirectoryInfo dir in dirInfo.GetDirectories("*",SearchOption.TopDirectoryOnly)) {
				Version ver;
				//Directory Names should all be in the form "18_3_4" which maps to Version "18.3.4" for example.
				if(!Version.TryParse(dir.Name.Replace('_','.'),out ver)) {
					continue;//They may be other folders in the root (aside from Js/App_Themes etc).
				}
				//Add the Major.Minor.Build version to the list.
				retVal.Add(new EServiceVersion() {
					EService=eService,
					Version=StringifyWebAppVersion(ver),
				});
			}
			//Check to make sure at least one version was found.
			if(retVal.Count<=0) {
				throw new ODException("No Mobile Web versions found in folder. Go check "+eService.ToString()+" folder.",207);
			}
			return retVal;
		}

		///<summary>Builds the web app version string from the Major, Minor and Build parts of the given version.</summary>
		private static string StringifyWebAppVersion(Version version) {
			// Revision is dropped, so two folders that differ only in Revision yield the same
			// version string.
			return version.Major.ToString()+StringLookup9.A846a1ebdd32b48dab7d2a27e6032c678(1159133200,1391706801,2069441892)
				+version.Minor.ToString()+StringLookup9.A846a1ebdd32b48dab7d2a27e6032c678(937127938,1391706803,2069441892)
				+version.Build.ToString();
		}

		///<summary>Returns the ProgramVersion of the last entry in dbVersions that is not newer than programVersionIn.
		///Throws an exception if programVersionIn is not valid, if no such entry exists, or if the found version differs in Major or Minor.</summary>
		private static Version VersionConvert(string programVersionIn,List<EServiceVersion> dbVersions) {
			Version programVersion;
			if(string.IsNullOrEmpty(programVersionIn) || !Version.TryParse(programVersionIn,out programVersion)) {
				throw new Exception(StringLookup9.A846a1ebdd32b48dab7d2a27e6032c678(1452473681,1391707371,2069441798)+programVersionIn);
			}
			bool isFound=false;
			Version retVal=new Version(0,0);
			foreach(EServiceVersion eServiceVersion in dbVersions) {
				// Relies on dbVersions being sorted by ProgramVersion ascending, as GetAll returns
				// them, so the last match is the highest version not newer than programVersion.
				// Example: entries 18.3.1 and 18.3.4 with program 18.3.9 give 18.3.4.
				if(eServiceVersion.ProgramVersion<=programVersion) {
					retVal=eServiceVersion.ProgramVersion;
					isFound=true;
				}
			}
			if(!isFound) {
				throw new Exception(StringLookup9.A846a1ebdd32b48dab7d2a27e6032c678(272697697,1391706887,2069442042));
			}
			// A match from an older Major or Minor is rejected, so a program version never maps to
			// a folder from another release line.
			if(programVersion.Major!=retVal.Major) {
				throw new Exception(StringLookup9.A846a1ebdd32b48dab7d2a27e6032c678(784690875,1391706699,2069441954));
			}
			if(programVersion.Minor!=retVal.Minor) {
				throw new Exception(StringLookup9.A846a1ebdd32b48dab7d2a27e6032c678(622223461,1391706767,2069441954));
			}
			return retVal;
		}

		///<summary>Gets the web app version string from the Program Version string for various services.
		///If there is no folder for the program version, an exception will be thrown.
		///If suppressErrors==true and no folder exists, the oldest version is returned.
		///When service code is HQProxy, the bridge will be calling this method to grab the web app in a folder that corresponds 
		///to the program version of the client computer requesting the HQProxy web app.</summary>
		public static string GetWebAppVersionFromProgramVersion(eServiceCode eServiceCode,string programVersion,bool suppressErrors=false,List<EServiceVersion> dbVersions=null) {
			try {
				if(dbVersions==null) {
					dbVersions=GetAll(true);
				}
				//For purposes of finding the web app version, Mobile Web, HQProxy, and Mobile Sync all share the same web app folder.
				switch(eServiceCode) {
					case eServiceCode.MobileWeb:
					case eServiceCode.HQProxy:
					case eServiceCode.MobileSync:
						// HQProxy and MobileSync are stored under MobileWeb, so they must be
						// remapped before filtering or no record would match.
						eServiceCode=eServiceCode.MobileWeb;
						break;
					case eServiceCode.ConsoleApps:
					case eServiceCode.WebForms:
						//ConsoleApps and WebForms Areas use the same WebApps folder, and are defined as PatientPortal in EServiceVersions.
						eServiceCode=eServiceCode.PatientPortal;
						break;
				}
				// dbVersions is filtered to the remapped service, so the shared MobileWeb or
				// PatientPortal records are used for the aliased services.
				string version=StringifyWebAppVersion(VersionConvert(programVersion,dbVersions.FindAll(x => x.EService==eServiceCode)));
				return version;
			}
			catch {
				// Any failure, including a missing database record or an unparsable version, falls
				// back to the shared "Listener" folder when errors are suppressed.
				if(suppressErrors){
					return "Listener";//Oldest version (18.4.0) does not have separate folders, thus the listener wwwroot will be used.
				}
				throw;
			}
		}

		///<summary>Returns false if the given ProgramVersion does not map to the given WebAppVersion. 
		///This is usually called to ensure that those who manually set the WebAppInstalled preference are 
		///aware of the version in their folder. If they set it incorrectly, they will get an error 
		///instead of having the bridge break their installation.</summary>
		public static bool VerifyVersion(eServiceCode eServiceCode,string programVersionFromPref,string webAppVersionFromUrl,out string error) { 
			try {
				error="";
				//Parse the strings to make sure there is no syntax issues.
				Version webAppVersion;
				if(!Version.TryParse(webAppVersionFromUrl.Replace('_','.'),out webAppVersion)) {
					throw new Exception("URL for ProgramVersion not valid.\n"+webAppVersionFromUrl);
				}
				//For purposes of finding the web app version, Mobile Web, HQProxy, and Mobile Sync all share the same web app folder.
				switch(eServiceCode) {
					case eServiceCode.MobileWeb:
					case eServiceCode.HQProxy:
					case eServiceCode.MobileSync:
						eServiceCode=eServiceCode.MobileWeb;
						break;
				}
				// Version equality compares every part, so the parsed folder name must match the
				// stored ProgramVersion exactly, including any Revision part.
				if(VersionConvert(programVersionFromPref,GetAll(true).FindAll(x => x.EService==eServiceCode))!=webAppVersion) {
					throw new Exception("Version for ProgramVersion is incorrectly set.");
				}
				return true;
			}
			catch(Exception e) {
				// Every failure, including a null URL string, is reported through error with a
				// false return instead of being thrown.
				error=e.Message;
				return false;
			}
		}

		///<summary>Returns the latest version available in DB. If isBeta is true, it send back the absolute latest version (i.e. 17.4.5 beta). 
		///If isBeta is false it will send the latest stable version (in case latest is 17.4.5 beta and latest stable is 17.4.4, it will give 17.4.4).</summary>
		public static Version GetLatestVersion(eServiceCode eServiceCode,bool isBeta) {
			// Unlike the other database methods, this one has no remoting check, so it must run
			// where the database is reachable. An empty list makes Max() return null and the
			// stable path then throws.
			List<Version> verList=EServiceVersionCrud.SelectMany("SELECT * FROM eserviceversion WHERE EService="+POut.Long((int)eServiceCode)).Select(x => x.ProgramVersion).ToList();
			Version versionBeta=verList.Max();//latest version could be stable, or 17.4.5 beta
			if(isBeta) {//to account for condition when we accidentally kept beta up
				return versionBeta;//return the absolute lastest version (either Stable or Beta)
			}
			// Stable means any version whose Major.Minor differs from the newest one, so the
			// newest Major.Minor line is treated as beta as a whole. Example: versions 17.4.4 and
			// 17.4.5 give the highest 17.3 or older entry, not 17.4.4. Max() returns null when
			// nothing qualifies.
			return verList.Where(x => x.Major!=versionBeta.Major || x.Minor!=versionBeta.Minor).Max();//return the latest stable version
		}
		#endregion
	}
}
