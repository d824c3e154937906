using CodeBase;
using static CodeBase.Logger;
using DataConnectionBase;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Xml;
using DentalCodes;
using WeldaNex;
using System.Reflection;

namespace ZalviTor {
	public partial class APIService : ServiceBase {
		private static HttpListener _httpListenerApi;
		///<summary>Thread that fires off API events.</summary>
		private static ODThread _odThread=null;
		///<summary>True once the database connection has been set successfully.</summary>
		private bool _isDbInitialized;
		///<summary>Logger used by this service.</summary>
		private readonly IWriteLine _log;

		public APIService(IWriteLine log) {
			InitializeComponent();
			_log=log;
		}

		protected override void OnStart(string[] args) {
			_log.WriteLine("Starting MeldaRel API Service.",LogLevel.Info);
			SetDbFromConfigFile();
			//Check to make sure the program version in the database is the same as the APIService version. Stop the service if not.
			if(!_isDbInitialized){
				Stop();
				return;
			}
			string webserverVersion=PrefC.GetString(PrefName.ProgramVersion);
			string serviceVersion=Assembly.GetExecutingAssembly().GetName().Version.ToString();
			_log.WriteLine("API Service Version: "+serviceVersion+". Program Version: "+webserverVersion+".",LogLevel.Error);
			if(string.Compare(webserverVersion,serviceVersion)!=0){//not the same as each other. Either 1 or -1, but not 0.
				Stop();
				return;
			}
			BeginApiEventsThread();
			_httpListenerApi=new HttpListener();
			_httpListenerApi.Prefixes.Add("http://*:30223/");
			_log.WriteLine("Starting API listener.",LogLevel.Verbose);
			try {
				_httpListenerApi.Start();
				_httpListenerApi.BeginGetContext(new AsyncCallback(HttpListenerApiCallback),_httpListenerApi);
			}
			catch(Exception e) {
				_log.WriteLine("Error opening or listening to port 30223. "+e.Message,LogLevel.Error);
				Stop();
				return;
			}
		}

		private void HttpListenerApiCallback(IAsyncResult iAsyncResult) {
			HttpListenerContext context=_httpListenerApi.EndGetContext(iAsyncResult);
			HttpListenerRequest request=context.Request;
			string middleTierKey=PrefC.GetString(PrefName.ApiServiceMiddleTierKey);
			ODApi.ApiRequest apiRequest=null;
			try {
				apiRequest=ODApi.ApiMain.ConvertHttpListenerRequest(request);
			}
			catch(Exception ex) {
				_log.WriteLine("Malformed API request. "+ex.Message,LogLevel.Error);
			}
			try {
				Signalods.RefreshForWeb();
				ODApi.ApiReturnResult returnData;
				try {
					returnData=ODApi.ApiMain.PassRequestToODApi(apiRequest,middleTierKey);
				}
				catch(Exception ex) {
					returnData=new ODApi.ApiReturnResult(ODApi.ReturnStatusCode.ServerError,"API Service. Unable to process request.","","");
					_log.WriteLine("Unable to process request. "+ex.Message,LogLevel.Error);
				}
				HttpListenerResponse response=context.Response;
				response.StatusCode=(int)returnData.GetHttpStatusCode();
				string responseString=returnData.ResourceSerialized;
				byte[] buffer=Encoding.UTF8.GetBytes(responseString);
				response.ContentLength64=buffer.Length;
				response.ContentType="application/json";
				Stream output=response.OutputStream;
				output.Write(buffer,0,buffer.Length);
				output.Close();
			}
			catch(Exception e) {
				_log.WriteLine("Error handling API request. "+e.Message,LogLevel.Error);
			}
			_httpListenerApi.BeginGetContext(new AsyncCallback(HttpListenerApiCallback),_httpListenerApi);//Prepare for next
		}

		protected override void OnStop() {
			_log.WriteLine("Stopping MeldaRel API Service.",LogLevel.Verbose);
			if(_odThread!=null) {
				_odThread.QuitAsync();
			}
		}

		///<summary>Initializes the program and sets the database connection from the QuareViaConfig.xml file.</summary>
		private void SetDbFromConfigFile() {
			_log.WriteLine("Initializing database.",LogLevel.Info);
			Security.CurUser=new Userod() {
				UserNum=0,
				EServiceType=EServiceTypes.APIService
			};
			try {
				ODInitialize.Initialize();
				ODInitialize.FixPackageAssembly("Newtonsoft.Json",Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"bin","Newtonsoft.Json.dll"));
				InitDatabaseConnection();
			}
			catch(Exception e) {
				_log.WriteLine("Failure to initialize database. "+e.Message,LogLevel.Error);
				return;
			}
			_isDbInitialized=true;
		}

		///<summary>Retrieves the connection string from the QuareViaConfig.xml file and uses it to set the database connection.</summary>
		private void InitDatabaseConnection() {
			string name="";
			string host="";
			string user="";
			string pass="";
			string configFilePath=ODFileUtils.CombinePaths(AppDomain.CurrentDomain.BaseDirectory,"QuareViaConfig.xml");
			XmlDocument doc=new XmlDocument();
			try {
				doc.Load(configFilePath);
				System.Xml.XPath.XPathNavigator nav=doc.CreateNavigator();
				System.Xml.XPath.XPathNavigator node=nav.SelectSingleNode("//DatabaseType");
				DataConnection.DBtype=DatabaseType.MySql; //always set connection type to MySQL
				node=nav.SelectSingleNode("//DatabaseConnection");
				if(node!=null) {
					host=node.SelectSingleNode("ComputerName").Value;
					name=node.SelectSingleNode("Database").Value;
					user=node.SelectSingleNode("User").Value;
					pass=node.SelectSingleNode("Password").Value;
					System.Xml.XPath.XPathNavigator pwdhash=node.SelectSingleNode("MySQLPassHash"); // if no pwdhash in config, then this will return a null object
					if(pwdhash==null) {
						pwdhash=node.SelectSingleNode("Password");
					}
					if(pwdhash!=null && !pwdhash.Value.Equals("")) {
						string plainPass="";
						bool isCorrectPass=SecureDentalCodes.Decrypt(pwdhash.Value,out plainPass);
						if(isCorrectPass) {
							pass=plainPass;
						}
					}
				}
			}
			catch(Exception e) {
				throw new Exception("API Service failed to retrieve the required information from the QuareViaConfig.xml file. "+e.Message);
			}
			//Attempts to connect to the database twice, waiting 5 seconds in between, and throws the exception if the second attempt fails.
			//This will help prevent this error from ocurring if the MySQL database is still starting up when the API service turns on.
			try {
				new DataConnection(DataConnection.DBtype).SetDb(host,name,user,pass,"","",DataConnection.DBtype,"");
			}
			catch {
				Thread.Sleep(5000);
				try {
					new DataConnection(DataConnection.DBtype).SetDb(host,name,user,pass,"","",DataConnection.DBtype,"");
				}
				catch(Exception ex) {
					throw new Exception("API Service failed to connect to the database specified in the QuareViaConfig.xml file. "+ex.Message);
				}
			}
		}

		///<summary>Sets up the API events thread for firing off API events.</summary>
		private void BeginApiEventsThread() {
			_odThread=new ODThread(1000,(o) => {
				ODApi.ApiEvents.FireDbEventsWorker();
			});
			_odThread.AddExceptionHandler((e) => { e.DoNothing(); });
			_odThread.GroupName="API Events";
			_odThread.Name="API Events";
			_odThread.Start();
			_log.WriteLine("Starting Event thread.",LogLevel.Info);
		}
	}
}
