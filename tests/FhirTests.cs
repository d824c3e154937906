using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml;
using BrideZo;
using DataConnectionBase;
using MySql.Data.MySqlClient;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests {
	///<summary>The FHIR web API. The code compares the HTTP method with hidden strings (FHIRReadController.GetFhirResult and
	///GetApiPermission); their decoders stand in here and return "", so no comparison matches and every request that reaches a
	///resource's controller ends in the code's own 405 OperationOutcome. The tests assert that, and that nothing was read or written.</summary>
	public class FhirTests {
		private static readonly string _pathSite=Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"../../../BrideZo"));

		private static long Db(string database,string command) {
			using(DataConnection dcon=new DataConnection("127.0.0.1",database,"root","",DatabaseType.MySql)) {
				return dcon.NonQ(command,true);
			}
		}

		private static long Count(string table) {
			using(MySqlConnection con=new MySqlConnection("Server=127.0.0.1;Database=office;Uid=root;SslMode=None")) {
				con.Open();
				return Convert.ToInt64(new MySqlCommand("SELECT COUNT(*) FROM "+table,con).ExecuteScalar());
			}
		}

		///<summary>The eConnector's side of a FHIR request: the Dto HqFHIRController builds, through FHIRReturnResult.HandleDtoGetFhir,
		///read back the way HqFHIRController reads the eConnector's answer.</summary>
		private static FHIRReturnResult Send(ResourceType resource,string id,string method,string payload) {
			CalmeFen.DtoGetFhirResponse dto=CalmeFen.Remoting.Meth.GetFhirResponse(resource,id,method,"FhirTestsKey","FhirTests",
				new WeldaNex.SerializableDictionary<string,string>(),payload,"");
			XmlDocument doc=new XmlDocument();
			doc.LoadXml(FHIRReturnResult.HandleDtoGetFhir(dto));
			return Shared.Deserialize<FHIRReturnResult>(CalmeFen.SerializeStringEscapes.ReplaceEscapes(doc.InnerText),false);
		}

		///<summary>Per resource: a GET by id and a search of a row in the office database, a create and an update; table is where
		///the resource's create writes ("" for read-only resources).</summary>
		[Theory]
		[InlineData(ResourceType.AllergyIntolerance,"")]
		[InlineData(ResourceType.Appointment,"appointment")]
		[InlineData(ResourceType.CapabilityStatement,"")]
		[InlineData(ResourceType.Condition,"")]
		[InlineData(ResourceType.Location,"")]
		[InlineData(ResourceType.Medication,"")]
		[InlineData(ResourceType.MedicationStatement,"")]
		[InlineData(ResourceType.Organization,"")]
		[InlineData(ResourceType.Patient,"patient")]
		[InlineData(ResourceType.Practitioner,"")]
		[InlineData(ResourceType.Procedure,"procedurelog")]
		[InlineData(ResourceType.ProcedureRequest,"procedurelog")]
		[InlineData(ResourceType.Schedule,"")]
		[InlineData(ResourceType.Slot,"")]
		[InlineData(ResourceType.Subscription,"fhirsubscription")]
		public void Resource_AnswersTheCodes405(ResourceType resource,string table) {
			long patNum=Db("office","INSERT INTO patient (LName,FName) VALUES ('FhirTests','Ann')");
			long countBefore=(table=="" ? 0 : Count(table));
			string payload="{\"resourceType\":\""+resource+"\",\"id\":\""+patNum+"\"}";
			foreach((string id,string method,string body) in new[] { (patNum.ToString(),"GET",""),("","GET",""),("","POST",payload),(patNum.ToString(),"PUT",payload) }) {
				FHIRReturnResult result=Send(resource,id,method,body);
				Assert.Equal(HttpStatusCode.MethodNotAllowed,result.StatusCode);
				JObject outcome=JObject.Parse(result.Resource);
				Assert.Equal("not-supported",(string)outcome["issue"][0]["code"]);
				Assert.DoesNotContain("FhirTests",result.Resource);
			}
			if(table!="") {
				Assert.Equal(countBefore,Count(table));
			}
		}

		///<summary>The site under fastcgi-mono-server4 and nginx (README): the answers HqFHIRController gives before the eConnector, and
		///one request with a key that holds the permission, run through DtoManage in the site's process (a debug build).</summary>
		[Fact]
		public void Site_AnswersKeyAcceptAndResourceErrors() {
			Db("HQ","DELETE FROM fhirapikeypermission WHERE FHIRAPIKeyNum IN (SELECT FHIRAPIKeyNum FROM fhirapikey WHERE APIKey LIKE 'FhirTests%')");
			Db("HQ","DELETE FROM fhirapikey WHERE APIKey LIKE 'FhirTests%'");
			Db("HQ","DELETE FROM eserviceaccount WHERE RegKey='FhirTestsRegKey'");
			long regKeyNum=Db("HQ","INSERT INTO eserviceaccount (RegKey,IpAddress,ListenerPort,ListenerType) VALUES ('FhirTestsRegKey','127.0.0.1','25255',4)");
			Db("HQ","UPDATE eserviceaccount SET RegistrationKeyNum=EServiceAccountNum WHERE EServiceAccountNum="+regKeyNum);
			long keyNum=Db("HQ","INSERT INTO fhirapikey (APIKey,RegistrationKeyNum,RegistrationKey,FHIRDeveloperNum,KeyStatus) VALUES ('FhirTestsFull',"+regKeyNum+",'FhirTestsRegKey',0,2)");
			Db("HQ","INSERT INTO fhirapikey (APIKey,RegistrationKeyNum,RegistrationKey,FHIRDeveloperNum,KeyStatus) VALUES ('FhirTestsNone',"+regKeyNum+",'FhirTestsRegKey',0,2)");
			Db("HQ","INSERT INTO fhirapikeypermission (FHIRAPIKeyNum,Permission) VALUES ("+keyNum+","+(int)WeldaNex.APIPermission.PatientRead+")");
			Process fastcgi=Process.Start(new ProcessStartInfo("fastcgi-mono-server4","/applications=/:"+_pathSite+" /socket=tcp:127.0.0.1:9011") {
				UseShellExecute=false,RedirectStandardOutput=true,RedirectStandardError=true });
			Process.Start(new ProcessStartInfo("nginx","-p "+_pathSite+" -c nginx.conf") { UseShellExecute=false }).WaitForExit();
			try {
				Assert.Equal((415,"not-supported"),Get("Patient/1","text/html",""));
				Assert.Equal((404,"exception"),Get("Foo/1",null,""));
				Assert.Equal((401,"login"),Get("Patient/1",null,""));
				Assert.Equal((500,"exception"),Get("Patient/1",null,"FhirTestsUnknown"));//"API Key not found."
				Assert.Equal((403,"forbidden"),Get("Patient/1","application/json+fhir","FhirTestsNone"));
				Assert.Equal((405,"not-supported"),Get("Patient/1","application/json+fhir","FhirTestsFull"));
				Assert.Equal((405,"not-supported"),Get("CapabilityStatement",null,""));//metadata without a key
			}
			finally {
				Process.Start(new ProcessStartInfo("nginx","-p "+_pathSite+" -c nginx.conf -s stop") { UseShellExecute=false }).WaitForExit();
				fastcgi.Kill();
			}
		}

		///<summary>The status and the first issue's code of a GET to the site; the site takes a few seconds to start.</summary>
		private static (int,string) Get(string path,string accept,string key) {
			for(int i=0;;i++) {
				HttpWebRequest request=(HttpWebRequest)WebRequest.Create("http://127.0.0.1:18090/"+path);
				request.Accept=accept;
				if(key!="") {
					request.Headers["Authorization"]="apikey="+key;
				}
				request.Timeout=60000;
				try {
					using(HttpWebResponse response=(HttpWebResponse)request.GetResponse()) {
						return ((int)response.StatusCode,"");
					}
				}
				catch(WebException ex) when(ex.Response!=null && ((HttpWebResponse)ex.Response).StatusCode!=HttpStatusCode.BadGateway) {
					using(StreamReader reader=new StreamReader(ex.Response.GetResponseStream())) {
						return ((int)((HttpWebResponse)ex.Response).StatusCode,(string)JObject.Parse(reader.ReadToEnd())["issue"][0]["code"]);
					}
				}
				catch(WebException) when(i<60) {
					Thread.Sleep(500);
				}
			}
		}
	}
}
