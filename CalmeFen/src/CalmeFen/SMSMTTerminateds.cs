using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase;
using DataConnectionBase;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using WeldaNex;
using CalmeFen.Zipwhip;

namespace CalmeFen {
	public class SMSMTTerminateds {
		///<summary>Moves from Unsent to Terminated.</summary>
		public static long MoveToTerminatedFromUnsentFail(SMSMTUnsent unsent, string debugError, float messageCost, SMSMessageCharge messageCharge
			,int messageCount, SMSPhone phoneProv, int statusCodeForSend, TimeSpan transmissionRetryDuration) {
			// A null charge is treated as zero charge and zero discount, which also makes the
			// status below FailNoCharge.
			messageCharge=messageCharge??new SMSMessageCharge(0,0);
			SMSMTTerminated terminated=new SMSMTTerminated() {
				GuidBatch=unsent.GuidBatch,
				GuidMessage=unsent.GuidMessage,
				CustPatNum=unsent.CustPatNum,
				RegistrationKeyNum=unsent.RegistrationKeyNum,
				ClinicNum=unsent.ClinicNum,
				CustSenderIP=unsent.CustSenderIP,
				DateTimeEntry=unsent.DateTimeEntry,
				DateTimeSendAttempt=DateTime.Now,
				DateTimeTerminated=DateTime.Now,
				DebugError=debugError,//Ignoring any existing debug error for simplicity, this will be the last one anyway.
				IsTimeSensitive=unsent.IsTimeSensitive,
				MsgCostEuro=messageCost,
				MsgChargeUSD=messageCharge.MsgChargeUSD,
				MsgDiscountUSD=messageCharge.MsgDiscountUSD,
				MsgParts=messageCount,
				MsgType=unsent.MsgType,
				PhonePat=unsent.PhonePat,
				PhoneProv=phoneProv?.VLN??"2222",//Use test number if not found.
				StatusCodeForSend=statusCodeForSend,
				MsgStatusCust=(messageCharge.MsgChargeUSD==0)?SmsDeliveryStatus.FailNoCharge:SmsDeliveryStatus.FailWithCharge,
			};
			// Without a phone, the vendor defaults to Telerivet, and that decides the error text
			// built in Insert.
			long sMSMTTerminatedNum=Insert(terminated,transmissionRetryDuration,phoneProv?.VendorPlatform??SMSVendor.Telerivet);
			// The unsent row is deleted only after the terminated row and its transmission are
			// inserted.
			SMSMTUnsents.Delete(unsent.SMSMTUnsentNum);
			return sMSMTTerminatedNum;
		}

		///<summary>Moves from Unsent to Terminated.</summary>
		public static long MoveToTerminatedFromUnsentPass(SMSMTUnsent unsent, float messageCost, SMSMessageCharge messageCharge, int messageCount
			,SMSPhone phoneProv, TimeSpan transmissionRetryDuration) {
			// Unlike the fail path, this path dereferences phoneProv without a null check, so a
			// null phone throws before anything is inserted or deleted.
			messageCharge=messageCharge??new SMSMessageCharge(0,0);
			long sMSMTTerminatedNum=Insert(new SMSMTTerminated() {
				GuidBatch=unsent.GuidBatch,
				GuidMessage=unsent.GuidMessage,
				CustPatNum=unsent.CustPatNum,
				RegistrationKeyNum=unsent.RegistrationKeyNum,
				ClinicNum=unsent.ClinicNum,
				IsTimeSensitive=unsent.IsTimeSensitive,
				MsgType=unsent.MsgType,
				CustSenderIP=unsent.CustSenderIP,
				PhonePat=unsent.PhonePat,
				PhoneProv=phoneProv.VLN,
				MsgParts=messageCount,
				MsgCostEuro=messageCost,
				MsgChargeUSD=messageCharge.MsgChargeUSD,
				MsgDiscountUSD=messageCharge.MsgDiscountUSD,
				DateTimeEntry=unsent.DateTimeEntry,
				DateTimeSendAttempt=DateTime.Now,
				DateTimeTerminated=DateTime.Now,
				StatusCodeForSend=0,
				StatusCodeForReceipt=0,//No receipt, so ignore it.
				DebugError="",
				MsgStatusCust=SmsDeliveryStatus.DeliveryUnconf,//Default, waiting on receipt.
			},transmissionRetryDuration,phoneProv.VendorPlatform);
			SMSMTUnsents.Delete(unsent.SMSMTUnsentNum);
			return sMSMTTerminatedNum;
		}

		///<summary>Moves from Sent to Terminated.</summary>
		public static SmsDeliveryStatus MoveToTerminatedFromSent(SMSMTSent sent, SMSMTReceipt rct, TimeSpan transmissionRetryDuration) {
			SMSMTTerminated terminated=new SMSMTTerminated();
			terminated.GuidMessage=sent.GuidMessage;
			terminated.GuidBatch=sent.GuidBatch;
			terminated.CustPatNum=sent.CustPatNum;
			terminated.RegistrationKeyNum=sent.RegistrationKeyNum;
			terminated.ClinicNum=sent.ClinicNum;
			terminated.IsTimeSensitive=sent.IsTimeSensitive;
			terminated.MsgType=sent.MsgType;
			terminated.CustSenderIP=sent.CustSenderIP;
			terminated.PhonePat=sent.PhonePat;
			terminated.PhoneProv=sent.PhoneProv;
			terminated.MsgParts=sent.MsgParts;
			if(rct.VendorPlatform==SMSVendor.Telerivet) {
				// For Telerivet the receipt cost is per part, so it is multiplied by MsgParts; a
				// receipt with SMSMTReceiptNum 0 keeps its cost as is. For example, 0.05 across 3
				// parts gives 0.15, and a cost of 0 stays 0 either way.
				terminated.MsgCostEuro=rct.MsgCostEuro*(rct.SMSMTReceiptNum==0?1:sent.MsgParts);//Delivery receipt cost of 0 takes precedence  over send/MT receipts.
				// A zero cost clears both the charge and the discount, so an unbilled message is
				// never charged to the customer.
				terminated.MsgChargeUSD=terminated.MsgCostEuro==0?0:sent.MsgChargeUSD;
				terminated.MsgDiscountUSD=terminated.MsgCostEuro==0?0:sent.MsgDiscountUSD;
			}
			else if(rct.VendorPlatform==SMSVendor.Zipwhip) {
				terminated.MsgCostEuro=0;
				terminated.MsgChargeUSD=sent.MsgChargeUSD;
				terminated.MsgDiscountUSD=sent.MsgDiscountUSD;
			}

			terminated.DateTimeEntry=sent.DateTimeEntry;
			terminated.DateTimeSendAttempt=sent.DateTimeSendAttempt;
			terminated.DateTimeTerminated=DateTime.Now;
			terminated.StatusCodeForSend=0;//Already know we got to sent, so it could not be a send error.
			terminated.StatusCodeForReceipt=rct.StatusCodeForReceipt;
			terminated.DebugError=rct.DebugError;
			// The Telerivet overload needs the cost set above, because it uses a zero cost to
			// choose between FailNoCharge and FailWithCharge.
			if(rct.VendorPlatform==SMSVendor.Telerivet) {
				terminated.MsgStatusCust=getFromStatus(rct,terminated);
			}
			else if(rct.VendorPlatform==SMSVendor.Zipwhip) {
				terminated.MsgStatusCust=getFromStatus(rct);
			}
			//Actually transition from sent to terminated in the database.
			Insert(terminated,transmissionRetryDuration,rct.VendorPlatform);
			//Delete all traces of this message from outbound tables.
			SMSMTSents.Delete(sent.SMSMTSentNum);
			SMSMTReceipts.Delete(rct.SMSMTReceiptNum);
			return terminated.MsgStatusCust;
		}

		/// <summary>
		/// Telerivet statuses are matched in lower case. A status that is not listed falls to
		/// DeliveryUnconf rather than failing.
		/// </summary>
		static SmsDeliveryStatus getFromStatus(SMSMTReceipt rct,SMSMTTerminated terminated) {
			switch(rct.Status.ToLower()) {//The following statuses are the statuses that Telerivet can give us for MT messages.
				case "delivered":
				case "sent":
					return SmsDeliveryStatus.DeliveryConf;
				case "failed":
				case "cancelled":
				case "cost_exceeded":
					if(terminated.MsgCostEuro==0) {
						return SmsDeliveryStatus.FailNoCharge;
					}
					return SmsDeliveryStatus.FailWithCharge;
				case "queued":
				case "ignored":
				case "processing":
				case "message_ignored"://Our app refused it/didn't like the destination number etc.
				default:
					return SmsDeliveryStatus.DeliveryUnconf;
			}
		}

		///<summary>Zipwhip system.</summary>
		static SmsDeliveryStatus getFromStatus(SMSMTReceipt rct) {
			// Codes 4 and 6 confirm delivery, 1 to 3 are still pending, and 5 and 7 fail with
			// charge. Code 0 and any unknown code are unconfirmed.
			switch(rct.StatusCodeForReceipt) {
				case 4:
				case 6:
					return SmsDeliveryStatus.DeliveryConf;
				case 1:
				case 2:
				case 3:
					return SmsDeliveryStatus.Pending;
				case 5:
				case 7:
					return SmsDeliveryStatus.FailWithCharge;
				case 0:
				default:
					return SmsDeliveryStatus.DeliveryUnconf;
			}
		}

		public static long Insert(SMSMTTerminated sMSMTTerminated,TimeSpan transmissionRetryDuration,SMSVendor smsVendor) {
			// The error text is always computed here, even for a successful message. Codes of 0
			// fall through to the generic unexpected-error text.
			sMSMTTerminated.CustErrorText=GetCustErrorTextFromErrorCode(sMSMTTerminated.StatusCodeForSend,sMSMTTerminated.StatusCodeForReceipt,smsVendor);
			SMSMTTerminatedCrud.Insert(sMSMTTerminated);
			//Create transmission for syncing to HQ and send to listener to ensure delivery.
			long transmissionNum=Transmissions.GetPriKey();
			string sms=SmsToMobileDto.UpdateSmsToMobile(sMSMTTerminated,transmissionNum);
			Transmission t=new Transmission() {
				RegistrationKeyNum=sMSMTTerminated.RegistrationKeyNum,
				TableType=TransmissionTableType.SMSNexmoMTTerminated,//It's not really the type of the DTO, but it tells the middle tier to validate this table.
				FKeyNum=sMSMTTerminated.SMSMTTerminatedNum,//The key whose row inventory will be queried up for validation if Hq believes transmission is missing.
				TransmissionAttempts=0,
				DateTimeEntry=DateTime.Now,
				DateTimeNextRetry=DateTime.Now,
				DateTimeExpiration=DateTime.Now.Add(transmissionRetryDuration),
				Tag="",
				Dto=sms,//Serialized dto is the record itself.
				TransmissionNum=transmissionNum,
			};
			Transmissions.Insert(t);
			// On failure, the office gets an inbound message with the error text, under a new
			// unique MsgRefID so repeated failures never collide.
			if(sMSMTTerminated.MsgStatusCust==SmsDeliveryStatus.FailNoCharge
				|| sMSMTTerminated.MsgStatusCust==SmsDeliveryStatus.FailWithCharge) {
				SMSMOUnsents.Insert(new SMSMOUnsent() {
					PhonePat=sMSMTTerminated.PhonePat,
					PhoneProv=sMSMTTerminated.PhoneProv,
					DateTimeODRcv=DateTime.Now,
					MsgPart=1,
					MsgRefID="Terminated:"+Guid.NewGuid().ToString(),
					MsgTotal=1,
					Message="MeldaRel: "+sMSMTTerminated.CustErrorText,
					DateTimeVendorSent=DateTime.Now,
				});
			}
			return sMSMTTerminated.SMSMTTerminatedNum;
		}

		///<summary>Set either DateTimeTransmit or DateTimeExpired based on if the transmission has expired.</summary>
		public static void UpdateTransmission(SMSMTTerminated sMSMTTerminated,bool isExpired) {
			if(isExpired) {
				sMSMTTerminated.DateTimeExpired=DateTime.Now;
			}
			else {
				sMSMTTerminated.DateTimeTransmit=DateTime.Now;
			}
			SMSMTTerminatedCrud.Update(sMSMTTerminated);
		}

		/// <summary>This method should only have error codes added, never removed/renumbered.  These codes are a part of the API and the end user could see these numbers (e.g. logs).</summary>
		public static string GetCustErrorTextFromErrorCode(int statusCodeForSend, int statusCodeForReceipt,SMSVendor smsVendor) {
			try {
				// Positive send codes are send failures. For Telerivet, codes below 1000 are the
				// vendor's own codes, and other codes are checked against BroadcasterErrorCodes.
				if(statusCodeForSend>0) {//We have an error during sending.
					if(statusCodeForSend<1000 && smsVendor==SMSVendor.Telerivet) {//Send failure from Telerivet.
						return "The text message was terminated because the delivery failed to be sent to the mobile network.  Please try again.";
					}
					//We can get known errors codes from the Broadcaster service, even with the use of Zipwhip.
					if(Enum.IsDefined(typeof(BroadcasterErrorCodes),statusCodeForSend)) {
						return "SMS error: "+((BroadcasterErrorCodes)statusCodeForSend).ToString();
					}
					return "SMS Error: The text message was terminated by Meldarel and was never able to be sent.";
				}
				else if(statusCodeForSend<0 && smsVendor==SMSVendor.Zipwhip) {//We have an error after sending was successful.
					return "There was an error while attempting to send the message.  Please try again or contact support@MeldaRel.com.";
				}
				else if(statusCodeForReceipt!=0) {
					if(statusCodeForReceipt<1000 && smsVendor==SMSVendor.Telerivet) {//Delivery failure from Telerivet.
						return "The text message delivery failed, most likely due to the recipient phone being off or not in a valid network area.  Please try again.";
					}
					//END Telerivet error codes, BEGIN Zipwhip error codes.
					else if(smsVendor==SMSVendor.Zipwhip && Enum.IsDefined(typeof(ProgressMessageCode),statusCodeForReceipt)) {
						// If the value cannot be parsed, it falls back to DeliveredNoConfirmation,
						// which is not in the list, so the shorter text is returned.
						if(SIn.Enum<ProgressMessageCode>(statusCodeForReceipt,ProgressMessageCode.DeliveredNoConfirmation).In(ProgressMessageCode.ErrorConfirmed
							,ProgressMessageCode.ErrorConfirmedByDeliveryReceipt,ProgressMessageCode.UnknownStatusCode))
						{//These ProgressMessageCodes can be encapsulated into a general "delivery error" message for the user.
							return "The text message delivery failed, most likely due to the recipient phone being off or not in a valid network area.  Please try again.";
						}
						else {
							return "The text message delivery failed, for the reason: ";
						}
					}
					//END Zipwhip error codes, BEGIN Broadcaster error codes.
					else if(Enum.IsDefined(typeof(BroadcasterErrorCodes),statusCodeForReceipt)) {
						return "The text message was terminated by our message delivery service and never sent.  "
							+"Please try again or contact support. SMS error:"+((BroadcasterErrorCodes)statusCodeForReceipt).ToString();
					}
					//END Broadcast error codes, BEGIN unkonwn error codes.
					return "An unexpected error occured while trying to deliver your text message, please try again.  "
						+"The text message was terminated by MeldaRel and may not have been sent.  ";
				}
				//Our API is failing us, look for the non-existant error-check above!
				return "Unexpected Error: We have not developed a custom error message for this, if you are seeing this error message it's our fault, please report "
					+"this error to support@MeldaRel.com!";
			}
			catch(Exception) {
				//It's fine, do nothing.
			}
			// This is reached only when building the text throws.
			return "Unexpected transmission error.";
		}

		///<summary>Returns true if the error code would cause it to become a deliverydelayed status instead of delivered/undelivered status.</summary>
		public static bool IsSendError(SMSMTTerminated sMSMTTerminated
			,Dictionary<string,SMSVendor> dictPhoneVendors)
		{
			SMSVendor vendorPlatform;
			// A provider phone missing from the map is treated as having no send error.
			if(!dictPhoneVendors.TryGetValue(sMSMTTerminated.PhoneProv,out vendorPlatform)) {
				return false;//Default should never happen.
			}
			if(vendorPlatform==SMSVendor.Telerivet) {
				// For Telerivet only positive send codes count as send errors, while for Zipwhip
				// only negative ones do.
				if(sMSMTTerminated.StatusCodeForSend>0) {//Hard error
					return true;
				}
			}
			else if(vendorPlatform==SMSVendor.Zipwhip) {
				//Zipwhip SMS Gateway SendErrorCodes https://www.zipwhip.com/dev/web-services/sms-gateway/send-service/#ModifiedSendingType
				if(sMSMTTerminated.StatusCodeForSend<0) {//Hard error
					return true;
				}
			}
			//If we made it here, it was a delivery error and not a send error, or there were no send errors.
			return false;
		}

		///<summary>Returns true if the error code would cause it to become a deliverydelayed status instead of delivered/undelivered status.</summary>
		public static bool IsReceiptError(SMSMTTerminated sMSMTTerminated
			,Dictionary<string,SMSVendor> dictPhoneVendors)
		{
			SMSVendor vendorPlatform;
			if(!dictPhoneVendors.TryGetValue(sMSMTTerminated.PhoneProv,out vendorPlatform)) {
				return false;//Default should never happen.
			}
			if(vendorPlatform==SMSVendor.Telerivet) {
				// For Telerivet, receipt codes 0 and 1 are not errors.
				if(sMSMTTerminated.StatusCodeForReceipt>1) {//Hard error, statuses 2 and 3 are delivery receipts with charge.  Any higher if a true error.
					return true;
				}
			}
			else if(vendorPlatform==SMSVendor.Zipwhip) {
				//5 is Refused because it's the user's fault the message wasn't sent (account out of credits).
				//7 also puts the text message in Blocked status, which means it can be billed along with ChargedNoError status.
				if(sMSMTTerminated.StatusCodeForReceipt.In((int)ProgressMessageCode.ErrorConfirmedByDeliveryReceipt,(int)ProgressMessageCode.Refused,(int)ProgressMessageCode.Blocked))
				{
					return true;
				}
			}
			//If we made it here, it wasn't a delivery error.
			return false;
		}

		public static SMSMTTerminated GetByMessageGuid(string guidMessage) {
			// The GUID is escaped through SOut.String before it goes into the SQL text.
			return SMSMTTerminatedCrud.SelectOne("SELECT * FROM smsmtterminated WHERE GuidMessage='"+SOut.String(guidMessage)+"' LIMIT 1");
		}

		///<summary>Returns dictionary of RegistrationKeyNum: List Terminated.</summary>
		public static Dictionary<long,List<SMSMTTerminated>> GetMessagesForListener() {
			Dictionary<long,List<SMSMTTerminated>> dictReturn=new Dictionary<long,List<SMSMTTerminated>>();
			// This loads only rows not yet transmitted or expired. Messages are grouped by registration key, and each key
			// maps to the list of its messages.
			dictReturn=SMSMTTerminatedCrud.SelectMany("SELECT * FROM smsmtterminated "
				+"WHERE DateTimeTransmit<="+SOut.Date(DateTime.MinValue,true)+" AND DateTimeExpired<="+SOut.Date(DateTime.MinValue,true))
				.GroupBy(x=>x.RegistrationKeyNum)
				.ToDictionary(o=>o.Key,o=>o.ToList());
			return dictReturn;
		}

		public static SMSMTTerminated GetOne(long sMSNexmoMTTerminatedNum) {
			return SMSMTTerminatedCrud.SelectOne(sMSNexmoMTTerminatedNum);
		}

		public static List<SMSMTTerminated> GetByDateRange(DateTime dateFrom, DateTime dateTo, long regKeyNum = 0, int limit = 0) {
			// Both ends of the date range are inclusive.
			string command = "SELECT * FROM smsmtterminated "
				+"WHERE DateTimeEntry>= "+SOut.Date(dateFrom, true)+" AND DateTimeEntry<= "+SOut.Date(dateTo, true);
			// A regKeyNum of 0 or less means no filter on registration key.
			if(regKeyNum > 0) {
				command += " AND RegistrationKeyNum = "+SOut.Long(regKeyNum);
			}
			command += " ORDER BY DateTimeEntry ";
			// A limit of 0 or less means no LIMIT clause is added.
			if(limit > 0) {
				command += "LIMIT " + limit.ToString();
			}
			return SMSMTTerminatedCrud.SelectMany(command);
		}

		public static List<SMSMTTerminated> GetAll() {
			return SMSMTTerminatedCrud.SelectMany("SELECT * FROM smsmtterminated WHERE 1=1");
		}

		public static void Delete(long sMSNexmoMTTerminatedNum) {
			SMSMTTerminatedCrud.Delete(sMSNexmoMTTerminatedNum);
		}
	}
}
