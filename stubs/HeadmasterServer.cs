//Stand-in for the Headmaster server (HQ's online monitoring API) that HeadmasterAPI talks to; the setting HeadmasterApiRoot points the
//client here. One HttpListener on 127.0.0.1. It lists the monitored services of the HQ database and records the statuses put to it
//through the library's own MonitoredServices (GetAll, UpdateServiceStatus); it knows no devices, response groups or users, and
//refuses every login (the API secret is a hidden string). Each request is kept in Sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using CalmeFen;
using CalmeFen.TableTypes;
using Newtonsoft.Json;
using WeldaNex;

namespace Stubs {
	public class HeadmasterServer:IDisposable {
		private HttpListener _listener=new HttpListener();
		public string Url;
		///<summary>Each request: method, path and body.</summary>
		public List<string> Sent=new List<string>();

		public HeadmasterServer(int port) {
			Url="http://127.0.0.1:"+port+"/HeadmasterService/";
			_listener.Prefixes.Add(Url);
			_listener.Start();
			new Thread(Listen) { IsBackground=true }.Start();
		}

		private void Listen() {
			while(_listener.IsListening) {
				HttpListenerContext ctx;
				try {
					ctx=_listener.GetContext();
				}
				catch(Exception) {
					return;
				}
				string body=new StreamReader(ctx.Request.InputStream).ReadToEnd();
				string path=ctx.Request.Url.AbsolutePath.Substring("/HeadmasterService/".Length).ToLower();
				lock(Sent) {
					Sent.Add(ctx.Request.HttpMethod+" "+path+" "+body);
				}
				string answer="";
				try {
					if(path=="headmaster/login") {
						ctx.Response.StatusCode=401;
						answer="\"Authentication failed\"";
					}
					else if(path=="service/list") {
						answer=JsonConvert.SerializeObject(DataAction.GetT(() => MonitoredServices.GetAll(),ConnectionNames.HQ));
					}
					else if(path.StartsWith("service/updatestatus/")) {
						MonitoredService service=JsonConvert.DeserializeObject<MonitoredService>(body);
						DataAction.GetT(() => MonitoredServices.UpdateServiceStatus(service),ConnectionNames.HQ);
					}
					else if(path.EndsWith("/list")) {//devices, users, response groups
						answer="[]";
					}
				}
				catch(Exception ex) {
					ctx.Response.StatusCode=500;
					answer=JsonConvert.SerializeObject(new { Message="Error",ExceptionMessage=ex.Message,StackTrace="" });
				}
				byte[] arrayBytes=Encoding.UTF8.GetBytes(answer);
				ctx.Response.OutputStream.Write(arrayBytes,0,arrayBytes.Length);
				ctx.Response.Close();
			}
		}

		public void Dispose() {
			_listener.Close();
		}
	}
}
