/*
 * Stores service monitoring signals in the eservicesignalhq table and reads them back with fixed
 * filters for heartbeats, listeners, monitors and email alerts. Signals are inserted through
 * Insert, which saves the row and, when a registration key is set, queues a Transmission whose
 * payload comes from EServiceSignalDto.InsertEServiceSignal. InsertSignalForHQ and
 * InsertSignalForCustomer build the row, derive severity and processed state, then pass it to
 * Insert. Heartbeats keep a pair of rows per service and thread that are refreshed in place rather
 * than added each time. Email alert reads are paired with MarkEmailAlertsSent, which stamps the
 * rows so later reads skip them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalmeFen.TableTypes;
using CalmeFen.Crud;
using WeldaNex;
using DataConnectionBase;
using CodeBase;

namespace CalmeFen {
	public class EServiceSignalHQs {

		///<summary>Inserts a listener thread heartbeat.  If a matching heartbeat already exists it is updated, otherwise two heartbeats are inserted.</summary>
		public static void InsertHeartbeatForService(eServiceCode serviceCode,int threadDef) {
			// Takes at most one unignored row for this service and thread with reason 1004 or 1005
			// and severity 2 or 5; the later check still inserts when the found row's severity is
			// not Warning.
			EServiceSignalHQ eServiceSignalHq=Crud.EServiceSignalHQCrud.SelectOne(
				"SELECT * FROM eservicesignalhq WHERE "
				+"ServiceCode="+SOut.Int((int)serviceCode)+" AND "
				+"ReasonCategory="+SOut.Int(threadDef)+" AND "
				+"ReasonCode IN("+SOut.Int(1004)+","+SOut.Int(1005)+") AND "
				+"Ignored="+SOut.Int(0)+" AND "
				+"Severity IN("+SOut.Int(2)+","+SOut.Int(5)+") "
				+DbHelper.LimitWhere(1)
			);
			// With no usable row, two Warning rows are added; otherwise only the found row's
			// timestamp moves forward.
			if(eServiceSignalHq==null || eServiceSignalHq.Severity!=eServiceSignalSeverity.Warning) {
				Crud.EServiceSignalHQCrud.Insert(new EServiceSignalHQ() {
					CustPatNum=-1,
					RegistrationKeyNum=-1,
					ServiceCode=(int)serviceCode,
					ReasonCategory=threadDef,
					ReasonCode=1004,
					Severity=eServiceSignalSeverity.Warning,
					SigDateTime=DateTime.Now,
					IsProcessed=true,
					Description="Listener Thread Heartbeat"
				});
				// The second row is stamped one second after the first, so the pair has distinct
				// times.
				Crud.EServiceSignalHQCrud.Insert(new EServiceSignalHQ() {//Insert twice so that we always have TWO heartbeats to read.
					CustPatNum=-1,
					RegistrationKeyNum=-1,
					ServiceCode=(int)serviceCode,
					ReasonCategory=threadDef,
					ReasonCode=1004,
					Severity=eServiceSignalSeverity.Warning,
					SigDateTime=DateTime.Now.AddSeconds(1),
					IsProcessed=true,
					Description="Listener Thread Heartbeat b"
				});
			}
			else {//Update
				// Only SigDateTime changes; the row keeps its description, reason code and
				// severity.
				eServiceSignalHq.SigDateTime=DateTime.Now;
				Crud.EServiceSignalHQCrud.Update(eServiceSignalHq);
			}
		}

		///<summary>Returns all eServiceSignalHqs that Monitoring needs to Process to Transmissions.
		///Organizes all returned signals into dictionary where key is CustPatNum.  Limits to signals where ShouldProcess=0.
		///Since there should only ever be (at most) a handful of Registration Keys to a single CustPatNum, we can make a query return all and group together.</summary>
		public static Dictionary<long,List<EServiceSignalHQ>> GetSignalsForListener() {
			Dictionary<long,List<EServiceSignalHQ>> retVal=null;//Guaranteed to not be null by the end of the method.
			// Reads every unignored row whose ShouldProcess is false in a single query, then
			// groups them in memory.
			List<EServiceSignalHQ> listHq=Crud.EServiceSignalHQCrud.SelectMany(
				"SELECT * FROM eservicesignalhq WHERE ShouldProcess="+SOut.Bool(false)+" AND Ignored=0"
			);
			// Groups by CustPatNum, so rows stored with -1 share one key; an empty result gives an
			// empty dictionary, not null.
			retVal=listHq.GroupBy(x => {return x.CustPatNum;}).ToDictionary(o => o.Key,o => {return o.ToList();});
			return retVal;
		}

		///<summary>Inserts an EServiceSignalHQ to the database.  If the signal has a registration key, a transmission is also created to send the signal to that customer.</summary>
		public static long Insert(EServiceSignalHQ eServiceSignalHQ,TimeSpan transmissionRetryDuration) {
			// The row is written before the transmission is built, and EServiceSignalHQNum is read
			// only after this call for both FKeyNum and the return value.
			Crud.EServiceSignalHQCrud.Insert(eServiceSignalHQ);
			// -1 means no customer registration key, as InsertSignalForHQ passes, and then no
			// transmission is queued.
			if(eServiceSignalHQ.RegistrationKeyNum!=-1) {//Create a transmission to notify the customer of the eServiceSignalHQ.
				EServiceSignal eServiceSignal=new EServiceSignal {
					ServiceCode=eServiceSignalHQ.ServiceCode,
					ReasonCategory=eServiceSignalHQ.ReasonCategory,
					ReasonCode=eServiceSignalHQ.ReasonCode,
					Severity=eServiceSignalHQ.Severity,
					Description=eServiceSignalHQ.Description,
					SigDateTime=eServiceSignalHQ.SigDateTime,
					Tag=eServiceSignalHQ.Tag,
					IsProcessed=eServiceSignalHQ.IsProcessed
				};
				// The key is taken before the insert because the serialized payload must already
				// carry it.
				long transmissionNum=Transmissions.GetPriKey();
				Transmissions.Insert(new Transmission(){
					RegistrationKeyNum=eServiceSignalHQ.RegistrationKeyNum,
					TableType=TransmissionTableType.EServiceSignal,
					FKeyNum=eServiceSignalHQ.EServiceSignalHQNum,
					TransmissionAttempts=0,
					DateTimeEntry=DateTime.Now,
					DateTimeNextRetry=DateTime.Now,
					DateTimeExpiration=DateTime.Now.Add(transmissionRetryDuration),
					Tag="Insert",
					Dto=EServiceSignalDto.InsertEServiceSignal(eServiceSignal,transmissionNum),
					TransmissionNum=transmissionNum
				});
			}
			return eServiceSignalHQ.EServiceSignalHQNum;
		}

		///<summary>Insert a signal with reasonCode and reasonCategory for HQ monitoring.</summary>
		public static void InsertSignalForHQ(string desc,int reasonCode,int reasonCategory,int serviceCode,string tag) {
			// Uses -1 for the customer and the key and a zero retry span; with key -1, Insert
			// creates no transmission, so the span is unused.
			InsertSignalForCustomer(desc,reasonCode,reasonCategory,serviceCode,tag,-1,-1,TimeSpan.FromDays(0));
		}

		///<summary>Insert a signal with reasonCode and reasonCategory for customer monitoring.</summary>
		public static void InsertSignalForCustomer(string desc,int reasonCode,int reasonCategory,int serviceCode,string tag,long custPatNum,long regKeyNum, TimeSpan transmissionRetryDuration) {
			// Severity comes from the reason code, with None as the fallback when the lookup gives
			// no match.
			EServiceSignalHQ eServiceSignalHq=new EServiceSignalHQ {
				CustPatNum=custPatNum,
				RegistrationKeyNum=regKeyNum,
				Description=desc,
				ReasonCode=reasonCode,
				ReasonCategory=reasonCategory,
				ServiceCode=serviceCode,
				Severity=ErrorCodeSeverities.GetSeverity(reasonCode,eServiceSignalSeverity.None),
				Tag=tag,
				SigDateTime=DateTime.Now
			};
			// Only a Working severity is saved as already processed; any other severity stays
			// unprocessed for the monitors and alert queries.
			eServiceSignalHq.IsProcessed=eServiceSignalHq.Severity==eServiceSignalSeverity.Working;
			EServiceSignalHQs.Insert(eServiceSignalHq,transmissionRetryDuration);
		}

		public static void Delete(long eServiceSignalHQNum) {
			// Deletes by primary key alone; a key with no row changes nothing.
			string command="DELETE FROM eservicesignalhq WHERE EServiceSignalHQNum = "+SOut.Long(eServiceSignalHQNum);
			DataCore.NonQ(command);
		}

		public static EServiceSignalHQ GetOne(long eServiceSignalHQNum) {
			return Crud.EServiceSignalHQCrud.SelectOne(eServiceSignalHQNum);
		}

		public static EServiceSignalHQ GetEServiceMetricsSignal() {
			// Picks one unprocessed row matching fixed reason, service and severity codes; the
			// next four getters follow the same pattern with other codes.
			return EServiceSignalHQCrud.SelectOne("SELECT * FROM eservicesignalhq WHERE ReasonCode="+SOut.Int(1024)+" "
				+"AND ServiceCode="+SOut.Int(1)+" "
				+"AND Severity="+SOut.Int(2)+" "
				+"AND IsProcessed=0");
		}

		/// <summary>
		/// Unlike the single-row getters, this one returns every match and narrows by registration
		/// key.
		/// </summary>
		public static List<EServiceSignalHQ> GetMultiEConnectorSignals(long registrationKeyNum) {
			return EServiceSignalHQCrud.SelectMany("SELECT * FROM eservicesignalhq WHERE ReasonCode="+SOut.Int(1102)+" "
				+"AND ServiceCode="+SOut.Int(11)+" "
				+"AND Severity="+SOut.Int(1)+" "
				+"AND IsProcessed=0 "
				+"AND RegistrationKeyNum="+SOut.Long(registrationKeyNum));
		}

		public static EServiceSignalHQ GetProxyConnectionsSignal() {
			return EServiceSignalHQCrud.SelectOne("SELECT * FROM eservicesignalhq WHERE ReasonCode="+SOut.Int(1103)+" "
				+"AND ServiceCode="+SOut.Int(13)+" "
				+"AND Severity="+SOut.Int(3)+" "
				+"AND IsProcessed=0");
		}

		public static EServiceSignalHQ GetBroadcasterPrefsSignal() {
			return EServiceSignalHQCrud.SelectOne("SELECT * FROM eservicesignalhq WHERE ReasonCode="+SOut.Int(1025)+" "
				+"AND ServiceCode="+SOut.Int(1)+" "
				+"AND Severity="+SOut.Int(2)+" "
				+"AND IsProcessed=0");
		}

		public static EServiceSignalHQ GetEmailMonitorSignal() {
			return EServiceSignalHQCrud.SelectOne("SELECT * FROM eservicesignalhq WHERE ReasonCode="+SOut.Int(1027)+" "
				+"AND ServiceCode="+SOut.Int(1)+" "
				+"AND Severity="+SOut.Int(2)+" "
				+"AND IsProcessed=0");
		}

		public static EServiceSignalHQ GetBroadcastMonitorCacheSignal() {
			return EServiceSignalHQCrud.SelectOne("SELECT * FROM eservicesignalhq WHERE ReasonCode="+SOut.Int(1101)+" "
				+"AND ServiceCode="+SOut.Int(1)+" "
				+"AND Severity="+SOut.Int(2)+" "
				+"AND IsProcessed=0");
		}

		public static List<EServiceSignalHQ> GetCustomerHeartbeatSignals() {
			// Also fixes ReasonCategory and returns all matching rows.
			return EServiceSignalHQCrud.SelectMany("SELECT * FROM eservicesignalhq WHERE ReasonCode="+SOut.Int(1026)+" "
				+"AND ReasonCategory="+SOut.Int(1031)+" "
				+"AND ServiceCode="+SOut.Int(1)+" "
				+"AND Severity="+SOut.Int(2)+" "
				+"AND IsProcessed=0");
		}

		///<summary>Passing in null value lets you get all EServiceSignalHQ, use at your own risk.</summary>
		public static List<EServiceSignalHQ> GetAll(List<long> listEServiceSignalHQNums=null) {
			string command="SELECT * FROM eservicesignalhq";
			// A null or empty list leaves the WHERE off, so the whole table is read.
			if(listEServiceSignalHQNums!=null && listEServiceSignalHQNums.Count>0) {
				// The numbers are joined straight into the IN list; each is a long, so only digits
				// and a minus sign appear.
				command+=" WHERE EServiceSignalHQNum IN("+string.Join(",",listEServiceSignalHQNums)+")";
			}
			return Crud.EServiceSignalHQCrud.SelectMany(command);
		}

		public static List<EServiceSignalHQ> GetAllLimitForBroadcastMonitor() {
			// SQL evaluates AND before OR, so rows with reason 1004 or 1005 come back whatever
			// their IsProcessed and Severity values.
			return Crud.EServiceSignalHQCrud.SelectMany("SELECT * FROM eservicesignalhq WHERE IsProcessed="+SOut.Bool(false)+" "
				+"AND Severity IN("+SOut.Int(3)+","+SOut.Int(4)+","+SOut.Int(5)+") "
				+"OR ReasonCode="+SOut.Int(1004)+" "
				+"OR ReasonCode="+SOut.Int(1005));
		}

		public static List<EServiceSignalHQ> GetForEmailAlerts() {
			// Returns unprocessed rows with ShouldProcess 0 or 2 that are severity 2 with no error
			// email time or severity 1 with no normal email time.
			return EServiceSignalHQCrud.SelectMany("SELECT * FROM eservicesignalhq WHERE IsProcessed=0 "
				+"AND (ShouldProcess=0 "
				+"OR ShouldProcess=2) "
				+"AND ((Severity=2 "
				+"AND DateTimeErrorEmailSent='0001-01-01') "
				+"OR (Severity=1 "
				+"AND DateTimeNormalEmailSent='0001-01-01'))");
		}

		///<summary>Does a simple update, no RemotingRole check.</summary>
		public static void Update(EServiceSignalHQ eServiceSignalHQ) {
			// Writes every column of the row through the Crud layer.
			Crud.EServiceSignalHQCrud.Update(eServiceSignalHQ);
		}

		public static void MarkEmailAlertsSent(List<EServiceSignalHQ> listSignals) {
			foreach(EServiceSignalHQ signalHq in listSignals) {
				// Only the error email time is stamped, to the same local clock time used
				// elsewhere in this class.
				signalHq.DateTimeErrorEmailSent=DateTime.Now;
				try {
					EServiceSignalHQs.Update(signalHq);
				}
				catch(Exception ex) {
					// A failed update is swallowed so the remaining signals are still marked; the
					// failed row keeps its new time in memory only.
					ex.DoNothing();
				}
			}
		}

	}
}
