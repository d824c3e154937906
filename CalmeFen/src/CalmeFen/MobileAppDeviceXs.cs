/*
 * Records each device check-in by unique ID and clinic and reports whether that device is allowed;
 * a device not yet stored is saved as not allowed, so it stays blocked until its stored IsAllowed
 * flag becomes true.
 */
using System;
using DataConnectionBase;
using ODXamBusiness;
using WeldaNex;
using WeldaNex.Crud;

namespace CalmeFen {
	public class MobileAppDeviceXs {
		[XamarinMethod(MinVersionStr="19.1.1")]
		public static bool IsDeviceAllowed_19_1_1(string deviceName,string uniqueID,long clinicNum) {
			MobileAppDevice mobileAppDevice=GetOne(uniqueID,clinicNum);
			// A first request from a device always returns false after inserting its row.
			if(mobileAppDevice==null) {
				mobileAppDevice=new MobileAppDevice() {
					DeviceName=deviceName,
					UniqueID=uniqueID,
					ClinicNum=clinicNum,
					IsAllowed=false,
					LastAttempt=DateTime.Now
				};
				MobileAppDeviceCrud.Insert(mobileAppDevice);
				return false;
			}
			else {
				mobileAppDevice.DeviceName=deviceName;
				mobileAppDevice.LastAttempt=DateTime.Now;
				// LastAttempt is updated on every call, but LastLogin only when the device is
				// allowed.
				if(mobileAppDevice.IsAllowed) {
					mobileAppDevice.LastLogin=DateTime.Now;
				}
				MobileAppDeviceCrud.Update(mobileAppDevice);
				return mobileAppDevice.IsAllowed;
			}
		}

		[XamarinMethod(MinVersionStr="19.1.1")]
		private static MobileAppDevice GetOne(string uniqueID,long clinicNum) {
			return MobileAppDeviceCrud.SelectOne(
				"SELECT * FROM mobileappdevice "
					+"WHERE UniqueID='"+SOut.String(uniqueID)+"' "
					+"AND ClinicNum="+SOut.Long(clinicNum)+" "
					+"");
		}
	};
}
