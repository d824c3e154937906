using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase;
using System.IO;
using System.Web.Hosting;
using Newtonsoft.Json;
using CalmeFen.Headmaster;

namespace CalmeFen {
	public class TextingHMs{
		private static string pathText;
		private static string pathPrefs;
		private static string lastTextedText;

		static TextingHMs() {
			pathText=ODFileUtils.CombinePaths(HostingEnvironment.ApplicationPhysicalPath,"","");
			pathPrefs=ODFileUtils.CombinePaths(HostingEnvironment.ApplicationPhysicalPath,"","");
			lastTextedText=ODFileUtils.CombinePaths(HostingEnvironment.ApplicationPhysicalPath,"","");
		}

		public static void SendTextsForDown() {
			// Only high-priority items that are currently down are considered, from both the saved
			// services and the saved devices.
			List<TableTypes.MonitoredBaseHM> listDown=MonitoredServiceHMs.GetSavedServices().Cast<TableTypes.MonitoredBaseHM>()
				.Union(MonitoredDeviceHMs.GetSavedDevices().Cast<TableTypes.MonitoredBaseHM>())
				.Where(x => x.Status == MonitoredStatusEnum.Down)
				.Where(x => x.Priority == HeadmasterPriority.High)
				.ToList();
			// With nothing down, the server is not contacted and no cache is refreshed.
			if(listDown.Count==0) {
				return;
			}
			//Refresh monitor settings
			List<TableTypes.ResponseGroup> listResponseGroups;
			HeadmasterPrefs prefs;
			// Both fetches share one try. If the prefs fetch fails after the groups were saved,
			// the groups are still reread from the file in the catch.
			try {
				listResponseGroups=HeadmasterAPI.SendRequest<List<TableTypes.ResponseGroup>>(ApiEndpoint.ResponseGroup_List,System.Net.Http.HttpMethod.Get
					,"",new List<TableTypes.ResponseGroup>(),"","");
				//Save these Response Groups in case internet not available for next check
				SaveMonitorSettings(listResponseGroups);
				prefs=HeadmasterAPI.SendRequest<HeadmasterPrefs>(ApiEndpoint.Headmaster_Prefs,System.Net.Http.HttpMethod.Get
					,"",new HeadmasterPrefs(),"","");
				SavePreferences(prefs);
			}
			catch(Exception e) {
				Logger.WriteException(e,ODFileUtils.CombinePaths(HostingEnvironment.ApplicationPhysicalPath,"Logs","FileLogger.log"));
				// The cached files are read only when the server cannot be used. Each one holds
				// whatever the last successful fetch wrote.
				if(!File.Exists(pathText) || !File.Exists(pathPrefs)) {
					return;
				}
				listResponseGroups=GetSavedResponseGroups();
				prefs=GetPreferences();
			}
			//Figure out how recent the last text was
			LastTexted lastTexted=GetLastTexted();
			// A new LastTexted has a default DateTimeLastTexted, so the elapsed time is huge and
			// the wait is passed. For example, with a 15 minute wait and a text 10 minutes ago,
			// this returns.
			if((DateTime.Now-lastTexted.DateTimeLastTexted).TotalMinutes<prefs.TextingMinutesBetweenGroups) {
				//The wait time between texts has not been reached. Nothing to do
				return;
			}
			//Get a list of downed items in a group with overrides.
			List<TableTypes.MonitoredBaseHM> listDownOverrideGroups=listDown
				.Where(x => listResponseGroups.Any(y => y.FKey==x.PrimaryKey && y.FKeyType==x.MonitoredType))
				.ToList();
			List<TableTypes.MonitoredBaseHM> listDwonNoGroup=listDown
				.Where(x => !x.In(listDownOverrideGroups))
				.ToList();
			//Build the list of the next batch of response groups to text
			List<TableTypes.ResponseGroup> listToTextAbout=new List<TableTypes.ResponseGroup>();
			foreach(TableTypes.MonitoredBaseHM downItem in listDown) {
				//Find all response groups that match the downed item
				List<TableTypes.ResponseGroup> listGroups=listResponseGroups.Any(x => x.FKey==downItem.PrimaryKey && x.FKeyType==downItem.MonitoredType)
					?listResponseGroups.Where(x => x.FKey==downItem.PrimaryKey && x.FKeyType==downItem.MonitoredType).ToList()
					:listResponseGroups.Where(x => x.FKey==0).ToList();//All Downs
				//Find the most recent policy that was texted
				int responseOrderLastTime=-1;
				// Items with their own response groups track progress in their own entry. Items
				// without them share the single FKey 0 entry, so every such item advances along
				// one common escalation.
				TableTypes.ResponseGroup groupFirstTexted=listResponseGroups.Any(x => x.FKey==downItem.PrimaryKey && x.FKeyType==downItem.MonitoredType)
					?lastTexted.ListGroupsLastTexted.FirstOrDefault(x => x.FKey==downItem.PrimaryKey && x.FKeyType==downItem.MonitoredType)
					:lastTexted.ListGroupsLastTexted.FirstOrDefault(x => x.FKey==0);//All Downs
				if(groupFirstTexted!=null) {
					responseOrderLastTime=groupFirstTexted.ResponseOrder;
				}
				// Of the groups whose ResponseOrder is above the last one texted, take only the
				// lowest tier. For example, if order 1 was texted last and the groups have orders
				// 1, 2, 2 and 3, both order-2 groups are chosen.
				List<TableTypes.ResponseGroup> listNextGroups=listGroups.Where(x => x.ResponseOrder > responseOrderLastTime)
						.GroupBy(x => x.ResponseOrder)
						.OrderBy(x => x.Key)
						.FirstOrDefault()?.ToList()??new List<TableTypes.ResponseGroup>();
				//Add all response groups for this down item
				listToTextAbout.AddRange(listNextGroups);
			}
		}

		///<summary>Saves the HeadmasterPrefs to a file.</summary>
		private static void SavePreferences(HeadmasterPrefs prefs) {
			// Write failures are logged rather than thrown, so a disk problem does not stop the
			// current check.
			ODException.SwallowAndLogAnyException(ODFileUtils.CombinePaths(HostingEnvironment.ApplicationPhysicalPath,"Logs","FileLogger.log"), () => {
				File.WriteAllText(pathPrefs,JsonConvert.SerializeObject(prefs));
			});
		}
		
		///<summary>Gets the preferences (e.g. wait time between text messages) for Headmaster</summary>
		private static HeadmasterPrefs GetPreferences() {
			return JsonConvert.DeserializeObject<HeadmasterPrefs>(File.ReadAllText(pathPrefs));
		}
		
		///<summary>Saves the ResponseGroup and their members to a file.</summary>
		private static void SaveMonitorSettings(List<TableTypes.ResponseGroup> listResponseGroups) {
			ODException.SwallowAndLogAnyException(ODFileUtils.CombinePaths(HostingEnvironment.ApplicationPhysicalPath,"Logs","FileLogger.log"), () => {
				File.WriteAllText(pathText,JsonConvert.SerializeObject(listResponseGroups));
			});
		}
		
		///<summary>Gets the monitor settings for Headmaster in case the internet cannot be reached.</summary>
		public static List<TableTypes.ResponseGroup> GetSavedResponseGroups() {
			return JsonConvert.DeserializeObject<List<TableTypes.ResponseGroup>>(File.ReadAllText(pathText));
		}
		
		///<summary>Saves the LastTexted object to a file</summary>
		private static void SaveLastTexted(LastTexted lastTexted) {
			ODException.SwallowAndLogAnyException(ODFileUtils.CombinePaths(HostingEnvironment.ApplicationPhysicalPath,"Logs","FileLogger.log"), () => {
				File.WriteAllText(lastTextedText,JsonConvert.SerializeObject(lastTexted));
			});
		}
		
		///<summary>Gets the LastTexted information so that the software can behave accordingly</summary>
		private static LastTexted GetLastTexted() {
			if(!File.Exists(lastTextedText)) {
				return new LastTexted();//No file means no entry.  Return a default class object.
			}
			// A file that deserializes to null is treated the same as a missing file.
			return JsonConvert.DeserializeObject<LastTexted>(File.ReadAllText(lastTextedText)) ?? new LastTexted();//File exists, proceed as usual
		}

		/// <summary>
		/// These are plain fields so that Json.NET can round-trip them through the cache file.
		/// </summary>
		private class HeadmasterPrefs {
			public int TextingMinutesBetweenGroups;
			public int TextingMinutesAfterGroups;
		}

		private class LastTexted {
			public DateTime DateTimeLastTexted;
			public List<TableTypes.ResponseGroup> ListGroupsLastTexted=new List<TableTypes.ResponseGroup>();
		}
	}
}
