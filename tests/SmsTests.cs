/*
 * Drives the texting jobs through the CalmeFen classes on the CustomerPortal, Customer, HQ and
 * office connections, against a local gateway that each test instance opens. An outbound text is
 * queued as an unsent row, then sent with NexmoSender. A success becomes a sent row that a receipt
 * later moves to terminated, and a failure becomes a terminated row. Replies go from an MO unsent
 * row to a terminated row and then into the office's smsfrommobile table. Other tests cover buying
 * a number, short links, Headmaster texts, archives and metrics. Where a step can't finish, the
 * test asserts the exception at the point where it stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalmeFen;
using CalmeFen.Crud;
using CalmeFen.Nexmo;
using CalmeFen.TableTypes;
using WeldaNex;
using Xunit;

namespace Tests {
	///<summary>The texting jobs through their CalmeFen classes, against stubs/SmsGateway.cs on the port of App.config's NexmoApiUrl/BitlyApiUrl. Needs db/start.sh first.</summary>
	[Collection("SmsGateway")]
	public class SmsTests:IDisposable {
		/// <summary>
		/// xUnit builds a new instance for each test and disposes it afterwards. Each test
		/// therefore gets its own gateway on port 18025, and the port is freed before the next test
		/// opens it.
		/// </summary>
		private Stubs.SmsGateway _gateway=new Stubs.SmsGateway(18025);
		/// <summary>
		/// Passed as the TimeSpan argument to each move or insert of a terminated row in these
		/// tests.
		/// </summary>
		private static TimeSpan _retry=TimeSpan.FromDays(1);

		public void Dispose() {
			_gateway.Dispose();
		}

		/// <summary>
		/// Runs the lambda on the CustomerPortal connection and returns its result. Calls whose
		/// return value is not needed are wrapped to return 0.
		/// </summary>
		private static T Portal<T>(Func<T> func) {
			return DataAction.GetT(func,ConnectionNames.CustomerPortal);
		}

		/// <summary>
		/// Uses the phone's SMSPhoneNum as RegistrationKeyNum; NewPhone sets the two to the same
		/// number. The fresh GUID is what later finds the message in the gateway and in each table.
		/// </summary>
		private static SMSMTUnsent Queue(SMSPhone phone,string phonePat) {
			SMSMTUnsent unsent=new SMSMTUnsent { GuidMessage=Guid.NewGuid().ToString(),RegistrationKeyNum=phone.SMSPhoneNum,ClinicNum=phone.ClinicNum,
				PhonePat=phonePat,MsgText="Your appointment is tomorrow at 9.",DateTimeEntry=DateTime.Now };
			Portal(() => SMSMTUnsents.Insert(unsent));
			return unsent;
		}

		///<summary>Sends a queued text as HQ's loop does: NexmoSender, then SMSMTSents with the charge of SMSRates, or HandleError.</summary>
		private static SMSMTUnsent Send(NexmoSender sender,SMSPhone phone,SMSMTUnsent unsent,List<string> listStatus) {
			// SendSMS is cast to SMSResponse so that IsSuccess, the costs and the message IDs can
			// be read.
			SMSResponse resp=(SMSResponse)sender.SendSMS(phone,unsent.PhonePat,unsent.MsgText,unsent.GuidMessage);
			if(resp.IsSuccess) {
				SMSRate rate=Portal(() => SMSRates.GetByCountryCode(phone.CountryCode));
				// The charge is the rate times the parts; for example 0.04 × 1 part = 0.04, as the
				// first send test asserts. The first message's ID keys the sent row for later
				// lookups.
				Portal(() => SMSMTSents.MoveToSentFromUnsent(unsent,phone.VLN,resp.MessageCount,resp.MessageCostEuros,
					new SMSMessageCharge(rate.MsgChargeUSD*resp.MessageCount,0),resp.Messages[0].MessageId));
				return unsent;
			}
			// Both callbacks are attached before HandleError so that the error text lands in
			// listStatus, where the caller can assert on it.
			sender.StatusForMessage=(level,text,msg) => listStatus.Add(text);
			sender.InsertSignalForHQ=(text,code,details,date,severity) => listStatus.Add(text);
			sender.HandleError(resp,unsent,phone,out bool doTerminate);
			// The invalid number is the only failure these tests cause, and HandleError must flag
			// it as final before the row is moved.
			Assert.True(doTerminate);
			Portal(() => SMSMTTerminateds.MoveToTerminatedFromUnsentFail(unsent,resp.ErrorText,0,null,resp.MessageCount,phone,resp.StatusCodeForSend,_retry));
			return unsent;
		}

		private static SMSPhone NewPhone() {
			// One tick is 100 ns, so the remainder repeats every 1,000,000,000 ticks (100
			// seconds). The value stays below one billion.
			long regKeyNum=DateTime.Now.Ticks%1000000000;
			// Each call inserts another US rate row: cost 0.0333 euro, charge 0.04 USD.
			Portal(() => SMSRateCrud.Insert(new SMSRate { CountryCode="US",MsgCostEuro=0.0333f,MsgChargeUSD=0.04f,IsSupported=true }));
			DataAction.GetT(() => { SMSAccounts.ActivateAccount(regKeyNum,7);return 0; },ConnectionNames.Customer);
			// The phone is only built in memory, never inserted; SMSPhoneNum equals the activated
			// account's key.
			return new SMSPhone { SMSPhoneNum=regKeyNum,VLN="15035550100",ClinicNum=2,CountryCode="US",VendorPlatform=SMSVendor.Nexmo };
		}

		[Fact]
		public void Send_TextsReachGatewayAndMoveToSent_BadNumberTerminated() {
			SMSPhone phone=NewPhone();
			// A freshly activated account has DateInactive equal to DateTime.MinValue.
			Assert.Equal(DateTime.MinValue,DataAction.GetT(() => SMSAccounts.GetOneByRegKeyNum(phone.SMSPhoneNum),ConnectionNames.Customer).DateInactive);
			List<string> listStatus=new List<string>();
			SMSMTUnsent unsent=Queue(phone,"15035550111");
			// "12" is the number that the error assertion below expects the gateway to refuse with
			// InvalidParams.
			SMSMTUnsent bad=Queue(phone,"12");
			//The queue's second query is a hidden string (""), so HQ's read of who waits fails at the database.
			Assert.ThrowsAny<Exception>(() => Portal(() => SMSMTUnsents.GetRegKeyClinicNumsWaitingToSend(new List<RegKeyClinicNum>())));
			System.Globalization.CultureInfo culture=System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture=new System.Globalization.CultureInfo("de-DE");//The gateway's prices have a decimal point, not this comma.
			try {
				Send(new NexmoSender(),phone,unsent,listStatus);
			}
			finally {
				// Restored in finally, because the culture is set on the thread and would
				// otherwise carry into later code on it.
				System.Threading.Thread.CurrentThread.CurrentCulture=culture;
			}
			// Item2 holds the request's parameters, and client_ref must carry the queued GUID.
			// Item1 is the gateway's message ID, which the next line uses to find the sent row.
			Assert.Equal(unsent.GuidMessage,(string)_gateway.Texts.Last().Item2["client_ref"]);
			SMSMTSent sent=Portal(() => SMSMTSents.GetByMessageId(_gateway.Texts.Last().Item1,phone.VLN));
			Assert.Equal(0.04f,sent.MsgChargeUSD);
			// MsgCostEuro comes from the response's MessageCostEuros. Reading back 0.0333 under
			// de-DE shows the gateway's price was parsed with a decimal point.
			Assert.Equal(0.0333f,sent.MsgCostEuro);
			Assert.Equal(1,sent.MsgParts);
			Send(new NexmoSender(),phone,bad,listStatus);
			Assert.Contains(listStatus,x => x.StartsWith("Nexmo - Error code InvalidParams - invalid number sent."));
			// The bad number ends in terminated with FailNoCharge as the status the customer sees.
			Assert.Equal(SmsDeliveryStatus.FailNoCharge,Portal(() => SMSMTTerminateds.GetByMessageGuid(bad.GuidMessage)).MsgStatusCust);
		}

		[Fact]
		public void Receipt_RecordedAndSentMovesToTerminated() {
			SMSPhone phone=NewPhone();
			SMSMTUnsent unsent=Send(new NexmoSender(),phone,Queue(phone,"15035550112"),new List<string>());
			SMSReceipt receipt=new SMSReceipt();
			// Builds the gateway's "delivered" receipt for the message just sent, then parses it
			// the way the inbound receipt is read.
			receipt.JsonDeserialize(_gateway.Receipt(_gateway.Texts.Last().Item1,"delivered"));
			SMSMTReceipt rct=new SMSMTReceipt { GuidMessage=receipt.client_ref,PhonePat=receipt.msisdn,PhoneProv=receipt.to,Status=receipt.status,
				MsgCostEuro=float.Parse(receipt.price),DateTimePatRcv=DateTime.Now,DateTimeVendorSent=DateTime.Now,VendorPlatform=SMSVendor.Nexmo };
			Portal(() => SMSMTReceipts.Insert(rct));
			Assert.Contains(Portal(() => SMSMTReceipts.GetAll()),x => x.GuidMessage==unsent.GuidMessage);
			// The sent row is found by the receipt's messageId together with its "to" number.
			SMSMTSent sent=Portal(() => SMSMTSents.GetByMessageId(receipt.messageId,receipt.to));
			Portal(() => SMSMTTerminateds.MoveToTerminatedFromSent(sent,rct,_retry));
			Assert.Null(Portal(() => SMSMTSents.GetByMessageGuid(unsent.GuidMessage,phone.VLN)));
			//MoveToTerminatedFromSent carries the charge over for Telerivet and Zipwhip receipts only.
			Assert.Equal(1,Portal(() => SMSMTTerminateds.GetByMessageGuid(unsent.GuidMessage)).MsgParts);
			// After the move, the receipt row is gone too, as well as the sent row.
			Assert.DoesNotContain(Portal(() => SMSMTReceipts.GetAll()),x => x.GuidMessage==unsent.GuidMessage);
		}

		[Fact]
		public void Reply_RecordedAndPassedToOffice() {
			SMSPhone phone=NewPhone();
			Send(new NexmoSender(),phone,Queue(phone,"15035550113"),new List<string>());
			SMSInbound inbound=new SMSInbound();
			// Builds a reply to the message just sent and parses it as an inbound text.
			inbound.JsonDeserialize(_gateway.Reply(_gateway.Texts.Last().Item1,"C - see you then"));
			Assert.NotNull(inbound.message_timestamp);
			SMSMOUnsent mo=new SMSMOUnsent { PhonePat=inbound.msisdn,PhoneProv=inbound.to,Message=inbound.text,MsgRefID=inbound.messageId,MsgPart=1,MsgTotal=1,
				DateTimeVendorSent=DateTime.Now,DateTimeODRcv=DateTime.Now };
			Portal(() => SMSMOUnsents.Insert(mo));
			SMSMOTerminated term=new SMSMOTerminated { RegistrationKeyNum=phone.SMSPhoneNum,PhonePat=mo.PhonePat,PhoneProv=mo.PhoneProv,MsgRefID=mo.MsgRefID,
				MsgPart=1,MsgTotal=1,GuidMessage=Guid.NewGuid().ToString(),DateTimeVendorSent=DateTime.Now,DateTimeODRcv=DateTime.Now };
			Portal(() => SMSMOTerminateds.Insert(term,mo.Message,_retry));
			// The MO unsent row is deleted only after its terminated row is written.
			Portal(() => { SMSMOUnsents.Delete(mo.SMSMOUnsentNum);return 0; });
			Assert.Equal("15035550113",Portal(() => SMSMOTerminateds.GetOne(term.SMSMOTerminatedNum)).PhonePat);
			// The terminated row's GUID becomes the office row's GuidMessage, which links the two
			// databases for the read below.
			DataAction.GetT(() => { CalmeFen.SmsFromMobiles.InsertSmsFromMobile(new WeldaNex.SmsFromMobile { GuidMessage=term.GuidMessage,MsgText=mo.Message,
				SmsPhoneNumber=mo.PhoneProv,MobilePhoneNumber=mo.PhonePat,MsgPart=1,MsgTotal=1,MsgRefID=mo.MsgRefID });return 0; },ConnectionNames.office);
			Assert.Equal("C - see you then",DataAction.GetT(() => DataCore.GetScalar("SELECT MsgText FROM smsfrommobile WHERE GuidMessage='"+term.GuidMessage+"'"),ConnectionNames.office));
		}

		[Fact]
		public void Phones_NumberBoughtFromGateway_SmsPhoneRowsHidden() {
			// The number bought is 15030000002, not the 15030000001 in the list passed in.
			NumberSearchResponse.VlnNumber vln=NexmoAPI.AutoBuyVLN(ISO31661.US,new List<string> { "15030000001" },true,"http://127.0.0.1/inbound","503");
			Assert.Equal("15030000002",vln.msisdn);
			// The gateway must have received exactly search, buy and update, in that order.
			Assert.Equal(new[] { "/number/search","/number/buy","/number/update" },_gateway.Sent.Select(x => x.Item2));
			//SMSPhoneCrud's SQL is hidden (""): the phone's smsphone row can't be written.
			Assert.ThrowsAny<Exception>(() => Portal(() => SMSPhones.Insert(new SMSPhone { VLN=vln.msisdn,RegistrationKeyNum=1,CountryCode="US" })));
			long num=Portal(() => SMSPhoneHistories.Insert(new SMSPhoneHistory { VLN=vln.msisdn,RegistrationKeyNum=1 }));
			Assert.Contains(Portal(() => SMSPhoneHistories.GetAllByRegKeyNum(1)),x => x.SMSPhoneHistoryNum==num);
			long regKeyNum=DateTime.Now.Ticks%1000000000;
			DataAction.GetT(() => SMSClinics.Insert(new SMSClinic { RegistrationKeyNum=regKeyNum,ClinicNum=2,CountryCode="US",SmsMonthlyLimit=20 }),ConnectionNames.Customer);
			// The monthly limit reads back as the float 20.
			Assert.Equal(20f,DataAction.GetT(() => SMSClinics.GetByRegKeyAndClinic(regKeyNum,2),ConnectionNames.Customer).SmsMonthlyLimit);
			long phoneNum=DataAction.GetT(() => CalmeFen.SmsPhones.Insert(new WeldaNex.SmsPhone { PhoneNumber=vln.msisdn,ClinicNum=2,CountryCode="US" }),ConnectionNames.office);
			Assert.Equal(vln.msisdn,DataAction.GetT(() => DataCore.GetScalar("SELECT PhoneNumber FROM smsphone WHERE SmsPhoneNum="+phoneNum),ConnectionNames.office));
		}

		[Fact]
		public void ShortLinks_BitlyTokenHidden_ShortGuidsUnique() {
			//The access token is a hidden string: ShortenUrl stops before the gateway.
			Assert.Throws<ApplicationException>(() => CalmeFen.Bitly.BitlyAPI.ShortenUrl("http://127.0.0.1/appointment/1"));
			// The gateway recorded no request.
			Assert.Empty(_gateway.Sent);
			string guid=DataAction.GetT(() => ShortGuidLookups.GenerateUniqueGuid(),ConnectionNames.Customer);
			// ValidateChecksum returns false with a reason in err, which becomes the assertion
			// message.
			Assert.True(ShortGuidHQ.ValidateChecksum(guid,out string err),err);
		}

		///<summary>TextingHMs (Headmaster's texts about monitors that are down) starts from the saved statuses of MonitoredServiceHMs and MonitoredDeviceHMs
		///under the web app's folder, which Mono's System.Web takes from the AppDomain's ".appPath" without a web host. The saved-status file's name is a
		///hidden string (""), so the path is the folder itself: the job stops at that first read, before Headmaster is asked or any file is written.
		///It runs in a domain of its own: under Mono, System.Web once started puts its own settings in place of App.config's for the whole domain.</summary>
		[Fact]
		public void TextingHMs_SavedStatusNameHidden_StopsAtFolder() {
			// A folder with a new name on each run, so the check that it stays empty is not
			// affected by earlier runs.
			string appPath=System.IO.Path.Combine(System.IO.Path.GetTempPath(),"TextingHMs_"+Guid.NewGuid().ToString("N"));
			System.IO.Directory.CreateDirectory(appPath);
			// The new domain copies the current domain's setup, so it reads the same configuration
			// and assemblies.
			AppDomain domain=AppDomain.CreateDomain("TextingHMs",null,AppDomain.CurrentDomain.SetupInformation);
			try {
				// .appPath must be set before the callback, because the first read of the web
				// app's folder takes it from there.
				domain.SetData(".appPath",appPath);
				// DoCallBack runs the static method inside the other domain, and its exception
				// crosses back to this one.
				UnauthorizedAccessException ex=Assert.Throws<UnauthorizedAccessException>(() => domain.DoCallBack(TextingHMs.SendTextsForDown));
				Assert.Contains(appPath,ex.Message);
				Assert.Contains("MonitoredServiceHMs.GetSavedServices",ex.StackTrace);
				Assert.Empty(System.IO.Directory.GetFileSystemEntries(appPath));
			}
			finally {
				// The domain is unloaded before the folder is deleted recursively.
				AppDomain.Unload(domain);
				System.IO.Directory.Delete(appPath,true);
			}
		}

		[Fact]
		public void ArchivesAndMetrics_InsertAndRead() {
			long regKeyNum=DateTime.Now.Ticks%1000000000;
			// The MT archive goes to HQ, while the MO archive below goes to CustomerPortal.
			long mtNum=DataAction.GetT(() => SMSMTArchives.Insert(new SMSMTArchive { RegistrationKeyNum=regKeyNum,DateTimeEntry=DateTime.Now }),ConnectionNames.HQ);
			Assert.Equal(regKeyNum,DataAction.GetT(() => SMSMTArchiveCrud.SelectOne(mtNum),ConnectionNames.HQ).RegistrationKeyNum);
			long moNum=Portal(() => SMSMOArchives.Insert(new SMSMOArchive { RegistrationKeyNum=regKeyNum,DateTimeODRcv=DateTime.Now }));
			Assert.Equal(regKeyNum,Portal(() => SMSMOArchiveCrud.SelectOne(moNum)).RegistrationKeyNum);
			//GetMany filters on a column dateSent that no archive row has: the read fails at the database.
			Assert.ThrowsAny<Exception>(() => Portal(() => SMSMOArchives.GetMany(DateTime.Today,DateTime.Today.AddDays(1),regKeyNum)));
			long logNum=DataAction.GetT(() => SMSLogArchives.Insert(new SMSLogArchive()),ConnectionNames.HQ);
			Assert.Contains(DataAction.GetT(() => SMSLogArchives.GetAll(),ConnectionNames.HQ),x => x.SMSLogArchiveNum==logNum);
			// Holds one count: 3 reminders. It is stored as JSON in MetricsJson.
			SMSMetric.Metrics metrics=new SMSMetric.Metrics { MessageCounts={ new CacheMessageCount { MtMsgType=SmsMessageSource.Reminder,MtMsgCount=3 } } };
			Portal(() => SMSMetrics.Insert(new SMSMetric { RegistrationKeyNum=regKeyNum,DateUsage=DateTime.Today,MetricsJson=SMSMetric.Metrics.Serialize(metrics) }));
			// GetSingleRegKeyCache parses MetricsJson back into MetricsInst. With a new key there
			// is one metric row holding one count.
			Assert.Equal(3,Portal(() => SMSMetrics.GetSingleRegKeyCache(regKeyNum)).Single().MetricsInst.MessageCounts.Single().MtMsgCount);
		}
	}
}
