/*
 * Follows texts of one clinic phone from the queue to their end rows, mostly on the CustomerPortal
 * database. Queued texts are sent one by one through NexmoSender. A success moves the row to
 * smsmtsent with its charge; a refusal goes through HandleError to smsmtterminated. The stub then
 * makes a delivery receipt for the first text it holds, which moves that text's sent row to
 * smsmtterminated, and a reply. The reply is stored as smsmounsent, copied to smsmoterminated,
 * deleted, and handed to the office database as smsfrommobile. Each step looks up rows the step
 * before it wrote, so the order cannot change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalmeFen;
using CalmeFen.Crud;
using CalmeFen.Nexmo;
using CalmeFen.TableTypes;
using WeldaNex;

namespace SmsExample {
	///<summary>Texts of one clinic's phone through stubs/SmsGateway.cs (the Nexmo gateway on 127.0.0.1:18026, see App.config): queues two texts and one
	///to a bad number, sends them as HQ's loop does (NexmoSender, SMSMTSents with the charge of SMSRates), then takes the gateway's delivery receipt
	///and the patient's reply through SMSReceipt/SMSMTReceipts/SMSMTTerminateds and SMSInbound/SMSMOUnsents/SMSMOTerminateds/SmsFromMobiles.</summary>
	class Program {
		/// <summary>
		/// Runs func on the CustomerPortal connection and returns its result.
		/// </summary>
		static T Portal<T>(Func<T> func) {
			return DataAction.GetT(func,ConnectionNames.CustomerPortal);
		}

		static void Main(string[] args) {
			Stubs.SmsGateway gateway=new Stubs.SmsGateway(18026);
			long regKeyNum=DateTime.Now.Ticks%1000000000;
			// Inserts a US rate only when none exists, so repeated runs add no duplicate; the send
			// loop reads it for the charge.
			if(Portal(() => SMSRates.GetByCountryCode("US"))==null) {
				Portal(() => SMSRateCrud.Insert(new SMSRate { CountryCode="US",MsgCostEuro=0.0333f,MsgChargeUSD=0.04f,IsSupported=true }));
			}
			DataAction.GetT(() => { SMSAccounts.ActivateAccount(regKeyNum,7);return 0; },ConnectionNames.Customer);
			SMSPhone phone=new SMSPhone { VLN="15035550100",ClinicNum=2,CountryCode="US",VendorPlatform=SMSVendor.Nexmo };
			// Each queued text gets a new GUID, which the later lookups of sent and terminated
			// rows use as their key.
			List<SMSMTUnsent> listQueued=new[] { "15035550111","15035550122","12" }.Select(x => new SMSMTUnsent { GuidMessage=Guid.NewGuid().ToString(),
				RegistrationKeyNum=regKeyNum,ClinicNum=phone.ClinicNum,PhonePat=x,MsgText="Your appointment is tomorrow at 9. Reply C to confirm.",DateTimeEntry=DateTime.Now }).ToList();
			listQueued.ForEach(x => Portal(() => SMSMTUnsents.Insert(x)));
			Console.WriteLine("Queued in smsmtunsent: "+string.Join(", ",listQueued.Select(x => x.PhonePat)));
			NexmoSender sender=new NexmoSender();
			// Both callbacks print to the console, so the sender's status messages and HQ signals
			// show in the output.
			sender.StatusForMessage=(level,text,msg) => Console.WriteLine("  StatusForMessage("+level+"): "+text);
			sender.InsertSignalForHQ=(text,code,details,date,severity) => Console.WriteLine("  Signal for HQ ("+severity+"): "+text);
			foreach(SMSMTUnsent unsent in listQueued) {
				SMSResponse resp=(SMSResponse)sender.SendSMS(phone,unsent.PhonePat,unsent.MsgText,unsent.GuidMessage);
				if(resp.IsSuccess) {
					SMSRate rate=Portal(() => SMSRates.GetByCountryCode(phone.CountryCode));
					// The charge is the rate times the parts: 0.04 USD × 2 parts gives 0.08; the
					// euro cost comes from the gateway, and the first part's message id is stored.
					Portal(() => SMSMTSents.MoveToSentFromUnsent(unsent,phone.VLN,resp.MessageCount,resp.MessageCostEuros,
						new SMSMessageCharge(rate.MsgChargeUSD*resp.MessageCount,0),resp.Messages[0].MessageId));
					SMSMTSent sent=Portal(() => SMSMTSents.GetByMessageGuid(unsent.GuidMessage,phone.VLN));
					Console.WriteLine("Sent to "+sent.PhonePat+": gateway message-id "+sent.MessageId+", parts "+sent.MsgParts+", cost EUR "+sent.MsgCostEuro+", charge USD "+sent.MsgChargeUSD);
					continue;
				}
				Console.WriteLine("Refused, to "+unsent.PhonePat+": status "+resp.StatusCodeForSend+" ("+resp.ErrorCodeFromAPI+")");
				// HandleError sees the failed response before the unsent row moves to
				// smsmtterminated with the error text and status code.
				sender.HandleError(resp,unsent,phone,out bool doTerminate);
				Portal(() => SMSMTTerminateds.MoveToTerminatedFromUnsentFail(unsent,resp.ErrorText,0,null,resp.MessageCount,phone,resp.StatusCodeForSend,TimeSpan.FromDays(1)));
				Console.WriteLine("  smsmtterminated: "+Portal(() => SMSMTTerminateds.GetByMessageGuid(unsent.GuidMessage)).MsgStatusCust);
			}
			Console.WriteLine("The gateway was sent: "+string.Join(", ",gateway.Sent.Select(x => x.Item1+" "+x.Item2)));
			// The gateway's message id of the first text it holds; the receipt and the reply both
			// refer to it.
			string messageId=gateway.Texts[0].Item1;
			string json=gateway.Receipt(messageId,"delivered");
			Console.WriteLine("Receipt: "+json);
			SMSReceipt receipt=new SMSReceipt();
			receipt.JsonDeserialize(json);
			// The receipt's client_ref becomes the GUID, msisdn the patient's phone and to the
			// clinic's number.
			SMSMTReceipt rct=new SMSMTReceipt { GuidMessage=receipt.client_ref,PhonePat=receipt.msisdn,PhoneProv=receipt.to,Status=receipt.status,
				MsgCostEuro=float.Parse(receipt.price),DateTimePatRcv=DateTime.Now,DateTimeVendorSent=DateTime.Now,VendorPlatform=SMSVendor.Nexmo };
			Portal(() => SMSMTReceipts.Insert(rct));
			Console.WriteLine("  smsmtreceipt "+rct.SMSMTReceiptNum+": "+rct.Status+" for "+rct.GuidMessage);
			// Found by the gateway's message id and the clinic number, the row that
			// MoveToSentFromUnsent wrote.
			SMSMTSent sentRct=Portal(() => SMSMTSents.GetByMessageId(receipt.messageId,receipt.to));
			Portal(() => SMSMTTerminateds.MoveToTerminatedFromSent(sentRct,rct,TimeSpan.FromDays(1)));
			Console.WriteLine("  smsmtterminated: "+Portal(() => SMSMTTerminateds.GetByMessageGuid(rct.GuidMessage)).PhonePat+", still in smsmtsent: "
				+(Portal(() => SMSMTSents.GetByMessageGuid(rct.GuidMessage,phone.VLN))!=null));
			json=gateway.Reply(messageId,"C");
			Console.WriteLine("Reply: "+json);
			SMSInbound inbound=new SMSInbound();
			inbound.JsonDeserialize(json);
			// The reply is a single part, so MsgPart and MsgTotal are both 1.
			SMSMOUnsent mo=new SMSMOUnsent { PhonePat=inbound.msisdn,PhoneProv=inbound.to,Message=inbound.text,MsgRefID=inbound.messageId,MsgPart=1,MsgTotal=1,
				DateTimeVendorSent=DateTime.Now,DateTimeODRcv=DateTime.Now };
			Portal(() => SMSMOUnsents.Insert(mo));
			// A new GUID ties this row to the office's smsfrommobile row, which is read back by
			// it.
			SMSMOTerminated term=new SMSMOTerminated { RegistrationKeyNum=regKeyNum,PhonePat=mo.PhonePat,PhoneProv=mo.PhoneProv,MsgRefID=mo.MsgRefID,
				MsgPart=1,MsgTotal=1,GuidMessage=Guid.NewGuid().ToString(),DateTimeVendorSent=DateTime.Now,DateTimeODRcv=DateTime.Now };
			Portal(() => SMSMOTerminateds.Insert(term,mo.Message,TimeSpan.FromDays(1)));
			// The unsent row is deleted only after its terminated copy is inserted.
			Portal(() => { SMSMOUnsents.Delete(mo.SMSMOUnsentNum);return 0; });
			Console.WriteLine("  smsmoterminated "+term.SMSMOTerminatedNum+" from "+term.PhonePat+" to "+term.PhoneProv);
			DataAction.GetT(() => { CalmeFen.SmsFromMobiles.InsertSmsFromMobile(new WeldaNex.SmsFromMobile { GuidMessage=term.GuidMessage,MsgText=mo.Message,
				SmsPhoneNumber=mo.PhoneProv,MobilePhoneNumber=mo.PhonePat,MsgPart=1,MsgTotal=1,MsgRefID=mo.MsgRefID });return 0; },ConnectionNames.office);
			Console.WriteLine("  office smsfrommobile: \""+DataAction.GetT(() => DataCore.GetScalar("SELECT MsgText FROM smsfrommobile WHERE GuidMessage='"+term.GuidMessage+"'"),
				ConnectionNames.office)+"\"");
			// A failure to shorten is printed and does not end the run.
			try {
				Console.WriteLine("Short link: "+CalmeFen.Bitly.BitlyAPI.ShortenUrl("http://127.0.0.1/appointment/1"));
			}
			catch(Exception ex) {
				Console.WriteLine("Short link: "+ex.Message);
			}
			gateway.Dispose();
		}
	}
}
