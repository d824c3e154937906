using System.Linq;
using WeldaNex;

namespace CalmeFen.TableTypes {
	///<summary>DTO containing the data from the Monitored Device database table as well as the attacher latest status.  The UTC format of the lastGoodCheck time is being sent as a string in this dto in order for Xamarin to be able to parse it and do actual time conversion.  We had a lot of issues with this in HQA in the past.</summary>
	[TableTypeWebCore(HasJavaTableType=true,AutoGenCSharpDtoMethods=true,AutoGenJavaDtoMethods=true,AutoGenCSharpDataInterface=true)]
	public class MonitoredDeviceHM:MonitoredBaseHM {

		public string IpAddress;
		public DeviceTypeEnum DeviceType;

		public MonitoredDeviceHM() { }

		/// <summary>
		/// Must match MonitoredDevice.MonitoredType so a DTO and its table row resolve to the same
		/// kind of monitored item.
		/// </summary>
		public override FKeyTypeHM MonitoredType {
			get {
				return FKeyTypeHM.Device;
			}
		}

		///<summary>Converts a MonitoredDevice DB object to a MonitoredDeviceHM.</summary>
		public static explicit operator MonitoredDeviceHM(MonitoredDevice device) {
			// PingSource maps to CheckSource and LastGoodPing maps to LastGoodCheck, so the DTO
			// reuses the names of the service DTO.
			MonitoredDeviceHM deviceHM=new MonitoredDeviceHM() {
				PrimaryKey = device.MonitoredDeviceNum,
				Name = device.DeviceName,
				DeviceType = device.DeviceType,
				IpAddress = device.IpAddress,
				CheckSource = device.PingSource,
				TroubleshootingSteps = device.TroubleshootingSteps,
				LastGoodCheck = device.LastGoodPing,
				Priority = device.Priority,
				StatusUpdate = device.StatusUpdate,
				StatusUpdateTime = device.StatusUpdateTime,
				ResponsibleEmployee = device.ResponsibleEmployeeName,
			};
			// A stored last status always wins. Without one, the status is worked out from the
			// ping times.
			if(device.LastStatus != null) {
				deviceHM.Status = device.LastStatus.Status;
				deviceHM.ErrorDesc = device.LastStatus.ErrorDesc;
			} else if(device.LastPing.Year > 1800) {
				// The device counts as Good only when the last ping was the last good ping,
				// matched to the exact tick; any later failed ping makes it Bad.
				deviceHM.Status = (device.LastPing == device.LastGoodPing ? MonitoredStatusEnum.Good : MonitoredStatusEnum.Down);
			} else {
				deviceHM.Status = MonitoredStatusEnum.Unknown;
				deviceHM.ErrorDesc = "Headmaster ping time is unset for some reason.";
			}
			return deviceHM;
		}

		///<summary>Converts a MonitoredDeviceHM into a MonitoredDevice DB object.  Fields not held by the DTO are left at their defaults.</summary>
		public static explicit operator MonitoredDevice(MonitoredDeviceHM deviceHM) {
			// The ping times, Priority and StatusUpdateTime are not copied back, so they stay at
			// their defaults on the returned row.
			return new MonitoredDevice(){
				MonitoredDeviceNum = deviceHM.PrimaryKey,
				DeviceName = deviceHM.Name,
				DeviceType = deviceHM.DeviceType,
				IpAddress = deviceHM.IpAddress,
				PingSource = deviceHM.CheckSource,
				TroubleshootingSteps = deviceHM.TroubleshootingSteps,
				ResponsibleEmployeeName = deviceHM.ResponsibleEmployee,
				StatusUpdate = deviceHM.StatusUpdate
			};
		}
	}
}
