using WeldaNex;
using System;
using CalmeFen;
using CalmeFen.TableTypes;

namespace CalmeFen.TableTypes {
	///<summary>This table is only used and becomes relevant if CheckSource = PingDotNet.</summary>
	[TableTypeWebCore(HasJavaTableType=false,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=false,AutoGenCSharpDataInterface=true)]
	public class MonitoredDevice:MonitoredTableBase{
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey=true)]
		public long MonitoredDeviceNum;
		///<summary>Unique device name. Device name may be changed as long as device name is unique.</summary>
		public string DeviceName;
		///<summary>IP address of the device monitored.</summary>
		public string IpAddress;
		///<summary>Enumerator representing the category of device.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.EnumAsString)]
		public DeviceTypeEnum DeviceType;
		///<summary>The source of how we will check the status of this device.  Not necissarily the same as the service's check source.  This is because there is the ability to ping a machine with the OD service running on it, which would still use regular FKeyTypeHM.Service, but we would also have a device type for it and a way to "manually" ping it.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.EnumAsString)]
		public CheckSourceEnum PingSource;
		///<summary>UTC time of last ping.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime LastPing;
		///<summary>UTC time of last good ping.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime LastGoodPing;

		///<summary>The primary key if exists. Otherwise, 0.</summary>
		public override long PrimaryKey{
			// A new device that has not been inserted still has MonitoredDeviceNum at 0, so the
			// key reads as 0 until the insert assigns it.
			get {
				return MonitoredDeviceNum;
			}
		}
		///<summary>Returns the FKeyType of FKeyTypeHM.Device.</summary>
		public override FKeyTypeHM MonitoredType {
			// Fixed to Device whatever PingSource says, so a machine running a monitored service
			// is still tracked as a device row here.
			get {
				return FKeyTypeHM.Device;
			}
		}
	}
}
