using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using CalmeFen;
using CodeBase;
using WeldaNex;
using Xunit;

namespace Tests {
	///<summary>The eConnector's ListenerThread on loopback, answered through ListenerSocket and DtoManage from the office database (WebModules_QuareVia.config
	///beside the tests). HQ's check of the registration key is off, as FormDebugListener turns it off. Needs db/start.sh first.</summary>
	[Collection("Listener")]
	public class ListenerTests {
		private const int _port=18011;

		private static string Send(string request) {
			return new DtoNegotiator("127.0.0.1",_port,5000,5000,10000).ProcessNegotiatorTransaction(request);
		}

		private static string PrefRequest(string prefName) {
			return new DtoGetTable { MethodName="Prefs.GetPrefByName",Params=new List<DtoObject> { new DtoObject(prefName,"string") } }.Serialize();
		}

		private static void SetPref(string prefName,string value) {
			DataAction.GetT(() => DataCore.NonQ("INSERT INTO preference (PrefName,ValueString) VALUES (@name,@value) ON DUPLICATE KEY UPDATE ValueString=@value",
				new OdSqlParameter("name",OdDbType.Text,prefName),new OdSqlParameter("value",OdDbType.Text,value)),ConnectionNames.office);
		}

		private static string Root(string xml) {
			XmlDocument doc=new XmlDocument();
			doc.LoadXml(xml);
			return doc.DocumentElement.Name;
		}

		[Fact]
		public void DtoNegotiator_GetsRowsFromDatabase_MalformedGetsErrorAndListenerGoesOn() {
			string prefName="ListenerTest"+Guid.NewGuid().ToString("N").Substring(0,8);
			string value=Guid.NewGuid().ToString("N");
			SetPref(PrefName.ListenerPort.ToString(),_port.ToString());
			SetPref(prefName,value);
			ListenerThread.ValidateListenerWithHQ=false;
			List<string> listStatus=new List<string>();
			ManualResetEvent done=new ManualResetEvent(false);
			ListenerThread listener=new ListenerThread((level,from,status,context) => { lock(listStatus) { listStatus.Add(status); } },(o,e) => done.Set());
			new Thread(listener.Run) { IsBackground=true }.Start();
			try {
				string response=null;
				for(int i=0;i<100 && response==null;i++) {//The listener binds its port after it reads ListenerPort.
					try {
						response=Send(PrefRequest(prefName));
					}
					catch(Exception) {
						Thread.Sleep(100);
					}
				}
				Assert.NotNull(response);
				Assert.Equal("DataTable",Root(response));
				Assert.Contains(prefName,response);
				Assert.Contains(value,response);
				string error=Send("<DtoGetTable><MethodName>");
				Assert.Equal("DtoException",Root(error));
				Assert.Contains("There was an error deserializing the dto string",error);
				Assert.Contains(value,Send(PrefRequest(prefName)));
			}
			finally {
				listener.Stop();
				Assert.True(done.WaitOne(TimeSpan.FromSeconds(30)));
			}
			lock(listStatus) {
				Assert.Contains("Background thread ended cleanly",listStatus);
			}
		}
	}
}
