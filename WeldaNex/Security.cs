using System;

namespace WeldaNex {
	public class Security {
		///<summary>The user logged in to the calling program, which sets it.</summary>
		public static Userod CurUser { get; set; }

		///<summary>True if the date is locked: on or before the preference SecurityLockDate, or SecurityLockDays or more days before today. Locked dates
		///hold for every permission, code and fee here; isSilent: no message is shown (none is, in this library).</summary>
		public static bool IsGlobalDateLock(Permissions perm,DateTime date,bool isSilent=false,long codeNum=0,double procFee=-1) {
			DateTime dateLock=PrefC.GetDate(PrefName.SecurityLockDate);
			if(dateLock.Year>1880 && date.Date<=dateLock.Date) {
				return true;
			}
			int lockDays=PrefC.GetInt(PrefName.SecurityLockDays);
			return (lockDays>0 && date.Date<=DateTime.Today.AddDays(-lockDays));
		}
	}
}
