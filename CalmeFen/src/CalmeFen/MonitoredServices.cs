/*
 * Monitors the health of stored services: it loads active monitoredservice rows, attaches the URLs
 * each service type should be probed at, runs a probe per service type in parallel, and records
 * each result as a monitoredstatus row while advancing the service's LastCheck and LastGoodCheck
 * times. CheckInternalServices drives the internal path through CheckServices and _CheckService,
 * which picks a _Check method by ServiceType. Many of those methods fall back to the matching
 * _Get...Url helper when ListUrls is empty, but several refuse to do so for externally sourced
 * services. UpdateServiceStatus takes results reported by outside checkers. UpdateFromWeb and
 * TakeResponsibilityForAll change ownership and status notes. All browser-based page probes share
 * one lock, so they run one at a time even though the checks themselves run in parallel.
 */
using DentalCodes;
using CodeBase;
using DataConnectionBase;
using Newtonsoft.Json;
using WeldaNex;
using WeldaNex.localhost;
using CalmeFen;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace CalmeFen {
	public class MonitoredServices {
		#region Get Methods
		/// <summary>
		/// Shared by every call of the single-url _CheckWebPage, so at most one WebBrowser probe
		/// runs at once even when CheckServices runs many checks on parallel threads.
		/// </summary>
		private static object _lockObjectForCheck = new object();

		/// <summary>
		/// Only active rows are returned, ordered by ServiceType and then by name regardless of
		/// case, so "alpha" and "Beta" sort as a, b.
		/// </summary>
		public static List<MonitoredService> GetAll() {
			return MonitoredServiceCrud.SelectMany("SELECT * FROM monitoredservice WHERE ServiceIsActive=1 ORDER BY ServiceType,LOWER(ServiceName)");
		}

		/// <summary>
		/// Builds the list shown to viewers: active services with their probe URLs and responsible
		/// employee name, plus the status row of each service whose latest check was not good.
		/// </summary>
		public static List<MonitoredService> GetStatuses() {
			List<MonitoredService> listMonitoredServices=GetAll();
			// URLs are set before the status lookup. A status row found below replaces the error
			// status that _SetUrls leaves on a service whose URL lookup failed.
			_SetUrls(listMonitoredServices);
			listMonitoredServices.ForEach(x=>x.SetResponsibleEmployeeName());
			// Whenever a check is Good, LastGoodCheck is set to the same time as LastCheck. So
			// LastCheck differing from LastGoodCheck means the newest check was not good, and only
			// those services need their last status row loaded.
			List<MonitoredService> listServicesWithPossibleLastStatus=listMonitoredServices.Where(x => x.LastCheck.Year>1880 && x.LastCheck!=x.LastGoodCheck).ToList();
			if (listServicesWithPossibleLastStatus.Count==0) {
				return listMonitoredServices;
			}
			List<string> listLastStatusClauses=new List<string>();
			// Starts at MaxValue so that the first service's LastCheck always becomes the minimum.
			DateTime dateTimeMin=DateTime.MaxValue;
			foreach (MonitoredService service in listServicesWithPossibleLastStatus) {
				listLastStatusClauses.Add("(FKey="+SOut.Long(service.MonitoredServiceNum)+" AND FKeyType='"+SOut.String(FKeyTypeHM.Service.ToString())+"' AND DateTimeStatus="+SOut.DateT(service.LastCheck)+")");
				dateTimeMin=ODMathLib.Min(dateTimeMin,service.LastCheck);
			}
			// One query serves all services: it ORs an exact (FKey, type, time) match per service
			// and also pulls every status newer than the earliest LastCheck. The exact matching is
			// then done in memory below.
			List<MonitoredStatus> listAllStatus=MonitoredStatusCrud.SelectMany("SELECT * FROM monitoredstatus WHERE ("+string.Join(" OR ",listLastStatusClauses)+") OR DateTimeStatus > "+SOut.DateT(dateTimeMin));
			foreach (MonitoredService service in listServicesWithPossibleLastStatus) {
				// The match is by FKey and exact DateTimeStatus only. If no row matches,
				// LastStatus keeps whatever _SetUrls left, which is either its prior value or an
				// error status.
				MonitoredStatus lastStatus=listAllStatus.FirstOrDefault(x => x.FKey==service.MonitoredServiceNum && x.DateTimeStatus==service.LastCheck);
				if(lastStatus!=null){
					service.LastStatus=lastStatus;
				}
			}
			return listMonitoredServices;
		}

		///<summary>Sets the urls to check for all services passed in.</summary>
		private static void _SetUrls(List<MonitoredService> listServices) {
			// A failure while building one service's URLs is caught per service. That service ends
			// up with an empty URL list and an error status, and the loop goes on to the rest.
			foreach (MonitoredService service in listServices) {
				try {
					// Service types not listed here, such as Database or Broadcaster, keep their
					// current ListUrls because their checks do not read from it.
					switch (service.ServiceType) {
						case ServiceTypeEnum.ConfirmationPortal:
							service.ListUrls=new List<string>{_GetConfirmationPortalEServiceUrl()};
							break;
						case ServiceTypeEnum.CustomerUpdatesService:
							service.ListUrls=new List<string>{_GetCustomerUpdatesServiceUrl()};
							break;
						case ServiceTypeEnum.MobileWeb:
							// The true and false arguments ask for the latest beta and non-beta
							// versions, so both deployed versions are probed.
							service.ListUrls=new List<string>{_GetLatestAvailableEServiceUrl(eServiceCode.MobileWeb,true),_GetLatestAvailableEServiceUrl(eServiceCode.MobileWeb,false)};
							break;
						case ServiceTypeEnum.PatientPortal:
							service.ListUrls=new List<string>{_GetLatestAvailableEServiceUrl(eServiceCode.PatientPortal,true),
																_GetLatestAvailableEServiceUrl(eServiceCode.PatientPortal,false)};
							break;
						case ServiceTypeEnum.ProxyService:
							service.ListUrls=_GetProxyServiceUrls(service);
							break;
						case ServiceTypeEnum.SignupPortal:
							service.ListUrls=new List<string>{_GetSignupPortalEserviceUrl()};
							break;
						case ServiceTypeEnum.SmsRESTWebhook:
							service.ListUrls=new List<string> { _GetSmsRESTWebhookEServiceUrl(service) };
							break;
						case ServiceTypeEnum.UrlRedirect:
							// Index order matters: _CheckUrlRedirect reads element 0 as the
							// redirect to request and element 1 as the lander base URL the
							// redirect must start with.
							service.ListUrls=new List<string>{_GetConfirmationPortalEServiceUrl(),DataAction.GetEServices(() => WebServiceLanderProxy.GetLanderServiceUrl(true))};
							break;
						case ServiceTypeEnum.WebForms:
							service.ListUrls=new List<string>{_GetWebFormUrl()};
							break;
						case ServiceTypeEnum.WebLander:
							service.ListUrls=new List<string>{_GetWebLanderUrl()};
							break;
						case ServiceTypeEnum.WebSched:
							service.ListUrls=new List<string>{_GetLatestAvailableEServiceUrl(eServiceCode.WebSched,true),_GetLatestAvailableEServiceUrl(eServiceCode.WebSched,false)};
							break;
					}
				}
				catch (Exception ex) {
					Logger.WriteLine(MiscUtils.GetExceptionText(ex),"MonitoredServices");
					service.ListUrls=new List<string>();
					service.LastStatus=new MonitoredStatus {
						ErrorDesc=ex.Message
					};
				}
			}
		}

		#endregion

		#region Insert

		///<summary>Adds a service to monitor.</summary>
		public static MonitoredService AddService(MonitoredService service) {
			// ServiceName is the only field checked before insert. A null or empty name throws and
			// nothing is written.
			if(string.IsNullOrEmpty(service.ServiceName)) {
				throw new Exception("ServiceName must be set.");
			}
			MonitoredServiceCrud.Insert(service);
			return service;
		}

		#endregion

		#region Update

		///<summary>Updates the status for a service from an api call.  Only updates the most recent status and LastCheck fields.</summary>
		public static MonitoredService UpdateServiceStatus(MonitoredService service) {
			// The stored row is the one saved, so only LastCheck and LastGoodCheck change here.
			// Any other field values sent in the request are ignored.
			MonitoredService serviceOld=MonitoredServiceCrud.SelectOne(service.MonitoredServiceNum);
			if(serviceOld==null) {
				throw new Exception("Service not found");
			}
			// Internally sourced services are checked by CheckInternalServices. Reports from
			// outside for those services are refused.
			if(serviceOld.CheckSource==CheckSourceEnum.Internal) {
				throw new Exception("Cannot update services monitored from the HQ server.");
			}
			if(service.LastStatus!=null) {
				service.LastStatus.FKey=service.MonitoredServiceNum;
				service.LastStatus.FKeyType=FKeyTypeHM.Service;
				MonitoredStatusCrud.Insert(service.LastStatus);
				// Max keeps LastCheck from moving backward. If a late report dated 10:00 arrives
				// after one dated 10:05, LastCheck stays 10:05, but the 10:00 status row is still
				// inserted.
				serviceOld.LastCheck=ODMathLib.Max(serviceOld.LastCheck,service.LastStatus.DateTimeStatus);
				if(service.LastStatus.Status==MonitoredStatusEnum.Good) {
					serviceOld.LastGoodCheck=ODMathLib.Max(serviceOld.LastGoodCheck,service.LastStatus.DateTimeStatus);
				}
				// When LastStatus is null nothing is inserted or updated, and the stored row is
				// returned unchanged.
				MonitoredServiceCrud.Update(serviceOld);
			}
			return serviceOld;
		}

		///<summary>Updates the database row with the values in the given service.</summary>
		public static void Update(MonitoredService service) {
			if(string.IsNullOrEmpty(service.ServiceName)) {
				throw new Exception("ServiceName must be set.");
			}
			MonitoredServiceCrud.Update(service);
		}

		///<summary>Updates only specific fields from the web monitor.</summary>
		public static MonitoredService UpdateFromWeb(MonitoredService service,bool doTakeResponsibilityForAll) {
			// Only ResponsibleEmployee, StatusUpdate and StatusUpdateTime are copied from the web
			// request onto the stored row.
			MonitoredService serviceOld=MonitoredServiceCrud.SelectOne(service.MonitoredServiceNum);
			if(serviceOld==null) {
				throw new Exception("Service not found");
			}
			if(!string.IsNullOrEmpty(service.ResponsibleEmployeeName)) {//Web Monitor has an employee selected.
				// The name is resolved to a user. An unknown name throws before anything is saved,
				// including the responsibility change for all services.
				Userod userod=DataAction.GetCustomers(() => Userods.GetUserByName(service.ResponsibleEmployeeName,false));
				if(userod==null) {
					throw new Exception("Employee Name not found");
				}
				serviceOld.ResponsibleEmployee=userod.UserNum;
				// When requested, the same user is also assigned to every active service and to
				// matching alert items. This happens before this row is saved, and that save sets
				// the same employee again.
				if(doTakeResponsibilityForAll) {
					TakeResponsibilityForAll(userod.UserNum);
				}
			}
			else {
				// An empty name from the web monitor clears responsibility by storing 0.
				serviceOld.ResponsibleEmployee=0;
			}
			if(string.IsNullOrEmpty(service.StatusUpdate)) {//no status update for empty/blank statuses
				// Clearing the status text also clears its timestamp. Resending unchanged text
				// keeps the original time, and only new text stamps the current time. For example,
				// sending "Investigating" twice keeps the first time.
				serviceOld.StatusUpdateTime=DateTime.MinValue;
			}
			else if(serviceOld.StatusUpdate!=service.StatusUpdate) {//status changed
				serviceOld.StatusUpdateTime=DateTime.Now;
			}
			serviceOld.StatusUpdate=service.StatusUpdate;
			MonitoredServiceCrud.Update(serviceOld);
			return serviceOld;
		}

		///<summary>Makes the user with the given UserNum responsible for all active services and notes.</summary>
		public static void TakeResponsibilityForAll(long userNum) {
			//services
			DataCore.NonQ("UPDATE monitoredservice SET ResponsibleEmployee = "+SOut.Long(userNum)+" WHERE ServiceIsActive=1",new OdSqlParameter[0]);
			//notes
			DataCore.NonQ(@"UPDATE alertitem AS alert
				LEFT JOIN alertsub ON alertsub.AlertSubNum=alert.AlertSubNum
				LEFT JOIN alertcategory ON alertcategory.AlertCategoryNum=alertsub.AlertCategoryNum
				SET alert.UserNum="+SOut.Long(userNum)+@"
				WHERE alert.ItemOrder = 99999
				AND alertcategory.IsHQCategory=0",new OdSqlParameter[0]);
		}
		#endregion

		#region Delete

		///<summary>Deletes a service.</summary>
		public static void DeleteService(long monitoredServiceNum) {
			// Removes only the service row. The method does not touch the monitoredstatus rows
			// that reference it.
			MonitoredServiceCrud.Delete(monitoredServiceNum);
		}

		#endregion

		#region Miscellaneous Methods
		/// <summary>
		/// Returns true if the service type is Database or DatabaseReplication.
		/// </summary>
		public static bool IsDatabase(MonitoredService service) {
			return service.ServiceType.In(ServiceTypeEnum.Database,ServiceTypeEnum.DatabaseReplication);
		}

		///<summary>Checks all internal services and logs the result.</summary>
		public static void CheckInternalServices() {
			// Only active services whose CheckSource is Internal are checked here. External
			// services get their status through UpdateServiceStatus.
			List<MonitoredService> listInternalServices=MonitoredServiceCrud.SelectMany("SELECT * FROM monitoredservice WHERE ServiceIsActive=1 AND CheckSource='"+SOut.String(CheckSourceEnum.Internal.ToString())+"' ORDER BY ServiceType,LOWER(ServiceName)");
			// Runs on a worker thread once per service. Each call touches only its own service
			// object, then saves the service and inserts a new status row stamped with the
			// completion time.
			Action<MonitoredStatusEnum,string,MonitoredService> onCheckComplete=new Action<MonitoredStatusEnum,string,MonitoredService>(
				(MonitoredStatusEnum status,string error,MonitoredService service) => {
					MonitoredStatus monStatus=new MonitoredStatus{FKey=service.MonitoredServiceNum,FKeyType=FKeyTypeHM.Service,
						Status=status,ErrorDesc=error,DateTimeStatus=DateTime.Now};
					// Max keeps the stored check times from going backward, and LastGoodCheck is
					// moved only on a Good result, which keeps the LastCheck/LastGoodCheck
					// comparison in GetStatuses meaningful.
					service.LastCheck=ODMathLib.Max(service.LastCheck,monStatus.DateTimeStatus);
					if(monStatus.Status==MonitoredStatusEnum.Good) { 
						service.LastGoodCheck=ODMathLib.Max(service.LastGoodCheck,monStatus.DateTimeStatus);
					}
					MonitoredServiceCrud.Update(service);
					MonitoredStatusCrud.Insert(monStatus);
				});
			// Internal checks are not retried, so a single non-Good result is recorded as is.
			CheckServices(listInternalServices,false,onCheckComplete);
		}

		///<summary>Checks the passed in services in parallel.
		///Runs the callback function for each service after it is completed from within a separate thread, so the callback function must be thread-safe.
		///</summary>
		public static void CheckServices(List<MonitoredService> listServices,bool doRetryFailed,Action<MonitoredStatusEnum,string,MonitoredService> onCheckComplete) {
			List<Action> listCheckActions=new List<Action>();
			foreach(MonitoredService service in listServices) {
				// Each closure captures its own service through the foreach variable, so parallel
				// runs do not share a service.
				listCheckActions.Add(() => {
					string error;
					MonitoredStatusEnum status=_CheckService(service,out error);
					// When retrying, a non-Good first result, Down or Unknown, triggers exactly
					// one more attempt. Only the second result and its error reach the callback.
					if(doRetryFailed && status!=MonitoredStatusEnum.Good) {
						status=_CheckService(service,out error);
					}
					onCheckComplete(status,error,service);
				});
			}
			//Some services take a while to check, so wait up to 2 minutes before aborting.
			ODThread.RunParallel(listCheckActions,TimeSpan.FromMinutes(2),0,e => {
				Logger.WriteError(MiscUtils.GetExceptionText(e),"MonitoredServices");
			});
		}

		///<summary>Checks the given service and returns its status.</summary>
		private static MonitoredStatusEnum _CheckService(MonitoredService service,out string error) {
			// Types without a case fall through with Unknown and an empty error.
			MonitoredStatusEnum status=MonitoredStatusEnum.Unknown;
			error="";
			try {
				switch(service.ServiceType) {
					case ServiceTypeEnum.Broadcaster:
						status=_CheckBroadcaster(out error);
						break;
					case ServiceTypeEnum.ConfirmationPortal:
						status=_CheckConfirmationPortal(service,out error);
						break;
					case ServiceTypeEnum.CustomerUpdatesService:
						status=_CheckCustomerUpdatesService(service,out error);
						break;
					case ServiceTypeEnum.eConnectorHQ:
						status=_CheckOpenDentalEServiceHQ(out error);
						break;
					case ServiceTypeEnum.Database:
						status=_CheckDatabase(service,out error);
						break;
					case ServiceTypeEnum.DatabaseReplication:
						status=_CheckDatabaseReplication(service,out error);
						break;
					case ServiceTypeEnum.FHIRHQ:
						status=_CheckFhirHQEService(out error);
						break;
					case ServiceTypeEnum.MiddleTierHQ:
						status=_CheckMiddleTierHQ(out error);
						break;
					case ServiceTypeEnum.MobileWeb:
						status=_CheckMobileWeb(service,out error);
						break;
					case ServiceTypeEnum.ZenveLinalServiceHQ:
						status=_CheckODServiceHQ(out error);
						break;
					case ServiceTypeEnum.PatientPortal:
						status=_CheckPatientPortal(service,out error);
						break;
					case ServiceTypeEnum.PhoneTrackingServer:
						status=_CheckPhoneTrackingServer(out error);
						break;
					case ServiceTypeEnum.ProxyService:
						status=_CheckProxyService(service,out error);
						break;
					case ServiceTypeEnum.SignupPortal:
						status=_CheckSignupPortal(service,out error);
						break;
					case ServiceTypeEnum.SmsRESTWebhook:
						status = _CheckSmsRESTWebhook(service, out error);
						break;
					case ServiceTypeEnum.StaticWebPage:
						status=_CheckStaticWebPage(service,out error);
						break;
					case ServiceTypeEnum.UrlRedirect:
						status=_CheckUrlRedirect(service,out error);
						break;
					case ServiceTypeEnum.WebForms:
						status=_CheckWebForms(out error);
						break;
					case ServiceTypeEnum.WebLander:
						status=_CheckWebLander(out error);
						break;
					case ServiceTypeEnum.WebSched:
						status=_CheckWebSched(service,out error);
						break;
					case ServiceTypeEnum.WebServiceHQ:
						status=_CheckWebServiceHQ(service.CheckSource,out error);
						break;
				}//end switch
			}
			catch(OutOfMemoryException ex) {
				status=MonitoredStatusEnum.Unknown;
				error=ex.Message;
				Logger.WriteLine(MiscUtils.GetExceptionText(ex),"MonitoredServices");
			}
			catch(Exception ex) {
				// Any other exception thrown by a _Check method, such as a failed connection or
				// download, marks the service Down with the exception message as the error.
				status=MonitoredStatusEnum.Down;
				error=ex.Message;
				Logger.WriteLine(MiscUtils.GetExceptionText(ex),"MonitoredServices");
			}
			return status;
		}

		#region _Check Methods

		///<summary>Checks the confirmation portal page for the expected content.</summary>
		private static MonitoredStatusEnum _CheckConfirmationPortal(MonitoredService service,out string error) {
			string url;
			// An external checker must supply the URL. Only internal checks may build it from the
			// eServices database.
			if(service.ListUrls.IsNullOrEmpty()) {
				if(service.CheckSource==CheckSourceEnum.External) {
					error="Missing urls for confirmation portal to check";
					return MonitoredStatusEnum.Unknown;
				}
				url=_GetConfirmationPortalEServiceUrl();
			}
			else {
				url=service.ListUrls.First();
			}
			List<string> listGoodMessages=new List<string>{ "confirm" };
			List<string> listBadMessages=new List<string>{ "parameter is not valid" };
			// The page passes when its text contains "confirm" and fails when it shows the
			// invalid-parameter message. Both are matched in lower case.
			return _CheckWebPage(url,listGoodMessages,listBadMessages,out error);
		}

		///<summary>Checks the replication status of the MySQL server of the passed in service.</summary>
		private static MonitoredStatusEnum _CheckDatabaseReplication(MonitoredService service,out string error) {
			string decryptedPassword;
			// The stored password must decrypt, or the check reports Unknown without connecting.
			if(!SecureDentalCodes.Decrypt(service.MySQLPasswordObf,out decryptedPassword)) {
				error="Unable to decrypt Password for mySQL user.";
				return MonitoredStatusEnum.Unknown;
			}
			DataTable tableStatus=null;
			try {
				using (DataConnection dcon=new DataConnection(service.MySQLServer,service.MySQLDatabase,service.MySQLUser,decryptedPassword,DatabaseType.MySql)) {
					// The true argument is passed through to GetTable. Any connection or query
					// failure is caught just below and reported as Unknown rather than Down.
					tableStatus=dcon.GetTable("SHOW SLAVE STATUS",true);
				}
			}
			catch(Exception ex) {
				error="Failed to retrieve slave statuses: "+ex.Message;
				return MonitoredStatusEnum.Unknown;
			}
			// An empty result means the server reports no replication setup, which is treated as
			// Unknown, not Down.
			if (tableStatus.Rows.Count==0) {
				error="The database is not setup as a slave.";
				return MonitoredStatusEnum.Unknown;
			}
			// The column value is lower-cased before comparison, so "Yes" counts as running.
			string strValue=tableStatus.Rows[0]["Slave_IO_Running"].ToString().ToLower();
			if (strValue!="yes") {
				error="The database I/O Thread is not running.\r\nValue: "+strValue+". Expecting: yes.";
				strValue=tableStatus.Rows[0]["Slave_IO_State"].ToString();
				// The I/O state is added as a reason only when it is something other than
				// "Connecting to master".
				if(strValue!="Connecting to master") {
					error+="\r\nReason: "+strValue;
				}
				return MonitoredStatusEnum.Down;
			}
			strValue=tableStatus.Rows[0]["Slave_SQL_Running"].ToString().ToLower();
			if (strValue!="yes") {
				error="The database SQL Thread is not running.\r\nValue: "+strValue+". Expecting: yes.";
				strValue=tableStatus.Rows[0]["Last_SQL_Error"].ToString();
				if(strValue!="") {
					error+="\r\nReason: "+strValue;
				}
				return MonitoredStatusEnum.Down;
			}
			strValue=tableStatus.Rows[0]["Seconds_Behind_Master"].ToString();
			// The lag check runs only after both threads are running. For example, a value of 150
			// gives Down, while 100 or less passes.
			if (SIn.Int(strValue,true)>100) {
				error="The database is more than 100 seconds behind the master.\r\nValue: "+strValue+" seconds behind master.";
				return MonitoredStatusEnum.Down;
			}
			error="";
			return MonitoredStatusEnum.Good;
		}

		///<summary>Checks that the MySQL server of the passed in service can be queried.</summary>
		private static MonitoredStatusEnum _CheckDatabase(MonitoredService service,out string error) {
			string decryptedPassword;
			if(!SecureDentalCodes.Decrypt(service.MySQLPasswordObf,out decryptedPassword)) {
				error="Unable to decrypt Password for mySQL user.";
				return MonitoredStatusEnum.Unknown;
			}
			// Connecting and running a trivial query is the whole test. Any exception propagates
			// to _CheckService and becomes Down.
			using(DataConnection dcon=new DataConnection(service.MySQLServer,service.MySQLDatabase,service.MySQLUser,decryptedPassword,DatabaseType.MySql)) {
				dcon.GetScalar("SELECT 1",true);
			}
			error="";
			return MonitoredStatusEnum.Good;
		}

		private static MonitoredStatusEnum _CheckODServiceHQ(out string error) {
			// Down when the helper reports the service is not running, and Good otherwise.
			bool isRunning=DataAction.GetCustomers(() => AlertItems.IsODServiceRunning());
			if(!isRunning) {
				error="Error monitoring OpenDentalServiceHQ eServices on the web server.";
				return MonitoredStatusEnum.Down;
			}
			error="";
			return MonitoredStatusEnum.Good;
		}

		private static MonitoredStatusEnum _CheckOpenDentalEServiceHQ(out string error) {
			// Only a Critical severity counts as Down. Every other severity is reported as Good.
			eServiceSignalSeverity severity=DataAction.GetCustomers(() => WeldaNex.EServiceSignals.GetListenerServiceStatus());
			if(severity==eServiceSignalSeverity.Critical) {
				error="The eConnector is in a critical state.";
				return MonitoredStatusEnum.Down;
			}
			error="";
			return MonitoredStatusEnum.Good;
		}

		private static MonitoredStatusEnum _CheckFhirHQEService(out string error) {
			string url="http://fhir.hq.example/api/v1/ping";
			using(WebClient client=new WebClient()) {
				string result=client.DownloadString(url);
				// Surrounding double quotes are trimmed and case is ignored, so a body of
				// "\"Success\"" passes. Any other body is returned as the error.
				if(result.Trim(new char[] { '"' }).ToLower()!="success") {
					error=result;
					return MonitoredStatusEnum.Down;
				}
			}
			error="";
			return MonitoredStatusEnum.Good;
		}

		///<summary>Checks the signup portal is available.</summary>
		private static MonitoredStatusEnum _CheckSignupPortal(MonitoredService service,out string error) {
			string url;
			if(service.ListUrls.IsNullOrEmpty()) {
				if(service.CheckSource==CheckSourceEnum.External) {
					error="Missing urls for signup portal to check";
					return MonitoredStatusEnum.Unknown;
				}
				url=_GetSignupPortalEserviceUrl();
			}
			else {
				url=service.ListUrls.First();
			}
			// The success text is "payment" and the failure text is the invalid-parameter message,
			// both matched in lower case by _CheckWebPage.
			List<string> listGoodMessages=new List<string>{ "payment" };//We expect the patient to go on to the next step in the checkout process.
			List<string> listBadMessages=new List<string>{ "parameter is not valid" };
			return _CheckWebPage(url,listGoodMessages,listBadMessages,out error);
		}

		private static string _GetSignupPortalEserviceUrl() {
			// The constant arguments are passed unchanged to BuildSignupPortalUrl to produce a
			// fixed signup portal link.
			return DataAction.GetEServices(() => WebServiceLanderProxy.BuildSignupPortalUrl(14997,SignupPortalPermission.FullPayment,0,"E"));
		}

		private static MonitoredStatusEnum _CheckMobileWeb(MonitoredService service,out string error) {
			List<string> listGoodMessages=new List<string> { "everything looks good" };
			List<string> listBadMessages=new List<string> { "parameter is not valid" };
			if(service.ListUrls.IsNullOrEmpty()) {
				if(service.CheckSource==CheckSourceEnum.External) {
					error="Missing urls for mobile web to check";
					return MonitoredStatusEnum.Unknown;
				}
				// Internal checks build the beta and non-beta URLs here and store them on the
				// service, so later reads of ListUrls see them.
				service.ListUrls=new List<string> { _GetLatestAvailableEServiceUrl(eServiceCode.MobileWeb,true),_GetLatestAvailableEServiceUrl(eServiceCode.MobileWeb,false) };
			}
			// Each URL is probed in turn, and the combined status follows the rules in the list
			// overload of _CheckWebPage.
			return _CheckWebPage(service.ListUrls,listGoodMessages,listBadMessages,out error);
		}

		///<summary>Checks that the MiddleTierHQ web service responds.</summary>
		private static MonitoredStatusEnum _CheckMiddleTierHQ(out string error) {
			string url="https://middletier.hq.example/ServiceMain.asmx";
			string result;
			using(WebClient client=new WebClient()) {
				client.Headers.Add(HttpRequestHeader.ContentType,"text/xml; charset=utf-8");
				try {
					// An empty POST is sent on purpose. Any reply, even an error, shows whether
					// the SOAP endpoint is answering.
					result=Encoding.Default.GetString(client.UploadData(url,new byte[0]));
				}
				catch(WebException ex) {
					// For error status codes, the response body is still read from the exception,
					// so a SOAP fault returned with an error code still counts as the service
					// responding.
					using(StreamReader reader=new StreamReader(((HttpWebResponse)ex.Response).GetResponseStream())) {
						result=reader.ReadToEnd();
					}
				}
				// The check passes when the reply mentions "soap" in any case. Otherwise the raw
				// reply becomes the error text.
				if(!result.ToLower().Contains("soap")) {
					error=result;
					return MonitoredStatusEnum.Down;
				}
			}
			error="";
			return MonitoredStatusEnum.Good;
		}

		private static MonitoredStatusEnum _CheckPatientPortal(MonitoredService service,out string error) {
			List<string> listGoodMessages=new List<string> { "everything might be okay" };
			List<string> listBadMessages=new List<string> { "parameter is not valid" };
			// Unlike most other checks, there is no External guard here: missing URLs are always
			// rebuilt from the latest beta and non-beta versions.
			if(service.ListUrls.IsNullOrEmpty()) {
				service.ListUrls=new List<string> { _GetLatestAvailableEServiceUrl(eServiceCode.PatientPortal,true),_GetLatestAvailableEServiceUrl(eServiceCode.PatientPortal,false) };
			}
			return _CheckWebPage(service.ListUrls,listGoodMessages,listBadMessages,out error);
		}

		///<summary>listSuccessMessages and listErrorMessages are all lower case.</summary>
		private static MonitoredStatusEnum _CheckWebPage(List<string> listUrls,List<string> listSuccessMessages,List<string> listErrorMessages,out string error) {
			error="";
			MonitoredStatusEnum status=MonitoredStatusEnum.Good;
			foreach(string uri in listUrls) {
				string errorTemp;
				MonitoredStatusEnum statusTemp=_CheckWebPage(uri,listSuccessMessages,listErrorMessages,out errorTemp);
				// Every URL's error text is appended on its own line, whatever its status.
				error=error.AppendLine(errorTemp);
				if(statusTemp==MonitoredStatusEnum.Down) {
					status=MonitoredStatusEnum.Down;//If at least one url is down, overall status is down.
				}
				if(statusTemp==MonitoredStatusEnum.Unknown && status!=MonitoredStatusEnum.Down) {
					status=MonitoredStatusEnum.Unknown;//If one is unknown and previous are up then set the status as unknown.
				}
			}
			return status;
		}

		private static string _GetLatestAvailableEServiceUrl(eServiceCode eService,bool isBeta) {
			// Only Major, Minor and Build are used. For example, version 21.3.5 for MobileWeb
			// produces lander + "/MobileWeb/21.3.5/MobileWeb/MobileWeb/".
			Version versionLatest=DataAction.GetEServices(() => EServiceVersions.GetLatestVersion(eService,isBeta));
			string service=eService.ToString();
			string version=versionLatest.Major.ToString()+"."+versionLatest.Minor.ToString()+"."+versionLatest.Build.ToString();
			string url=DataAction.GetEServices(() => WebServiceLanderProxy.GetLanderServiceUrl(true));
			return url+"/"+service+"/"+version+"/"+service+"/"+service+"/";
		}

		///<summary>Checks the SMS REST webhook heartbeat.</summary>
		private static MonitoredStatusEnum _CheckSmsRESTWebhook(MonitoredService service, out string error) {
			error="";
			string uri;
			// There is no External guard here: without a URL, the heartbeat address is chosen by
			// build type and check source.
			if(service.ListUrls.IsNullOrEmpty()) {
				uri=_GetSmsRESTWebhookEServiceUrl(service);
			}
			else {
				uri=service.ListUrls.First();
			}
			using(WebClient client=new WebClient()) {
				string result=client.DownloadString(uri);
				// Any body containing "success", ignoring case, passes. Otherwise the body is
				// returned as the error, and download failures become Down through _CheckService.
				if(!result.ToLower().Contains("success")) {
					error=result;
					return MonitoredStatusEnum.Down;
				}
			}
			return MonitoredStatusEnum.Good;
		}

		private static string _GetSmsRESTWebhookEServiceUrl(MonitoredService service) {
			string uri="https://webhooks.hq.example/api/v1/webhooks/heartbeat";
			// Debug builds and internal checks use the internal host. Only external checks in
			// release builds use the public one.
			if(ODBuild.IsDebug() || service.CheckSource==CheckSourceEnum.Internal) {
				uri="https://webhooks-internal.hq.example/api/v1/webhooks/heartbeat";
			}
			return uri;
		}

		///<summary>Will download the contents of the static web page.</summary>
		private static MonitoredStatusEnum _CheckStaticWebPage(MonitoredService service,out string error) {
			using(WebClient client=new WebClient()) {
				// Only reachability is tested. The content is discarded, and any download error
				// becomes Down in _CheckService.
				client.DownloadString(service.WebPage);
			}
			error="";
			return MonitoredStatusEnum.Good;
		}

		///<summary>Checks that the redirect url points to the lander service and has a redirect_to parameter.</summary>
		private static MonitoredStatusEnum _CheckUrlRedirect(MonitoredService service,out string error) {
			error="";
			string uri;
			string eServiceUrl;
			if(service.ListUrls.IsNullOrEmpty()) {
				if(service.CheckSource==CheckSourceEnum.External) {
					error="Missing urls for URL redirect to check";
					return MonitoredStatusEnum.Unknown;
				}
				uri=_GetConfirmationPortalEServiceUrl();
				eServiceUrl=DataAction.GetEServices(() => WebServiceLanderProxy.GetLanderServiceUrl(true));
			}
			else {
				uri=service.ListUrls.First();
				// Relies on the two-element order set in _SetUrls: the redirect first, then the
				// lander base URL.
				eServiceUrl=service.ListUrls[1];
			}
			HttpWebRequest request=(HttpWebRequest)WebRequest.Create(uri);
			// A HEAD request with auto-redirect turned off returns the redirect response itself,
			// so its Location header can be inspected instead of the final page.
			request.Method="HEAD";
			request.AllowAutoRedirect=false;
			using(HttpWebResponse resp=(request.GetResponse() as HttpWebResponse)) {
				if(resp==null) {
					error="Unable to find URL redirect for: "+uri+".\r\nPlease verify the redirect is setup correctly";
					return MonitoredStatusEnum.Down;
				}
				string redirectUrl=resp.GetResponseHeader("location");
				//The redirect_to param must have a value and URL must start with the proper HQ url
				if(!redirectUrl.ToLower().StartsWith(eServiceUrl.ToLower()) || !redirectUrl.ToLower().Contains("redirect_to=")) {
					error="Invalid redirect URL found: "+redirectUrl+".\r\nPlease verify the redirect is setup correctly";
					return MonitoredStatusEnum.Down;
				}
			}
			return MonitoredStatusEnum.Good;
		}

		///<summary>Builds the confirmation portal url from the confirmation patient in the eServices database.</summary>
		private static string _GetConfirmationPortalEServiceUrl() {
			string command="SELECT ConfirmAppsChartNum FROM eservicesetup";
			// Reads a single scalar from the eServices database. An empty result throws below,
			// which gives Down inside a check, or an empty URL list inside _SetUrls.
			string confirmappPatNum=DataAction.GetEServices<string>(() => DataCore.GetScalar(command));
			if(string.IsNullOrEmpty(confirmappPatNum)) {
				throw new Exception("No Patnum found for confirmation portal service.");
			}
			return "https://confirmapp.hq.example/?token="+WebServiceLanderProxy.BuildConfirmationShortUrl(confirmappPatNum,true);
		}

		private static MonitoredStatusEnum _CheckCustomerUpdatesService(MonitoredService service,out string error) {
			error="";
			// Service1 is used as a web service proxy whose Url is pointed at the chosen endpoint
			// before the call.
			Service1 custUpdatesService=new Service1();
			if(service.ListUrls.IsNullOrEmpty()) {
				if(service.CheckSource==CheckSourceEnum.External) {
					error="Missing urls for customer updates to check";
					return MonitoredStatusEnum.Unknown;
				}
				custUpdatesService.Url=_GetCustomerUpdatesServiceUrl();
			}
			else {
				custUpdatesService.Url=service.ListUrls.First();
			}
			string regkey="REGISTRATION_KEY_PLACEHOLDER";
			// Passes when the reply contains "valid response", ignoring case. On failure the error
			// text stays empty.
			if(!custUpdatesService.RequestCustomerID(regkey).ToLower().Contains("valid response")) {
				return MonitoredStatusEnum.Down;
			}
			else {
				return MonitoredStatusEnum.Good;
			}
		}

		private static string _GetCustomerUpdatesServiceUrl() {
			// The URL comes from the CustomerUpdatesURL preference in the customers database.
			return DataAction.GetCustomers(() => PrefC.GetString(PrefName.CustomerUpdatesURL));
		}

		///<summary>Tries to make a connection to each proxy url of the service.</summary>
		private static MonitoredStatusEnum _CheckProxyService(MonitoredService service,out string error) {
			error="";
			if(service.ListUrls.IsNullOrEmpty()) {
				if(service.CheckSource==CheckSourceEnum.External) {
					error="Missing urls for proxy service to check";
					return MonitoredStatusEnum.Unknown;
				}
				// Internal checks fill ListUrls from the current proxy instances and keep them on
				// the service.
				service.ListUrls=_GetProxyServiceUrls(service);
			}
			bool isUp=true;//This checks if it's up.
			bool hasTimedOut=false;//This is used to check if any connections timed out.
			foreach(string uri in service.ListUrls) {
				try {
					string serverAddress=uri.Substring(0,uri.LastIndexOf(':'));
					int port=SIn.Int(uri.Substring(uri.LastIndexOf(':')+1),true);
					TcpClient tc=new TcpClient(serverAddress,port);
					tc.Close();
				}
				catch(OutOfMemoryException memEx) {
					error+=memEx.Message+"\r\n";
					hasTimedOut=true;
				}
				catch(Exception ex) {
					error+=ex.Message+"\r\n";
					isUp=false;
				}
			}
			// Internal checks also require at least one proxy instance to come back from
			// GetLeastUsedProxyInstance. A null result or a lookup failure marks the service Down.
			if(service.CheckSource==CheckSourceEnum.Internal) {
				try {
					ProxyInstance instance=DataAction.GetEServices(() => ProxyInstances.GetLeastUsedProxyInstance());
					if(instance == null) {
						throw new Exception("Please add at least one reachable public ProxyInstance for each service");
					}
				}
				catch(Exception ex) {
					error+=ex.Message;
					isUp=false;
				}
			}
			// Down outranks Unknown. For example, one refused connection and one out-of-memory
			// failure give Down.
			if(!isUp) { //Something was wrong with connection.
				return MonitoredStatusEnum.Down;
			}
			else if(hasTimedOut) {
				return MonitoredStatusEnum.Unknown;
			}
			else { //Connection was successful
				return MonitoredStatusEnum.Good;
			}
		}

		///<summary>Returns the urls of all proxy instances in an IP:Port format. The listener used depends on where the check was sourced from.</summary>
		private static List<string> _GetProxyServiceUrls(MonitoredService service) {
			// External checkers probe each instance's immortal listener, while internal ones probe
			// its request listener, both formatted as IP:Port.
			return DataAction.GetEServices(() => ProxyInstances.GetAll()).Select(x => {
				if(service.CheckSource==CheckSourceEnum.External) {
					return x.IPImmortalListener+":"+x.PortImmortalListener.ToString();
				}
				else {
					return x.IPRequestListener+":"+x.PortRequestListener.ToString();
				}
			}).ToList();
		}

		///<summary>Checks that each broadcaster thread has sent a recent signal.</summary>
		private static MonitoredStatusEnum _CheckBroadcaster(out string error) {
			error="";
			// Keeps only broadcaster signals with one of the two listener-message reason codes
			// that were sent by the broadcaster itself.
			List<EServiceSignalHQ> eserviceSignalHQs=DataAction.GetEServices(() => EServiceSignalHQs.GetAllLimitForBroadcastMonitor())
				.Where(x => x.ServiceCode == (int)eServiceCode.Broadcaster)
				.Where(x => x.ReasonCode == (int)BroadcasterEventTypes.CloudRouterReceivedMsgFromListener || x.ReasonCode == (int)BroadcasterEventTypes.CloudRouteriReceivedMsgFromiListener)
				.Where(x => x.RegistrationKeyNum == -1)//signals from the broadcaster have a registrationkeynum of -1
				.ToList();
			bool areAllGood=true;
			string statusError="";
			// For one thread category, it finds the newest matching signal. A missing signal, or
			// one older than ten minutes, marks the check Down and adds a message.
			Action<BroadcasterThreadDefs> actionCheckReasonCategory=(reasonCategory) => {
				EServiceSignalHQ eserviceSignalHQ=eserviceSignalHQs
					.Where(x => x.ReasonCategory == (int)reasonCategory)
					.OrderByDescending(x => x.SigDateTime)
					.FirstOrDefault();
				if(eserviceSignalHQ == null) {
					areAllGood=false;
					statusError+=string.Format("The {0} did not receive a signal from the broadcaster.",reasonCategory);
					return;
				}
				if(DateTime.Now.Subtract(eserviceSignalHQ.SigDateTime) > TimeSpan.FromMinutes(10)) {
					areAllGood=false;
					// Minutes are truncated. A signal 14.8 minutes old reports "by 14 minutes".
					// Messages from several categories are joined without a separator.
					statusError+=string.Format("The {0} has a delayed signal from the broadcaster by {1} minutes.",
						reasonCategory,(int)DateTime.Now.Subtract(eserviceSignalHQ.SigDateTime).TotalMinutes);
				}
			};
			// All five categories are always checked, so the error lists every stale thread, not
			// just the first one found.
			actionCheckReasonCategory(BroadcasterThreadDefs.AccountMaintThread);
			actionCheckReasonCategory(BroadcasterThreadDefs.MOUnsentThread);
			actionCheckReasonCategory(BroadcasterThreadDefs.ReceiptThread);
			actionCheckReasonCategory(BroadcasterThreadDefs.SendMasterThread);
			actionCheckReasonCategory(BroadcasterThreadDefs.TransmitMasterThread);
			if(!areAllGood) {
				error=statusError;
				return MonitoredStatusEnum.Down;
			}
			return MonitoredStatusEnum.Good;
		}
		
		private static MonitoredStatusEnum _CheckWebForms(out string error) {
			List<string> listGoodMessages=new List<string>() { "success" };
			// The failure text is the bare word "parameter", so any page mentioning it counts as
			// an error.
			List<string> listBadMessages=new List<string>() { "parameter" };
			string url=_GetWebFormUrl();			
			return _CheckWebPage(url,listGoodMessages,listBadMessages,out error);
		}

		///<summary>The url to the current webforms eservice.</summary>
		private static string _GetWebFormUrl() {
			return "https://webforms.hq.example/";
		}

		private static MonitoredStatusEnum _CheckWebLander(out string error) {
			string uri=_GetWebLanderUrl();
			// The URL is fixed, and the page must report its parameters as valid to pass.
			List<string> listGoodMessages=new List<string> { "parameters all seem to be valid" };
			List<string> listBadMessages=new List<string> { "parameter does not exist" };
			return _CheckWebPage(uri,listGoodMessages,listBadMessages,out error);
		}

		private static String _GetWebLanderUrl() {
			return "https://lander.hq.example/tools/publiclinks?testPatNum=2959";
		}

		///<summary>Checks the given webpage for a browser object on the form.  listSuccessBrowserMessages are required to be lowercase.  If the message is found then we know the page was loaded correctly.</summary>
		private static MonitoredStatusEnum _CheckWebPage(string url,List<string> listSuccessBrowserMessages,List<string> listErrorBrowserMessages,out string error) {
			// status and threadError are written by the browser thread and read here after it
			// finishes. threadError keeps its starting text unless an error or a timeout replaces
			// it, even when the page passes.
			MonitoredStatusEnum status=MonitoredStatusEnum.Unknown;
			string threadError="Document body was not found on web browser.";
			bool isThreadDone=false;
			// Holding the lock for the whole probe serializes browser checks across the parallel
			// CheckServices threads.
			lock(_lockObjectForCheck) {
				ODThread odThread=new ODThread(o => {
					WebBrowser webBrowser=null;
					try {
						webBrowser=new WebBrowser();
						webBrowser.Navigate(url);
						int timeoutSeconds=10;
						DateTime dateTimeStart=DateTime.Now;
						// Polls for up to 10 seconds until either message set matches. Error text
						// is tested first, but if success text is also present the status ends as
						// Good, while threadError still holds the error text.
						while(status==MonitoredStatusEnum.Unknown && (DateTime.Now-dateTimeStart).TotalSeconds < timeoutSeconds) {
							if(webBrowser.Document!=null && webBrowser.Document.Body!=null && webBrowser.Document.Body.InnerText!=null) {
								string strWebPageInnerText=webBrowser.Document.Body.InnerText.ToLower();
								if(listErrorBrowserMessages.Any(x => strWebPageInnerText.Contains(x))) {
									threadError="Error found on page: "+listErrorBrowserMessages.First(x => strWebPageInnerText.Contains(x))+"\r\nUrl: "+url;
									status=MonitoredStatusEnum.Down;
								}
								if(listSuccessBrowserMessages.Any(x => strWebPageInnerText.Contains(x))) {
									status=MonitoredStatusEnum.Good;
								}
							}
							// DoEvents pumps this thread's messages so the WebBrowser can keep
							// loading while the loop waits.
							Application.DoEvents();
							Thread.Sleep(10);
						}
						// Still Unknown means neither message appeared within the timeout. The URL
						// reached and any page text are logged to help diagnose it.
						if(status==MonitoredStatusEnum.Unknown) {
							threadError="Page load failed due to timeout or due to network issues. Please check url.";
							string logEntry=string.Format("{0}\r\nUrl: {1}\r\nCurrent web browser location: {2}",threadError,url,webBrowser.Url);
							if(webBrowser.Document!=null && webBrowser.Document.Body!=null && webBrowser.Document.Body.InnerText!=null) {
								logEntry+="\r\nInner Text:\r\n"+webBrowser.Document.Body.InnerText;
							}
							Logger.WriteLine(logEntry,"MonitoredServices");
						}
					}
					finally {
						// Set in finally so the waiting caller is released even if the browser
						// throws.
						isThreadDone=true;
						webBrowser?.Dispose();
					}
				});
				// The WinForms WebBrowser control must be created on a single-threaded apartment
				// thread, so the worker is set to STA before it starts.
				odThread.SetApartmentState(ApartmentState.STA);
				odThread.AddExceptionHandler(new ODThread.ExceptionDelegate(e => {
					Logger.WriteError(MiscUtils.GetExceptionText(e),"MonitoredServices");
				}));
				odThread.Name="MonitoredServices.cs GetWebStatus url="+url;
				odThread.Start(true);
				// The caller blocks here until the worker sets the flag, which makes the probe
				// synchronous for _CheckService.
				while(!isThreadDone) {
					Thread.Sleep(10);
				}
				try {
					// A zero timeout returns right away. The thread has already finished its work
					// by this point.
					odThread.Join(0);
				}
				catch(Exception ex) {
					Logger.WriteError(MiscUtils.GetExceptionText(ex),"MonitoredServices");
				}
			}
			error=threadError;
			return status;
		}

		///<summary>Checks that the phone tracking server heartbeat is current.</summary>
		private static MonitoredStatusEnum _CheckPhoneTrackingServer(out string error) {
			// Item1 reports whether the heartbeat is valid, and Item2 is the time used for the
			// downtime message.
			ODTuple<bool,DateTime> heartbeat=DataAction.GetCustomers(() => AlertItems.IsPhoneTrackingServerHeartbeatValid(DateTime.MinValue));
			if(!heartbeat.Item1) {
				// The elapsed time is truncated to whole seconds. A heartbeat time 90.7 seconds
				// ago reports "down for 90 seconds".
				error=string.Format("Phone tracking server is down for {0} seconds.",(int)(DateTime.Now - heartbeat.Item2).TotalSeconds);
				return MonitoredStatusEnum.Down;
			}
			error="";
			return MonitoredStatusEnum.Good;
		}

		///<summary>Checks the websched api web application for any errors.</summary>
		private static MonitoredStatusEnum _CheckWebSched(MonitoredService service,out string error) {
			// Here the invalid-parameter page counts as success and "an error has occurred" as
			// failure, which is the reverse of how the other portal checks use that message.
			List<string> listGoodMessages=new List<string> { "parameter is not valid" };
			List<string> listBadMessages=new List<string> { "an error has occurred" };
			if(service.ListUrls.IsNullOrEmpty()) {
				if(service.CheckSource==CheckSourceEnum.External) {
					error="Missing urls for WebSched to check";
					return MonitoredStatusEnum.Unknown;
				}
				service.ListUrls=new List<string> { _GetLatestAvailableEServiceUrl(eServiceCode.WebSched,true),_GetLatestAvailableEServiceUrl(eServiceCode.WebSched,false) };
			}
			return _CheckWebPage(service.ListUrls,listGoodMessages,listBadMessages,out error);
		}

		///<summary>Checks the database connection of the HQ main web service.</summary>
		private static MonitoredStatusEnum _CheckWebServiceHQ(CheckSourceEnum checkSource,out string error) {
			error="";
			string url="https://www.hq.example/WebServiceMainHQ/WebServiceMainHQ.asmx";
			// Debug builds and internal checks use the internal host. Only external checks in
			// release builds call the public address.
			if(ODBuild.IsDebug() || checkSource==CheckSourceEnum.Internal) {
				url="https://webservicemain.hq.example/WebServiceMainHQ/WebServiceMainHQ.asmx";
			}
			string result=WebServiceMainHQProxy.GetWebServiceMainHQInstance(url).TestConnectionDb("OpenDental");
			// The comparison is exact and case-sensitive. Any other reply, including "success", is
			// returned as the error.
			if(result!="Success") {
				error=result;
				return MonitoredStatusEnum.Down;
			}
			return MonitoredStatusEnum.Good;
		}

		#endregion _Check Methods

		#endregion Miscellaneous Methods
	}
}
