using DataConnectionBase;
using WeldaNex;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalmeFen
{
	public class Transmissions
	{
		///<summary>Random number generator.</summary>
		private static Random _rand;

		static Transmissions(){
			_rand = new Random();
		}

		public static List<Transmission> GetTransmissionsWaitingToSend(List<long> ignoreRegKeyNums)
		{
			
			// Adding -2 keeps the NOT IN list non-empty so the SQL stays valid when nothing is
			// ignored. This mutates the caller's list, and repeated calls with the same list add
			// another -2 each time.
			ignoreRegKeyNums.Add(-2);//some random not used key
			// At most three pending rows are returned per call, in no particular order.
			return TransmissionCrud.SelectMany("SELECT * FROM transmission WHERE RegistrationKeyNum NOT IN ("+string.Join(",",ignoreRegKeyNums)+") LIMIT 3");

		}

		public static Transmission GetOne(long transmissionNum) {
			
			return TransmissionCrud.SelectOne(transmissionNum);

		}

		public static List<Transmission> GetAll()
		{
			
			return TransmissionCrud.SelectMany("SELECT * FROM transmission");

		}

		///<summary>Gets transmissions for a specific date range.</summary>
		public static List<Transmission> GetByDateRange(DateTime dateFrom,DateTime dateTo,long regKeyNum=0) {
			
			string command="SELECT * FROM transmission "
				+"WHERE DateTimeSent >= "+SOut.Date(dateFrom)+" "
				+"AND DateTimeSent < "+SOut.Date(dateTo.Date.AddDays(1));
			
			// A regKeyNum of zero or less means all registrations.
			if(regKeyNum > 0) {
				command+=" AND RegistrationKeyNum = "+SOut.Long(regKeyNum);
			}
			return TransmissionCrud.SelectMany(command);

		}
				
		public static void CompleteTransmissions(List<Transmission> transmissions,bool isExpired,bool didDtoThrow=false) {
			
			foreach(Transmission transmission in transmissions) {
				CompleteTransmission(transmission,isExpired,didDtoThrow);
			}
		}

		///<summary>Used when there is no transmission, but just the keynum, fkeynum, and table type.</summary>
		public static void CompleteTransmission(long registrationKeyNum,long fKeyNum,TransmissionTableType tableType,bool isExpired,bool didDtoThrow=false) {
			
			Transmission transOne=TransmissionCrud.SelectOne("SELECT * from transmission "
				+"WHERE RegistrationKeyNum="+SOut.Long(registrationKeyNum)
				+" AND FKeyNum="+SOut.Long(fKeyNum)
				+" AND TableType='"+SOut.String(tableType.ToString())+"'"
				+" LIMIT 1");
			if(transOne==null) {
				// A missing row is treated as already completed, so this call does nothing instead
				// of failing.
				return;//Another request already processed it.
			}
			CompleteTransmission(transOne,isExpired,didDtoThrow);
		}

		///<summary>Completes the transmission based on the transmission and the table type and removes the transmission from the database.
		///Each TransmissionTableType may interpret the FKeyNum differently.</summary>
		public static void CompleteTransmission(Transmission transmission,bool isExpired,bool didDtoThrow=false)
		{
			

			// The queue row is deleted before the target record is updated. If the update throws,
			// the transmission is gone and is not retried.
			Delete(transmission.TransmissionNum);
			switch (transmission.TableType) {

				// For the SMS, signal and confirmation types, expired sets DateTimeExpired and
				// otherwise DateTimeTransmit. A missing target record is skipped without error.
				case (TransmissionTableType.SmsFromMobile):
					SMSMOTerminated smsMoTerminated=SMSMOTerminateds.GetOne(transmission.FKeyNum);
					if(smsMoTerminated==null) {
						return;
					}
					if(isExpired) {
						smsMoTerminated.DateTimeExpired=DateTime.Now;
					}
					else {
						smsMoTerminated.DateTimeTransmit=DateTime.Now;
					}
					SMSMOTerminateds.Update(smsMoTerminated);
					return;
				case (TransmissionTableType.SMSNexmoMTTerminated):
					SMSMTTerminated smsMTTerm=SMSMTTerminateds.GetOne(transmission.FKeyNum);
					if(smsMTTerm==null) {
						return;
					}
					SMSMTTerminateds.UpdateTransmission(smsMTTerm,isExpired);
					return;
				case TransmissionTableType.EServiceSignal:
					EServiceSignalHQ eServiceSignalHQ=EServiceSignalHQs.GetOne(transmission.FKeyNum);
					if(eServiceSignalHQ==null) {
						return;
					}
					if(isExpired) {
						eServiceSignalHQ.DateTimeExpired=DateTime.Now;
					}
					else {
						eServiceSignalHQ.DateTimeTransmit=DateTime.Now;
					}
					EServiceSignalHQs.Update(eServiceSignalHQ);
					return;
				case TransmissionTableType.SmsPhone:
					SMSPhone smsPhone=SMSPhones.GetOne(transmission.FKeyNum);
					if(smsPhone==null) {
						return;
					}
					if(isExpired) {
						smsPhone.DateTimeExpired=DateTime.Now;
					}
					else {
						smsPhone.DateTimeTransmit=DateTime.Now;
					}
					SMSPhones.Update(smsPhone);
					return;
				case TransmissionTableType.ConfirmationTerminated:
					ConfirmationTerminated confirmationTerminated=ConfirmationTerminateds.GetOne(transmission.FKeyNum);
					if(confirmationTerminated==null) {
						return;
					}
					if(isExpired) {
						confirmationTerminated.DateTimeExpired=DateTime.Now;
					}
					else {
						confirmationTerminated.DateTimeTransmit=DateTime.Now;
					}
					ConfirmationTerminateds.Update(confirmationTerminated);
					return;
				case TransmissionTableType.ClinicErx:
					// eRx rows are read and written through the customers database context. A
					// thrown DTO is treated like expiry, setting Unknown instead of Enabled.
					DataAction.RunCustomers(() => {
						ClinicErx clinicErx=WeldaNex.ClinicErxs.GetOne(transmission.FKeyNum);
						if(clinicErx==null) {
							return;
						}
						if(isExpired||didDtoThrow) {
							clinicErx.EnabledStatus=ErxStatus.Unknown;
						}
						else {
							clinicErx.EnabledStatus=ErxStatus.Enabled;
						}
						WeldaNex.ClinicErxs.Update(clinicErx);
					});
					return;
				case TransmissionTableType.ProviderErx:
					DataAction.RunCustomers(() => {
						ProviderErx providerErx=WeldaNex.ProviderErxs.GetOne(transmission.FKeyNum);
						if(providerErx==null) {
							return;
						}
						if(isExpired||didDtoThrow) {
							providerErx.IsEnabled=ErxStatus.Unknown;
						}
						else {
							providerErx.IsEnabled=ErxStatus.Enabled;
						}
						WeldaNex.ProviderErxs.Update(providerErx);
					});
					return;
				// An unhandled type throws only after the transmission has already been deleted.
				default:
					//We need to know about it.
					throw new Exception("Unsupported Table Type: "+transmission.TableType.ToString());
			}
		}

		///<summary>Inserts a transmission row into the database. A random primary key is generated if none is set.</summary>
		public static long Insert(Transmission transmitRetry) {
			
			// Zero means unset, so a random key is assigned and inserted explicitly rather than by
			// auto-increment.
			if(transmitRetry.TransmissionNum==0) {
				transmitRetry.TransmissionNum=GetPriKey();
			}
			return TransmissionCrud.Insert(transmitRetry,true);
		}

		public static void Delete(long transmitRetryNum) {
			
			TransmissionCrud.Delete(transmitRetryNum);
		}

		public static void Update(Transmission transmitRetry) {
			
			TransmissionCrud.Update(transmitRetry);
		}

		///<summary>Generates a random primary key. In the unlikely case a random number matches one already in the database, a new random number is generated until it is unique across the database.</summary>
		public static long GetPriKey()
		{
			// Keys start at 20,000,000 and stay just below long.MaxValue.
			long minLong=20000000;//Start at 20,000,000
			long maxLong=9223372034854775807;//aka 9 quintillion
			long range=maxLong-minLong;
			// NextDouble has only 53 bits of precision, so keys are spread coarsely across the
			// range, not over every value.
			long newPriKey=(long)(_rand.NextDouble()*range)+minLong;//Gets a new random between our min and max values.
			// The loop retries until the key is in range and unused on every replication server.
			while(newPriKey==0 || newPriKey<minLong || newPriKey>maxLong || ReplicationServers.KeyInUse("transmission","TransmissionNum",newPriKey)) {
				newPriKey=(long)(_rand.NextDouble()*range)+minLong;
			}
			return newPriKey;
		}
	}
}
