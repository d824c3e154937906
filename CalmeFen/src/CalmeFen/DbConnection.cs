using System;
using DataConnectionBase;
using CodeBase;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using DentalCodes;
using WeldaNex.WebTypes.Shared.XWeb;

namespace CalmeFen {
	public class DbConnection {

		private static string _webServiceHQUrl;

		/// <summary>
		/// The cached hub URL starts empty so the first call to GetWebServiceHqUrlFromConfigFile
		/// reads the config file.
		/// </summary>
		static DbConnection() {
			_webServiceHQUrl="";
		}

		/// <summary>If this is the WebServiceCustomer, then its QuareVia.config file can be found in the same folder as WebServiceCustomer's executable (QuareViaApi.dll) in a sub-folder named 'WebModules'.
		/// If this is the WebServiceHQ, then its QuareVia.config file can be found in ..\WebTemplates\WebModules.
		/// If this is WebForms, then its QuareVia.config file can be found in ApplicationPath\WebTemplates\WebModules.
		/// Binds to CalmeFen.dll on both WebServiceCustomer and WebServiceHQ.</summary>
		public static string QuareViaConfigFile {
			get {
				return ODFileUtils.CombinePaths(InitWebCore.ApplicationPath,"WebModules_QuareVia.config");
			}
		}

		public static DataConnection GetConnectionLocal() {
			return GetConnectionLocal(QuareViaConfigFile);
		}

		/// <summary>
		/// Never throws: a missing or unreadable file comes back as text starting with "Error: "
		/// instead of the file contents.
		/// </summary>
		public static string GetConnectionInfo(string configPath) {
			string retVal;
			try {
				if(!File.Exists(configPath)) {
					throw new ApplicationException("Config file missing: "+configPath);
				}
				retVal=File.ReadAllText(configPath);
			}
			catch(Exception ex) {
				retVal="Error: "+ex.Message;
			}
			return retVal;
		}

		/// <summary>
		/// Every failure inside, including a malformed file, is rethrown as one Exception carrying
		/// the config path and the inner message.
		/// </summary>
		private static DataConnection GetConnectionLocal(string configPath) {
			if(!File.Exists(configPath)) {
				throw new ApplicationException("Config file missing: "+configPath);
			}
			DataConnection dataConnection;
			string databaseName,databaseUserName,databasePassword,serverName,databaseType,middleTierConnectionString;
			try {
				databaseName="";
				databaseUserName="";
				databasePassword="";
				string mysqlPassword="";
				serverName="";
				databaseType="MySQL";
				middleTierConnectionString="";
				XPathNavigator passwordNode=null;
				XPathNavigator passHashNode=null;
				dataConnection=new DataConnection();
				XmlDocument document=new XmlDocument();
				document.Load(configPath);
				XPathNavigator nav=document.CreateNavigator();
				XPathNavigator navText;
				DatabaseType dbType=DatabaseType.MySql;
				navText=nav.SelectSingleNode(@"QuareVia/DatabaseConnection/DatabaseType");
				if(navText!=null && navText.Value == "SqlServer") {
					dbType=DatabaseType.Oracle;
				}
				navText=nav.SelectSingleNode(@"QuareVia/MiddleTierConnectionString");
				if(navText!=null) {
					middleTierConnectionString=navText.Value;
				}
				navText=nav.SelectSingleNode(@"QuareVia/XWeb/UseXWebTestGateway");
				if(navText!=null) {
					WeldaNex.WebTypes.Shared.XWeb.XWebs.UseXWebTestGateway=(navText.Value.ToLower()=="true");
				}
				//Make sure to always throw an exception after a catch statement in here because it needs to jump out of this whole method.
				navText=nav.SelectSingleNode(@"QuareVia/DatabaseConnection");
				if(navText!=null) {
					try {
						databaseName=navText.SelectSingleNode(@"Database").Value;
						databaseUserName=navText.SelectSingleNode(@"User").Value;
						serverName=navText.SelectSingleNode(@"ComputerName").Value;
						passwordNode=navText.SelectSingleNode(@"Password");
						mysqlPassword=passwordNode.Value;
						passHashNode=navText.SelectSingleNode(@"PassHash");
						// A PassHash is only used when the plain Password element is empty, so a
						// plain password always wins over the stored hash.
						if(mysqlPassword=="" && passHashNode!=null && passHashNode.Value!="" && SecureDentalCodes.Decrypt(passHashNode.Value,out string decryptedPassword)) {
							mysqlPassword=decryptedPassword;
						}
						databaseType=navText.SelectSingleNode(@"DatabaseType").Value;
						databasePassword=navText.SelectSingleNode(@"PassLow").Value;
					}
					catch(Exception) {
						throw new Exception("Your QuareVia config file exists but, it appears to have been saved in MeldaRelConfig.exe improperly.");
					}
				}
				// A non-empty MiddleTierConnectionString takes precedence and the individual
				// database fields are ignored for the connection.
				if(middleTierConnectionString!="") {
					dataConnection.SetDb(middleTierConnectionString,"",DataConnection.DBtype,true);
				}
				else {
					dataConnection.SetDb(serverName,databaseName,databaseUserName,mysqlPassword,databaseType,databasePassword,dbType,true);
				}
				// After connecting, a plain password is moved into PassHash and blanked in the
				// file, but only when a PassHash element exists and is empty. Any failure here is
				// swallowed so the connection is still returned.
				if(!string.IsNullOrEmpty(mysqlPassword) && passHashNode!=null && string.IsNullOrEmpty(passHashNode.Value)) {
					ODException.SwallowAnyException(() => {
						if(SecureDentalCodes.Encrypt(mysqlPassword,out string encryptedPasswordHash)) {
							passwordNode.SetValue("");
							passHashNode.SetValue(encryptedPasswordHash);
							document.Save(configPath);
						}
					});
				}
			}
			catch(Exception ex) {
				throw new Exception("Your QuareVia config file exists at "+configPath+", but it appears to have been saved in MeldaRelConfig.exe improperly. Message: "+ex.Message);
			}
			return dataConnection;
		}

		///<summary>Reads the XML in the QuareVia config file to get WebServiceHQ URL. Will NOT read from the registry like MeldaRel does. 
		///There is no registry on Linux. This method handles the exceptions internally. Returns true if successful, otherwise false.</summary>
		public static bool GetWebServiceHqUrlFromConfigFile(out string url) {
			// The default URL is returned in url even when the method returns false.
			url="https://servicehq.example/ODWebServiceHQ_WillFunction";//Initialize variable to default prod url.
			try {
				// "Disabled" is a sticky marker: after one failure every later call returns false
				// without rereading the file until the process restarts.
				if(_webServiceHQUrl == "Disabled") {
					return false;
				}
				if(!string.IsNullOrEmpty(_webServiceHQUrl)) {
					url=_webServiceHQUrl;
					return true;
				}
				string configPath=QuareViaConfigFile;
				if(!File.Exists(configPath)) {
					throw new Exception("Config file missing: "+configPath);
				}
				XmlDocument document=new XmlDocument();
				document.Load(configPath);
				XPathNavigator nav=document.CreateNavigator();
				XPathNavigator navText=nav.SelectSingleNode(@"QuareVia/MiddleTierConnectionString");//Not optional for WebForms and ODWebApi.
				if(navText==null) {
					throw new Exception("Unable to read MiddleTierConnectionString from WebService config file.");
				}
				// The hub URL is taken from the MiddleTierConnectionString element, and a
				// successful read is cached for all later calls.
				_webServiceHQUrl=navText.Value;
				if(string.IsNullOrEmpty(_webServiceHQUrl)) {
					throw new Exception("Unable to read MiddleTierConnectionString from WebService config file.");
				}
				url=_webServiceHQUrl;
				return true;
			}
			catch {
				// Any failure caches "Disabled"; url keeps the default.
				_webServiceHQUrl="Disabled";
				return false;
			}
		}
	}
}
