/*
 * Starts the built API service as its own process under mono-service and checks it over HTTP
 * against the office MySQL database. Each test first stores the preferences the service reads at
 * start. It then launches the service with a lock path that mono-service fills with the pid, and
 * kills that process in finally. The first test inserts a provider and polls until the listener
 * answers, then checks one row, the list, a malformed id and a wrong key. The second stores a
 * program version unlike the assembly's and reads the service's daily log to see it stop before
 * listening.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using DataConnectionBase;
using MySql.Data.MySqlClient;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests {
	///<summary>Runs the built API service (ZalviTor) under mono-service against the office database (db/office.sql) and its QuareViaConfig.xml.</summary>
	public class ApiServiceTests {
		/// <summary>
		/// Three folders up from the test's base directory, so the service must be built in Debug
		/// before these tests run.
		/// </summary>
		private static readonly string _pathExe=Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"../../../ZalviTor/bin/Debug/ZalviTor.exe"));
		/// <summary>
		/// Stored as ApiServiceMiddleTierKey before the first test starts the service, then sent
		/// with each request.
		/// </summary>
		private const string KEY="ApiServiceTestsKey";

		/// <summary>
		/// One non-query on the local office database as root with an empty password; the first
		/// test uses what it returns for the INSERT as the new provider's ProvNum.
		/// </summary>
		private static long Db(string command,params MySqlParameter[] parameters) {
			using(DataConnection dcon=new DataConnection("127.0.0.1","office","root","",DatabaseType.MySql)) {
				return dcon.NonQ(command,true,parameters);
			}
		}

		///<summary>Starts the service under mono-service and returns its process, found by the pid in the lock file.</summary>
		private static Process StartService(string pathLock) {
			// mono-service's own process exits once the service is started, so WaitForExit returns
			// then; the service's pid is found through the lock file instead.
			Process.Start(new ProcessStartInfo("mono-service",$"-l:{pathLock} {_pathExe}") { UseShellExecute=false,WorkingDirectory=Path.GetDirectoryName(_pathExe) }).WaitForExit();
			int pid=0;
			// Up to 100 tries 100 ms apart, about 10 seconds, until the lock file exists and holds
			// a number.
			for(int i=0;i<100 && !(File.Exists(pathLock) && int.TryParse(File.ReadAllText(pathLock).Trim(),out pid));i++) {
				Thread.Sleep(100);
			}
			return Process.GetProcessById(pid);
		}

		///<summary>The status code and body of a GET; status 0 when nothing listens.</summary>
		private static (int,string) Get(string path,string key) {
			// The service is expected to listen on local port 30223.
			HttpWebRequest request=(HttpWebRequest)WebRequest.Create("http://127.0.0.1:30223"+path);
			// The key goes bare in the Authorization header, with no scheme before it.
			request.Headers["Authorization"]=key;
			request.Timeout=10000;
			try {
				using(HttpWebResponse response=(HttpWebResponse)request.GetResponse())
				using(StreamReader reader=new StreamReader(response.GetResponseStream())) {
					return ((int)response.StatusCode,reader.ReadToEnd());
				}
			}
			catch(WebException ex) when(ex.Response!=null) {
				// A WebException that carries a response is an error status from the service, such
				// as 400 or 401, read like a success.
				using(StreamReader reader=new StreamReader(ex.Response.GetResponseStream())) {
					return ((int)((HttpWebResponse)ex.Response).StatusCode,reader.ReadToEnd());
				}
			}
			catch(WebException) {
				// No response at all, as when the connection is refused or times out, gives status
				// 0, which the tests read as nothing listening.
				return (0,"");
			}
		}

		[Fact]
		public void Service_AnswersWithRows_RefusesBadPathAndWrongKey() {
			// The built assembly's version, so the service passes its version check at start.
			PrefsTests.SetPref("ProgramVersion",AssemblyName.GetAssemblyName(_pathExe).Version.ToString());
			PrefsTests.SetPref("ApiServiceMiddleTierKey",KEY);
			// Eight hex digits of a GUID make the name unique, so the list check finds this run's
			// row.
			string fName="Api"+Guid.NewGuid().ToString("N").Substring(0,8);
			long provNum=Db("INSERT INTO provider (LName,FName) VALUES ('Test',@FName)",new MySqlParameter("@FName",fName));
			// GetTempFileName creates the file; deleting it leaves a free path whose appearance
			// means the pid was written.
			string pathLock=Path.GetTempFileName();
			File.Delete(pathLock);
			Process process=StartService(pathLock);
			try {
				(int,string) result=(0,"");
				// Up to 60 tries 500 ms apart, about 30 seconds, while the status stays 0.
				for(int i=0;i<60 && result.Item1==0;i++) {//Until it listens.
					Thread.Sleep(500);
					result=Get("/providers/"+provNum,KEY);
				}
				Assert.Equal(200,result.Item1);
				JObject provider=JObject.Parse(result.Item2);
				Assert.Equal(provNum,(long)provider["ProvNum"]);
				Assert.Equal(fName,(string)provider["FName"]);
				Assert.Contains(fName,JArray.Parse(Get("/providers",KEY).Item2).ToString());
				// A non-numeric id is answered 400, and a wrong key 401 even for an existing row.
				Assert.Equal(400,Get("/providers/abc",KEY).Item1);
				Assert.Equal(401,Get("/providers/"+provNum,"WrongKey").Item1);
			}
			finally {
				process.Kill();
				process.WaitForExit(10000);
				File.Delete(pathLock);
				// The inserted provider is removed whether or not the asserts passed.
				Db("DELETE FROM provider WHERE ProvNum=@ProvNum",new MySqlParameter("@ProvNum",provNum));
			}
		}

		///<summary>mono-service runs OnStop when the service calls Stop() in OnStart but keeps its host process until killed, so the stop is read from the service's log.</summary>
		[Fact]
		public void Service_OtherProgramVersion_StopsAtStart() {
			// The GUID suffix makes this run's log line unique within the day's log.
			string version="0.0.0.1-"+Guid.NewGuid().ToString("N").Substring(0,8);
			PrefsTests.SetPref("ProgramVersion",version);
			// One log per day, named by today's date, under Logger/APIService beside the
			// executable.
			string pathLog=Path.Combine(Path.GetDirectoryName(_pathExe),"Logger","APIService",DateTime.Now.ToString("yyyy-MM-dd")+".log");
			string pathLock=Path.GetTempFileName();
			File.Delete(pathLock);
			Process process=StartService(pathLock);
			try {
				string log="";
				for(int i=0;i<60 && !log.Contains("Stopping MeldaRel API Service.");i++) {
					Thread.Sleep(500);
					if(!File.Exists(pathLog)) {
						continue;//The service makes the log's folder when it first logs.
					}
					// FileShare.ReadWrite lets the log be read while the service still has it open
					// for writing.
					using(StreamReader reader=new StreamReader(new FileStream(pathLog,FileMode.Open,FileAccess.Read,FileShare.ReadWrite))) {
						string text=reader.ReadToEnd();
						// Only text from this run's version line on is kept, so a stop line from
						// an earlier run in the same file doesn't count.
						int index=text.IndexOf("Program Version: "+version);
						log=(index<0 ? "" : text.Substring(index));
					}
				}
				// The period after the version makes the whole version match, not just its start.
				Assert.Contains("Program Version: "+version+".",log);
				Assert.Contains("Stopping MeldaRel API Service.",log);
				Assert.DoesNotContain("Starting API listener.",log);
				// Status 0: nothing answers on the port after the stop.
				Assert.Equal(0,Get("/providers",KEY).Item1);
			}
			finally {
				process.Kill();
				process.WaitForExit(10000);
				File.Delete(pathLock);
			}
		}
	}
}
