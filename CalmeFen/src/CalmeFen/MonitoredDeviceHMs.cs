/*
 * Reports device monitoring statuses, pinging devices locally when the last ping is stale or the
 * remote API cannot be reached. GetStatuses reuses a recent ping if the timestamp file is under
 * three minutes old; otherwise it runs PingAll. It then fetches the device list through
 * HeadmasterAPI and sorts it. When a remote call fails, both paths fall back to the list last
 * saved as JSON on disk. Each ping result updates the in-memory entry and is sent back in an
 * update request. The whole list is then rewritten to the JSON file along with a new timestamp.
 * The two file paths are static state shared by every call.
 */
using System.Collections.Generic;
using System.Net.Http;
using CalmeFen.TableTypes;
using CalmeFen.Headmaster;
using System;
using System.Linq;
using System.Net;
using System.IO;
using Newtonsoft.Json;
using System.Text;
using System.Web.Hosting;
using CodeBase;
using System.Net.NetworkInformation;

namespace CalmeFen
{
    public class MonitoredDeviceHMs
    {
        private static string savedJsonFullFile;
        private const string namespaceName="Headmaster";
        private static string webCoreTimestampFile;
        /// <summary>
        /// Both files sit one directory above the application's physical path, and GetSavedDevices
        /// reads the JSON cache back after a failed list request.
        /// </summary>
        static MonitoredDeviceHMs() {
            savedJsonFullFile = ODFileUtils.CombinePaths(HostingEnvironment.ApplicationPhysicalPath,@"..","DatabaseBackup.config");
            webCoreTimestampFile = ODFileUtils.CombinePaths(HostingEnvironment.ApplicationPhysicalPath,@"..","Temp.txt");
        }
        /// <param name="doReping">Forces all devices to be pinged before the statuses are fetched.</param>
        public static List<MonitoredDeviceHM> GetStatuses(Credentials creds, bool doReping)
        {
            DateTime lastPinged=DateTime.MinValue;
            // A missing or unparsable timestamp leaves MinValue, which makes the age check below
            // very large, so a ping runs.
            ODException.SwallowAnyException(()=>{ lastPinged=DateTime.Parse(File.ReadAllText(webCoreTimestampFile)); } );
            // For example, a timestamp from 2 minutes ago skips the ping unless doReping is set,
            // while one from 3 or more minutes ago triggers it. doRetryFailed is false here,
            // whereas the public PingAll passes true.
            if(doReping||(DateTime.Now-lastPinged).TotalMinutes>=3) {
                PingAll(creds,false);
            }
            List<MonitoredDeviceHM> listDevices=null;
            try {//test connection to headmaster server
                listDevices=HeadmasterAPI.SendRequest<List<MonitoredDevice>>(ApiEndpoint.Device_List, HttpMethod.Get, creds.VcenterUser,new List<MonitoredDevice>(),creds.Server,creds.OdKey).Select(x => (MonitoredDeviceHM)x).ToList();
            }
            catch(Exception ex) {
                // If the saved file is also missing or unreadable, GetSavedDevices throws inside
                // this catch and the exception leaves the method.
                Logger.WriteException(ex,namespaceName);
                //could not connect to HM api server. Look in saved dummy json as backup.
                listDevices=GetSavedDevices();
                // Cached entries with an Internal check source are shown as Unknown, and any
                // ErrorDesc they already carry is kept rather than replaced.
                foreach(MonitoredDeviceHM device in listDevices.Where(x => x.CheckSource==CheckSourceEnum.Internal)) {
                    device.Status=MonitoredStatusEnum.Unknown;
                    if(string.IsNullOrEmpty(device.ErrorDesc)){
                        device.ErrorDesc="Headmaster Communication Failed. Showing saved last known status. "+ex.Message;
                    }
                }
            }
            //Down goes to the top.
            //Unknown comes next.
            //Good goes to the bottom
            //Secondary sort by name
            //Third sort by IP
            listDevices=listDevices
              .OrderByDescending(x => x.Status==MonitoredStatusEnum.Down)
              .ThenByDescending(x => x.Status==MonitoredStatusEnum.Unknown)
              .ThenByDescending(x => x.Name!="xxx")
              .ThenBy(x => x.Name) //second sort field
              .ThenBy(x => x.IpAddress) //third sort field
              .ToList();
            // The sorted list overwrites the cache, so a later fallback shows these statuses in
            // this order.
            SavedDevicesAsJson(listDevices);
            return listDevices;
        }

        public static void PingAll(Credentials creds)
        {
            PingAll(creds, true);
        }

        private static void PingAll(Credentials creds, bool doRetryFailed)
        {
            List<MonitoredDeviceHM> listDevices=null;
            try{
                // The ping request goes out first and its reply is ignored, and the list is
                // fetched afterwards.
                HeadmasterAPI.SendRequest<string>(ApiEndpoint.Device_Ping, HttpMethod.Get, creds.VcenterUser, "", creds.Server, creds.OdKey);
                listDevices=HeadmasterAPI.SendRequest<List<MonitoredDevice>>(ApiEndpoint.Device_List, HttpMethod.Get, creds.VcenterUser,new List<MonitoredDevice>(),creds.Server,creds.OdKey).Select(x => (MonitoredDeviceHM)x).ToList();
            } catch(Exception ex){
                Logger.WriteException(ex,namespaceName);
                //Could not communicate with HM API. Look in save dummy json as backup. Ping that way.
                listDevices=GetSavedDevices();
            }
            // Only entries whose CheckSource is External are pinged here. They are set to Unknown
            // first, so they read Unknown until a callback sets Good or Down.
            List<MonitoredDeviceHM> internalDevices = listDevices.Where(x => x.CheckSource==CheckSourceEnum.External).ToList();
            internalDevices.ForEach(x => x.Status=MonitoredStatusEnum.Unknown);
            MonitoredDevices.PingDevices(internalDevices.Select(x=>(MonitoredDevice)x).ToList(), doRetryFailed, (IPStatus ipStatus, MonitoredDevice device) => {
                // The callback receives the converted MonitoredDevice, so the result is matched
                // back to the list entry by key, and unmatched devices are ignored.
                MonitoredDeviceHM mondev = listDevices.FirstOrDefault(x=>x.PrimaryKey==device.MonitoredDeviceNum);
                if(mondev==null) {
                    return;
                }
                if(ipStatus == IPStatus.Success) {
                    mondev.LastGoodCheck = DateTime.Now;
                    mondev.ErrorDesc = "";
                    mondev.Status =  MonitoredStatusEnum.Good;
                }
                else {
                    // For example, a timeout gives "Ping status: 11010 TimedOut".
                    mondev.ErrorDesc="Ping status: "+((int)ipStatus)+" "+ipStatus;
                    mondev.Status = MonitoredStatusEnum.Down;
                }
                device.LastStatus = new MonitoredStatus() {
                    DateTimeStatus = DateTime.Now,
                    Status = mondev.Status,
                    StatusCode = (int)ipStatus,
                    ErrorDesc = mondev.ErrorDesc
                };
                // The device is serialized after LastStatus is set, so the update carries this
                // result. Update failures are swallowed so one device's failure does not throw out
                // of the callback.
                string jsonContent = JsonConvert.SerializeObject(device);
                ODException.SwallowAnyException(() => {
                    HeadmasterAPI.SendRequest<string>(ApiEndpoint.Device_UpdateStatus, HttpMethod.Put, jsonContent, creds.VcenterUser, device.MonitoredDeviceNum.ToString(),creds.OdKey);
                });

            });
            // The cache is written with whatever statuses the callbacks have set, and then the
            // timestamp that GetStatuses compares against is refreshed.
            SavedDevicesAsJson(listDevices);
            ODException.SwallowAnyException(() => { File.WriteAllText(webCoreTimestampFile, DateTime.Now.ToString()); });
        }

        private static void SavedDevicesAsJson(List<MonitoredDeviceHM> listDevices){
            ODException.SwallowAnyException(() => {
                // A failed write is silently ignored.
                File.WriteAllText(savedJsonFullFile, JsonConvert.SerializeObject(listDevices));
            });
        }

        public static List<MonitoredDeviceHM> GetSavedDevices()
        {
            // Exceptions from a missing file or bad JSON go to the caller, and a file containing
            // JSON null yields null.
            return JsonConvert.DeserializeObject<List<MonitoredDeviceHM>>(File.ReadAllText(savedJsonFullFile));
        }

        public static void UpdateDevice(Credentials creds, MonitoredDeviceHM deviceHM, bool doTakeResponsibilityForAll)
        {
            string json = JsonConvert.SerializeObject((MonitoredDevice)deviceHM);
            // The flag is passed as a "doTakeResponsibilityForAll=True" or
            // "doTakeResponsibilityForAll=False" string built from the bool.
            HeadmasterAPI.SendRequest<MonitoredDevice>(ApiEndpoint.Device_Update, HttpMethod.Put, json, new MonitoredDevice(), deviceHM.PrimaryKey.ToString(), "doTakeResponsibilityForAll="+doTakeResponsibilityForAll);
        }

        [DtoIgnoreWebCore(Ignore=DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
        public static void PingAllWebCall()
        {
            string pingUrl="https://h3.patientviewer.com/api/MonitoredDevice/PingAll";
            // UploadDataAsync starts the request and returns without waiting for a reply, and the
            // body is a fixed ASCII message.
            using(WebClient client = new WebClient()) {
                client.UploadDataAsync(new Uri(pingUrl), "", Encoding.ASCII.GetBytes("Ping All Devices."));
            }
        }
    }//class MonitoredDeviceHMs
}
