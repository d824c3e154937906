/*
 * Retires an SMS phone number: MovePhoneToHistoryAndTransmit archives the phone through
 * MoveToPhoneToHistory, queues a transmission carrying a SetInactive payload when the phone has a
 * registration key, and releases the number at its vendor. The other methods read the history
 * table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalmeFen.Crud;

namespace CalmeFen {
	public class SMSPhoneHistories {

		/// <summary>
		/// Steps run in order with no rollback: if the vendor call throws, the history row is
		/// already inserted, the phone row deleted and any transmission queued.
		/// </summary>
		public static long MovePhoneToHistoryAndTransmit(TableTypes.SMSPhone phone,String reason){
			long retNum=MoveToPhoneToHistory(phone,reason);
			if(phone.RegistrationKeyNum!=0) {
				// The key is reserved first so the same number goes both into the payload and into
				// the row's TransmissionNum.
				long transmissionNum=Transmissions.GetPriKey();
				Transmissions.Insert(new TableTypes.Transmission(){
					RegistrationKeyNum=phone.RegistrationKeyNum
					,TableType=TableTypes.TransmissionTableType.SmsPhone
					,FKeyNum=phone.SMSPhoneNum
					,TransmissionAttempts=0
					,DateTimeEntry=DateTime.Now
					,DateTimeNextRetry=DateTime.Now
					,DateTimeExpiration=DateTime.Now.Add(TimeSpan.FromHours(1))
					,Tag="PhoneCancelled"
					,Dto=SmsPhoneDto.SetInactive(phone.VLN,transmissionNum)
					,TransmissionNum=transmissionNum
				});
			}
			// Vendors other than Nexmo and Zipwhip get no cancel call; Nexmo also takes the
			// country code.
			if(phone.VendorPlatform==SMSVendor.Nexmo){
				Nexmo.NexmoAPI.NumberCancel(phone.CountryCode,phone.VLN);
			}
			else if(phone.VendorPlatform==SMSVendor.Zipwhip) {
				Zipwhip.ZipwhipWrapper.APIInstance.DeleteProvision(phone.VLN);
			}
			return retNum;
		}

		public static long MoveToPhoneToHistory(TableTypes.SMSPhone phone, string reason) {
			TableTypes.SMSPhoneHistory phoneHistory=new TableTypes.SMSPhoneHistory() {
				ClinicNum=phone.ClinicNum,
				CustPatNum=phone.CustPatNum,
				RegistrationKeyNum=phone.RegistrationKeyNum,
				DateTimeActivated=phone.DateTimeActivated,
				DateTimeDisabled=DateTime.Now,
				VLN=phone.VLN,
				Reason=reason,
				CountryCode=phone.CountryCode,
				VendorPlatform=phone.VendorPlatform
			};
			// Insert comes before delete, so a failed insert leaves the phone row in place;
			// returns the history row's key.
			var retNum=Insert(phoneHistory);
			SMSPhones.Delete(phone.SMSPhoneNum);
			return retNum;
		}

		public static long Insert(TableTypes.SMSPhoneHistory sMSNexmoPhoneHistory) {
			return CalmeFen.Crud.SMSPhoneHistoryCrud.Insert(sMSNexmoPhoneHistory);
		}

		public static List<TableTypes.SMSPhoneHistory> GetAll() {
			return CalmeFen.Crud.SMSPhoneHistoryCrud.SelectMany("SELECT * FROM smsphonehistory");
		}

		public static List<TableTypes.SMSPhoneHistory> GetAllByRegKeyNum(long regKeyNum) {
			return CalmeFen.Crud.SMSPhoneHistoryCrud.SelectMany("SELECT * FROM smsphonehistory WHERE RegistrationKeyNum="+DataConnectionBase.SOut.Long(regKeyNum));
		}

		/// <summary>
		/// Loads every history row, then removes duplicate VLNs in memory.
		/// </summary>
		public static List<string> GetDistinctList() {
			return GetAll().Select((x) => { return x.VLN; }).Distinct().ToList();
		}
	}
}
