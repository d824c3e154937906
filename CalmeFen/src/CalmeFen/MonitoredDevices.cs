/*
 * Stores and reads monitored network devices and their status history. Reads attach the matching
 * status row to each device whose latest ping is not its latest good ping. Writes come from
 * client-reported pings, web edits of responsibility and status notes, and an internal sweep. The
 * sweep pings every internal-source device on its own worker thread and updates ping times from
 * each callback. It then bulk-inserts the collected status rows. LastPing and LastGoodPing only
 * move forward, because every update takes the max of the stored and new times.
 */
using CodeBase;
using DataConnectionBase;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Net.NetworkInformation;


namespace CalmeFen {
	public class MonitoredDevices {

		public static List<MonitoredDevice> GetAll() {
			return MonitoredDeviceCrud.SelectMany("SELECT * FROM monitoreddevice");
		}

		public static List<MonitoredDevice> GetStatuses() {
			List<MonitoredDevice> listDevices=GetAll();
			// A device has a problem when it has been pinged at all and its last ping is not its
			// last good ping. The year check rules out the default minimum date. Example: LastPing
			// 10:05 and LastGoodPing 10:00 means the 10:05 ping failed.
			List<MonitoredDevice> listDevicesWithProblems=listDevices.Where(x => x.LastPing.Year>1880 && x.LastPing!=x.LastGoodPing).ToList();
			// Names are set on every device before the early return, so both return paths carry
			// them.
			listDevices.ForEach(x => x.SetResponsibleEmployeeName());
			if(listDevicesWithProblems.Count==0) {
				return listDevices;
			}
			List<string> listWhere=new List<string>();
			DateTime minLastPing=DateTime.MaxValue;
			foreach(MonitoredDevice monitoredDevice in listDevicesWithProblems) {
				// Each clause targets the one status row written at that device's LastPing time.
				listWhere.Add("(FKey="+SOut.Long(monitoredDevice.MonitoredDeviceNum)+
					" AND FKeyType="+SOut.String(FKeyTypeHM.Device.ToString())+
					" AND DateTimeStatus="+SOut.DateT(monitoredDevice.LastPing)+")");
				minLastPing=ODMathLib.Min(minLastPing,monitoredDevice.LastPing);
			}
			// The lower bound is the earliest problem ping, so it excludes no row that the OR
			// clauses match.
			string command="SELECT * FROM monitoredstatus WHERE ("+string.Join(" OR ",listWhere)+") AND DateTimeStatus>="+SOut.DateT(minLastPing);
			List<MonitoredStatus> listStatuses = MonitoredStatusCrud.SelectMany(command);
			foreach(MonitoredDevice monitoredDevice in listDevicesWithProblems) {
				// If no row matches exactly, the device's LastStatus is left as loaded.
				var lastStatus=listStatuses.FirstOrDefault(x => x.FKey==monitoredDevice.MonitoredDeviceNum
					&& x.DateTimeStatus==monitoredDevice.LastPing);
				if(lastStatus!=null) {
					monitoredDevice.LastStatus=lastStatus;
				}
			}
			return listDevices;
		}

		public static MonitoredDevice AddDevice(MonitoredDevice device) {
			if(String.IsNullOrEmpty(device.DeviceName) && String.IsNullOrEmpty(device.IpAddress)) {
				throw new Exception("Device must have name or IP address.");
			}
			MonitoredDeviceCrud.Insert(device);
			return device;
		}

		public static MonitoredDevice UpdateDeviceStatus(MonitoredDevice device) {
			MonitoredDevice updatedDevice=MonitoredDeviceCrud.SelectOne(device.MonitoredDeviceNum);
			if(updatedDevice==null) {
				throw new Exception("Device not found.");
			}
			// Devices with no ping source reject reported pings before any status is stored.
			if(updatedDevice.PingSource==CheckSourceEnum.None) {
				throw new Exception("Device has no ping configured.");
			}
			if(device.LastStatus!=null) {//All pings should contain a status
				device.LastStatus.FKey=device.MonitoredDeviceNum;
				device.LastStatus.FKeyType=FKeyTypeHM.Device;
				MonitoredStatusCrud.Insert(device.LastStatus);
				// The status row is inserted even when it is older than the stored times. Example:
				// stored LastPing 10:05 and a status dated 10:03 leaves LastPing at 10:05.
				updatedDevice.LastPing=ODMathLib.Max(updatedDevice.LastPing,device.LastStatus.DateTimeStatus);
				if(device.LastStatus.Status==MonitoredStatusEnum.Good) {
					updatedDevice.LastGoodPing=ODMathLib.Max(updatedDevice.LastGoodPing,device.LastStatus.DateTimeStatus);
				}
				// With no status supplied nothing is written, and the stored device is returned
				// unchanged.
				MonitoredDeviceCrud.Update(updatedDevice);
			}
			return updatedDevice;
		}

		public static void Update(MonitoredDevice device) {
			if(String.IsNullOrEmpty(device.DeviceName) && String.IsNullOrEmpty(device.IpAddress)) {
				throw new Exception("Device must have name or IP address.");
			}
			MonitoredDeviceCrud.Update(device);
		}

		public static MonitoredDevice UpdateFromWeb(MonitoredDevice device,bool doTakeResponsibilityForAll) {
			MonitoredDevice updatedDevice=MonitoredDeviceCrud.SelectOne(device.MonitoredDeviceNum);
			if(updatedDevice==null) {
				throw new Exception("Device not found.");
			}
			// A blank name clears responsibility to 0. A given name must resolve through the
			// customers lookup, or the method throws before anything is saved.
			if(!string.IsNullOrEmpty(device.ResponsibleEmployeeName)) {
				Userod customer=DataAction.GetCustomers(() => Userods.GetUserByName(device.ResponsibleEmployeeName,false));
				if(customer==null) {
					throw new Exception("Employee not found.");
				}
				updatedDevice.ResponsibleEmployee=customer.UserNum;
				if(doTakeResponsibilityForAll) {
					MonitoredServices.TakeResponsibilityForAll(customer.UserNum);
				}
			}
			else {
				updatedDevice.ResponsibleEmployee=0;
			}
			// Clearing the note resets its time to MinValue. The time is restamped only when the
			// text changes, so resaving the same note keeps its original time.
			if(string.IsNullOrEmpty(device.StatusUpdate)) {
				updatedDevice.StatusUpdateTime=DateTime.MinValue;
			}
			else if(updatedDevice.StatusUpdate!=device.StatusUpdate) {
				updatedDevice.StatusUpdateTime=DateTime.Now;
			}
			updatedDevice.StatusUpdate=device.StatusUpdate;
			MonitoredDeviceCrud.Update(updatedDevice);
			return updatedDevice;
		}

		public static void DeleteDevice(long monitoredDeviceNum) {
			MonitoredDeviceCrud.Delete(monitoredDeviceNum);
		}

		public static void PingInternalDevices() {
			List<MonitoredDevice> listDevices = MonitoredDeviceCrud.SelectMany("WHERE PingSource="+SOut.String(CheckSourceEnum.Internal.ToString()));
			List<MonitoredStatus> listStatuses = new List<MonitoredStatus>();
			object locker = new object();
			// The callback runs on worker threads, so additions to the shared list take the lock.
			// Each device object is changed only by the thread that pinged it.
			PingDevices(listDevices,false,(ipStatus,device) => {
				MonitoredStatus status=new MonitoredStatus() {
					FKey=device.MonitoredDeviceNum,
					FKeyType=FKeyTypeHM.Device,
					Status=ipStatus==IPStatus.Success ? MonitoredStatusEnum.Good : MonitoredStatusEnum.Down,
					StatusCode=(int)ipStatus,
					ErrorDesc=ipStatus==IPStatus.Success ? "" : $"(Code {(int)ipStatus}) {ipStatus.ToString()}",
					DateTimeStatus=DateTime.Now
				};
				lock(locker) {
					listStatuses.Add(status);
				}
				device.LastPing=ODMathLib.Max(device.LastPing,status.DateTimeStatus);
				if(status.Status==MonitoredStatusEnum.Good) {
					device.LastGoodPing=ODMathLib.Max(device.LastGoodPing,status.DateTimeStatus);
				}
				// The connection is set on the worker thread itself before the device row is
				// updated.
				ConnectionStore.SetDbT(ConnectionNames.ZenveLinTest);
				MonitoredDeviceCrud.Update(device);
			});
			// A device that has no status row yet gets an Unknown row with code -1. This happens
			// when its thread had not reached the add when the join returned.
			List<MonitoredDevice> listErrorredDevices = listDevices.Where(x => !listStatuses.Any(y => y.FKey==x.MonitoredDeviceNum)).ToList();
			foreach(MonitoredDevice device in listErrorredDevices) {
				MonitoredStatus status=new MonitoredStatus() {
					FKey=device.MonitoredDeviceNum,
					FKeyType=FKeyTypeHM.Device,
					Status=MonitoredStatusEnum.Unknown,
					StatusCode=-1,
					ErrorDesc="Other Error",
					DateTimeStatus=DateTime.Now
				};
				listStatuses.Add(status);
			}
			MonitoredStatusCrud.InsertMany(listStatuses);
		}

		/// <summary>
		/// Performs one network ping for each device on a new thread.
		/// The ping result and device are returned through onPingComplete on each thread.
		/// </summary>
		public static void PingDevices(List<MonitoredDevice> listDevices,bool doRetryFailed,Action<IPStatus,MonitoredDevice> onPingComplete) {
			// The unique group name makes the join wait only on threads started by this call.
			string threadGroupName="PingDevices-"+Guid.NewGuid().ToString();
			foreach(MonitoredDevice device in listDevices) {
				PingDevice(device,onPingComplete,threadGroupName,doRetryFailed);
			}
			// Blocks on this group's threads, passing 60000 as the limit.
			ODThread.JoinThreadsByGroupName(60000,threadGroupName,false);
		}

		private static void PingDevice(MonitoredDevice device,Action<IPStatus,MonitoredDevice> onPing,string threadGroupName,bool doRetryFailed) {
			// The IP address is preferred; the device name is used when the IP is blank or
			// whitespace.
			string nameOrIP=(String.IsNullOrWhiteSpace(device.IpAddress) ? device.DeviceName : device.IpAddress);
			ODThread thread=new ODThread((delegate (ODThread o) {
				IPStatus status=TryPingHost(nameOrIP,doRetryFailed);
				onPing(status,device);
			}));
			thread.Name="PingDevice-"+nameOrIP;
			thread.GroupName=threadGroupName;
			thread.Start(true);
		}

		///<summary>Returns IPStatus.Unknown if pinging throws. When doRetryFailed=true and the first ping fails, returns the status of a second ping.</summary>
		public static IPStatus TryPingHost(string nameOrIPAddress,bool doRetryFailed) {
			IPStatus pingStatus=IPStatus.Unknown;
			using(Ping pinger=new Ping()) {
				ODException.SwallowAnyException(() => {
					// Each Send waits up to 10000 ms, so with a retry one host can take about 20
					// seconds. An exception leaves the status at Unknown.
					PingReply reply = pinger.Send(nameOrIPAddress,10000);
					if(reply.Status!=IPStatus.Success && doRetryFailed) {
						reply=pinger.Send(nameOrIPAddress,10000);
					}
					pingStatus=reply.Status;
				});
			}
			return pingStatus;
		}
	}
}
