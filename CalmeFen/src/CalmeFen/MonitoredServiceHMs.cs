using CodeBase;
using MySql.Data.MySqlClient;
using CalmeFen.Headmaster;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Hosting;

namespace CalmeFen
{
	public class MonitoredServiceHMs
	{
		private static string fileLastSavedStatus = ODFileUtils.CombinePaths(HostingEnvironment.ApplicationPhysicalPath,
			ResourceStringDecoderSix3.DecodeResourceString(354355711, 1665132764, 1032736107),
			ResourceStringDecoderSix3.DecodeResourceString(1590692666, 1665132742, 1032736119));
		private static string fileLastChecked = ODFileUtils.CombinePaths(HostingEnvironment.ApplicationPhysicalPath,
			ResourceStringDecoderSix3.DecodeResourceString(1144125771, 1665132796, 1032736107),
			ResourceStringDecoderSix3.DecodeResourceString(339048838, 1665132692, 1032736069));

		public static List<MonitoredServiceHM> GetStatuses(Credentials creds, bool doRecheck)
		{
			//Check to see if we need to call CheckAll, if not the file is read and should contain the most recent data
			DateTime lastChecked = DateTime.MinValue;
			ODException.SwallowAnyException(() =>
			{
				lastChecked = DateTime.Parse(File.ReadAllText(fileLastChecked));
			});
			// A missing or unreadable timestamp leaves MinValue, so the elapsed time is huge and a
			// check runs. Otherwise checks run at most every 3 minutes unless doRecheck is set,
			// e.g. last check 2.5 minutes ago returns the current data without checking.
			if (doRecheck || (DateTime.Now - lastChecked).TotalMinutes >= 3)
			{
				CheckAll(creds, false);
			}
			List<MonitoredServiceHM> listRetVal;
			try //Special exception catch in case we can't connect to the headmaster, if so we should return a list of the services and an endpoint how we couldn't connect to HM
			{
				listRetVal = HeadmasterAPI.SendRequest<List<MonitoredService>>(ApiEndpoint.Service_List, HttpMethod.Get, "GeneralUse", new List<MonitoredService>(),
					ResourceStringDecoderSix3.DecodeResourceString(1942462481, 1665132622, 1032736109),
					ResourceStringDecoderSix3.DecodeResourceString(1482500161, 1665132622, 1032736109)).Select(x => (MonitoredServiceHM)x).ToList();
			}
			catch (Exception ex)
			{
				Logger.WriteException(ex, ResourceStringDecoderSix3.DecodeResourceString(1697805378, 1665132658, 1032736121));
				// GetSavedServices is not guarded here, so a missing or unreadable saved file
				// throws out of GetStatuses.
				listRetVal = GetSavedServices();//grab last saved call to show user
				// Internal services are only checked by Headmaster, so when it is unreachable
				// their saved status cannot be trusted and is shown as Unknown. An existing error
				// text is kept.
				foreach(MonitoredServiceHM serviceHM in listRetVal.Where(x => x.CheckSource == CheckSourceEnum.Internal))
				{
					serviceHM.Status = MonitoredStatusEnum.Unknown;
					if (String.IsNullOrEmpty(serviceHM.ErrorDesc))
					{
						serviceHM.ErrorDesc = "Timestamp invalid. Could not connect to headmaster:" + ex.Message;
					}

				}
				
			}
			

			// Down services come first, then Unknown, then the rest, each group sorted by name.
			listRetVal = listRetVal.OrderByDescending(x => x.Status == MonitoredStatusEnum.Down)
				.ThenByDescending(x => x.Status == MonitoredStatusEnum.Unknown)
				.ThenBy(x => x.Name).ToList();
			// The sorted list is saved again, including the Unknown statuses set when Headmaster
			// was unreachable.
			SaveServices(listRetVal);
			return listRetVal;
		}

		//Any service that has a CheckSource of CheckSourceEnum.External will be checked
		public static void CheckAll(Credentials creds,bool doRetryFailed)
		{
			List<MonitoredServiceHM> listServices = null;
			try
			{
				HeadmasterAPI.SendRequest<string>(ApiEndpoint.Service_Check, HttpMethod.Get, "",
					ResourceStringDecoderSix3.DecodeResourceString(1392379426, 1665132634, 1032736109),
					ResourceStringDecoderSix3.DecodeResourceString(254064719, 1665132634, 1032736109),
					ResourceStringDecoderSix3.DecodeResourceString(1740570700, 1665132634, 1032736109));
				listServices = HeadmasterAPI.SendRequest<List<MonitoredService>>(ApiEndpoint.Service_List, HttpMethod.Get, "", new List<MonitoredService>(),
					ResourceStringDecoderSix3.DecodeResourceString(1749707515, 1665132634, 1032736109),
					ResourceStringDecoderSix3.DecodeResourceString(1999216426, 1665132634, 1032736109)).Select(x => ((MonitoredServiceHM)x)).ToList();
			}
			catch(Exception ex) //Special exception catch in case we can't connect to the headmaster, if so we should return a list of the services and an endpoint how we couldn't connect to HM
			{
				Logger.WriteException(ex, ResourceStringDecoderSix3.DecodeResourceString(2018582842, 1665132622, 1032736121));
				listServices = GetSavedServices();
			}

			//We only want to look at external antwhere, Localhost wont have access anyway
			List<MonitoredServiceHM> listExternalServs = listServices.Where(x => x.CheckSource == CheckSourceEnum.External).ToList();
			// Only external services are reset to Unknown before checking, so any service the
			// check never reports back on stays Unknown instead of keeping a stale Up or Down.
			listExternalServs.ForEach(x => x.Status = MonitoredStatusEnum.Unknown);

			MonitoredServices.CheckServices(listExternalServs.Select(x => (MonitoredService)x).ToList(),doRetryFailed, (MonitoredStatusEnum status, string error, MonitoredService service) =>
			{
				// The callback gets the MonitoredService copy made for CheckServices, so the
				// result is matched back to the displayed list by primary key; an unmatched result
				// is dropped.
				MonitoredServiceHM serviceHM = listServices.FirstOrDefault(x => x.PrimaryKey == service.MonitoredServiceNum);
				if (serviceHM == null)
				{
					return;
				}
				serviceHM.Status = status;
				if (status == MonitoredStatusEnum.Good)
				{
					serviceHM.LastGoodCheck = DateTime.Now;
					serviceHM.ErrorDesc = $@"No errors";
				}
				else
				{
					serviceHM.ErrorDesc = error;
				}

				service.LastStatus = new MonitoredStatus()
				{
					DateTimeStatus = DateTime.Now,
					Status = serviceHM.Status,
					ErrorDesc = serviceHM.ErrorDesc
				};

				string jsonContent = Newtonsoft.Json.JsonConvert.SerializeObject(service);
				// A failed status upload is swallowed so one service's send error does not stop
				// the remaining results or the save below.
				ODException.SwallowAnyException(() =>
				{
					HeadmasterAPI.SendRequest<string>(ApiEndpoint.Service_UpdateStatus, HttpMethod.Put, jsonContent,
						ManifestTextReader2.ReadManifestText(1065535490, 222779779, 203734739), service.MonitoredServiceNum.ToString(), "GeneralUse");
				});
			});
			// The list is saved even when Headmaster could not be reached, so the saved file
			// always holds the latest local check results.
			SaveServices(listServices);
			// The timestamp is written only after a check finishes; GetStatuses reads it to decide
			// whether another check is due.
			ODException.SwallowAnyException(() => {
				File.WriteAllText(fileLastChecked, DateTime.Now.ToString());
			});
		}

		//Saves the current list of services. This is used for local use, in case we cant connect to the headmaster and if something changes when connecting to the service.
		private static void SaveServices(List<MonitoredServiceHM> listServices)
		{
			ODException.SwallowAnyException(() =>
			{
				File.WriteAllText(fileLastSavedStatus, Newtonsoft.Json.JsonConvert.SerializeObject(listServices));
			});
			
		}

		//Grabs all the services we last tried to contact to Headmaster. This is a safe call and is meant to be called when we cant contact Headmaster to print back what we last saved
		public static List<MonitoredServiceHM> GetSavedServices()
		{
			// Throws if the file is missing and returns null if it holds the JSON null.
			return Newtonsoft.Json.JsonConvert.DeserializeObject<List<MonitoredServiceHM>>(File.ReadAllText(fileLastSavedStatus));
		}

		//Finds the service with a matching primary key and changes its data to the new one
		public static void UpdateService(Credentials creds,MonitoredServiceHM serviceHM, bool doTakeResponsibilityForAll)
		{
			string jsonContent = Newtonsoft.Json.JsonConvert.SerializeObject((MonitoredService)serviceHM);

			//There is currently no information sent back
			
			HeadmasterAPI.SendRequest<MonitoredService>(ApiEndpoint.Service_Update, HttpMethod.Put, jsonContent, new MonitoredService(), serviceHM.PrimaryKey.ToString(), "&UserName=GeneralUse&doTakeResponsibilityForAll=" + doTakeResponsibilityForAll.ToString());
		}

	}
}
