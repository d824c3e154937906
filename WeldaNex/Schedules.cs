using System;
using System.Collections.Generic;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the schedule table.</summary>
	public class Schedules {
		public static List<Schedule> GetByScheduleNum(List<long> listScheduleNums) {
			return RowCrud.SelectMany<Schedule>(listScheduleNums);
		}

		///<summary>Every schedule of the day, in order of start.</summary>
		public static List<Schedule> RefreshDayEdit(DateTime dateSched) {
			List<Schedule> retVal=RowCrud.SelectMany<Schedule>("SchedDate="+SOut.Date(dateSched));
			retVal.Sort((x,y) => x.StartTime.CompareTo(y.StartTime));
			return retVal;
		}
	}
}
