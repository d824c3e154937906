//Stand-in for the outside SMS and link servers the texting code calls: Nexmo (send a text, number search/buy/update/cancel),
//Zipwhip (provision delete) and Bitly (shorten). One HttpListener on 127.0.0.1; the settings NexmoApiUrl, ZipwhipApiUrl and
//BitlyApiUrl point the clients here. It keeps every request in Sent and answers with ids, statuses and prices made from it;
//Receipt and Reply make the JSON the gateway posts back for a sent text (a delivery receipt) and for a patient's reply.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs {
	public class SmsGateway:IDisposable {
		public const string Price="0.0333";
		private HttpListener _listener=new HttpListener();
		public string Url;
		///<summary>Each request: method, path and the body (JSON, form or query string), in order of arrival.</summary>
		public List<Tuple<string,string,string>> Sent=new List<Tuple<string,string,string>>();
		///<summary>Each Nexmo text accepted: its message-id and the request.</summary>
		public List<Tuple<string,JObject>> Texts=new List<Tuple<string,JObject>>();

		public SmsGateway(int port) {
			Url="http://127.0.0.1:"+port;
			_listener.Prefixes.Add(Url+"/");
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
				string body=new StreamReader(ctx.Request.InputStream,Encoding.UTF8).ReadToEnd();
				string path=ctx.Request.Url.AbsolutePath;
				lock(Sent) {
					Sent.Add(Tuple.Create(ctx.Request.HttpMethod,path,body=="" ? ctx.Request.Url.Query.TrimStart('?') : body));
				}
				string answer=Answer(path,body,ctx.Request.QueryString["pattern"]);
				byte[] bytes=Encoding.UTF8.GetBytes(answer);
				ctx.Response.ContentType="application/json";
				ctx.Response.OutputStream.Write(bytes,0,bytes.Length);
				ctx.Response.Close();
			}
		}

		private string Answer(string path,string body,string pattern) {
			switch(path) {
				case "/sms/json"://Nexmo: one part per 160 characters; a "to" of other than 10 to 15 digits gets status 3, Invalid Params.
					JObject sms=JObject.Parse(body);
					string to=(string)sms["to"]??"";
					if(!to.All(char.IsDigit) || to.Length<10 || to.Length>15) {
						return JsonConvert.SerializeObject(new Dictionary<string,object> { { "message-count","1" },{ "messages",new[] {
							new Dictionary<string,string> { { "status","3" },{ "error-text","Invalid Params: to" } } } } });
					}
					int parts=Math.Max(1,(((string)sms["text"]??"").Length+159)/160);
					string id=(((string)sms["client_ref"]??"").Replace("-","")+Texts.Count.ToString("X16")).Substring(0,16).ToUpper();//from the client reference
					lock(Texts) {
						Texts.Add(Tuple.Create(id,sms));
					}
					return JsonConvert.SerializeObject(new Dictionary<string,object> { { "message-count",parts.ToString() },{ "messages",
						Enumerable.Range(0,parts).Select(x => new Dictionary<string,string> { { "to",to },{ "message-id",id },{ "status","0" },
							{ "client-ref",(string)sms["client_ref"] },{ "remaining-balance","10.00" },{ "message-price",Price },{ "network","310004" } }) } });
				case "/number/search"://Nexmo: two numbers for sale that start with the pattern.
					string start=((pattern??"1555")+"0000000000").Substring(0,10);
					return JsonConvert.SerializeObject(new { count=2,numbers=new[] { new { country="US",msisdn=start+"1",type="mobile-lvn" },
						new { country="US",msisdn=start+"2",type="mobile-lvn" } } });
				case "/v4/shorten"://Bitly
					JObject link=JObject.Parse(body);
					return JsonConvert.SerializeObject(new { link=Url+"/"+((string)link["long_url"]).GetHashCode().ToString("x8"),long_url=(string)link["long_url"] });
				default://Nexmo number buy/update/cancel, Zipwhip provision delete
					return "{\"error-code\":\"200\",\"error-code-label\":\"success\"}";
			}
		}

		///<summary>The delivery receipt Nexmo posts for the text with this message-id.</summary>
		public string Receipt(string messageId,string status) {
			JObject sms=Texts.First(x => x.Item1==messageId).Item2;
			return JsonConvert.SerializeObject(new Dictionary<string,string> { { "msisdn",(string)sms["to"] },{ "to",(string)sms["from"] },{ "network-code","310004" },
				{ "messageId",messageId },{ "price",Price },{ "status",status },{ "scts",DateTime.UtcNow.ToString("yyMMddHHmm") },{ "err-code",status=="delivered" ? "0" : "1" },
				{ "client-ref",(string)sms["client_ref"] },{ "message-timestamp",DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") } });
		}

		///<summary>The inbound text Nexmo posts when the patient who got the text with this message-id answers it.</summary>
		public string Reply(string messageId,string text) {
			JObject sms=Texts.First(x => x.Item1==messageId).Item2;
			return JsonConvert.SerializeObject(new Dictionary<string,string> { { "type","text" },{ "to",(string)sms["from"] },{ "msisdn",(string)sms["to"] },
				{ "messageId","0C"+messageId.Substring(2) },{ "message-timestamp",DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") },{ "text",text } });
		}

		public void Dispose() {
			_listener.Close();
		}
	}
}
