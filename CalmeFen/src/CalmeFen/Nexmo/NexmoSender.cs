/*
 * Sends outbound texts and reacts to the provider's reply codes. SendSMS packs the outbound
 * phone's VLN, the recipient, the text and the message guid into an SMSNexmoOut and passes it
 * either to the testing hook or to NexmoAPI.SendSMS. HandleError casts the response to SMSResponse
 * and picks, by its error code, which HQ and customer signals to insert. Sent timestamps live in
 * one static list that every instance shares and that the base class reaches through
 * _runningSentTimestamps.
 */
using CodeBase;
using WeldaNex;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalmeFen.Nexmo {
	public class NexmoSender : SMSSender {
		private bool _doTestingHook;
		/// <summary>
		/// When _doTestingHook is true, SendSMS calls this delegate instead of the real API, so it
		/// must be non-null then.
		/// </summary>
		private Func<SMSNexmoOut,ISMSResponse> _testingHook;
		///<summary>Timestamps of all sent messages.</summary>
		private static List<DateTime> _sentTimestamps;

		/// <summary>
		/// Runs once per process, so every NexmoSender reads and writes the same list.
		/// </summary>
		static NexmoSender() {
			_sentTimestamps=new List<DateTime>();
		}

		protected override List<DateTime> _runningSentTimestamps {
			get {
				return _sentTimestamps;
			}
		}

		public override ISMSResponse SendSMS(SMSPhone providerPhone,string to,string text,string guidMessage) {
			SMSNexmoOut nexmoSend=new SMSNexmoOut(providerPhone.VLN,to,text,guidMessage);
			ISMSResponse response=null;
			// Both paths receive the same SMSNexmoOut, and their result is returned unchanged.
			if(_doTestingHook) {
				response=_testingHook(nexmoSend);
			}
			else {
				response=NexmoAPI.SendSMS(nexmoSend);
			}
			return response;
		}

		public override void HandleError(ISMSResponse response,SMSMTUnsent msg,SMSPhone phoneOutbound,out bool doTerminate) {
			// doTerminate is true on every path, Success and Throttled included.
			doTerminate=true;
			// The cast throws InvalidCastException for any other ISMSResponse type, and
			// ErrorCodeFromAPI throws when the message count is below 1.
			SMSResponse nexmoResponse=(SMSResponse)response;
			// Codes outside the enum map to NotDefined and fall to default, so status "42" or an
			// unparsable status (-1) both raise a Critical HQ signal.
			switch(nexmoResponse.ErrorCodeFromAPI) {
				case SMSResponse.ErrorCode.Success:
				case SMSResponse.ErrorCode.Throttled:
				break;
				case SMSResponse.ErrorCode.InvalidParams:
				case SMSResponse.ErrorCode.MessageTooLong:
				case SMSResponse.ErrorCode.CommunicationFailed:
				case SMSResponse.ErrorCode.InvalidSenderAddress:
				StatusForMessage(LogLevel.Error,"Nexmo - Error code "+nexmoResponse.ErrorCodeFromAPI.ToString()+" - invalid number sent.  Phone number sending the text ("
					+phoneOutbound.VLN+" - "+phoneOutbound.CountryCode+") could be invalid. Problematic patient number is: "+msg.PhonePat,msg);
				InsertSignalForHQ("Nexmo - Error code "+nexmoResponse.ErrorCodeFromAPI.ToString()+" Detailed error: "+nexmoResponse.ErrorText,
					(int)nexmoResponse.ErrorCodeFromAPI,SerializeTransmissionResponse(msg,nexmoResponse),DateTime.Now,eServiceSignalSeverity.Critical);
				break;
				// Only these two codes also signal the customer, at Medium severity; for example,
				// status "7" maps to NumberBarred.
				case SMSResponse.ErrorCode.InvalidMessage:
				case SMSResponse.ErrorCode.NumberBarred:
				string errorMsg="Nexmo - Error code "+nexmoResponse.ErrorCodeFromAPI.ToString()+" Detailed error: "+nexmoResponse.ErrorText;
				string errorMsgWithDetails="Nexmo - Message "+msg.GuidMessage+" sent from "+phoneOutbound.VLN+" to "+msg.PhonePat
					+" failed with error code "+nexmoResponse.ErrorCodeFromAPI.ToString()+".";
				EServiceAccounts.GetByRegKeyNum(msg.RegistrationKeyNum);
				InsertSignalForHQ(errorMsg,(int)nexmoResponse.ErrorCodeFromAPI,
					errorMsgWithDetails+" Response: "+SerializeTransmissionResponse(msg,nexmoResponse)+" Outbound number: "+phoneOutbound.VLN,
					DateTime.Now,eServiceSignalSeverity.Medium);
				InsertSignalForCustomer("Text message could not be delivered to the patient's phone number.",(int)nexmoResponse.ErrorCodeFromAPI,msg.PhonePat,DateTime.Now,
					msg.CustPatNum,msg.RegistrationKeyNum,eServiceSignalSeverity.Medium);
				break;
				case SMSResponse.ErrorCode.PartnerQuotaExceeded:
				InsertSignalForHQ("Nexmo - Error code "+nexmoResponse.ErrorCodeFromAPI.ToString()+" Detailed error: "+nexmoResponse.ErrorText+" Resend later.",
					(int)nexmoResponse.ErrorCodeFromAPI,SerializeTransmissionResponse(msg,nexmoResponse),DateTime.Now,eServiceSignalSeverity.Critical);
				break;
				default:
				InsertSignalForHQ("Nexmo - Error code "+nexmoResponse.ErrorCodeFromAPI.ToString()+" Detailed error: "+nexmoResponse.ErrorText,
					(int)nexmoResponse.ErrorCodeFromAPI,SerializeTransmissionResponse(msg,nexmoResponse),DateTime.Now,eServiceSignalSeverity.Critical);
				break;
			}
		}

	}
}
