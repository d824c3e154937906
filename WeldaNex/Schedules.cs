using System.Data;
using System.Linq;
using System;
using System.Collections.Generic;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the schedule table.</summary>
	public class Schedules {
		public static List<Schedule> GetByScheduleNum(List<long> listScheduleNums) {
			List<Schedule> listSchedules=RowCrud.SelectMany<Schedule>(listScheduleNums);
			foreach(Schedule schedule in listSchedules) {
				schedule.Ops=DataCore.GetTable("SELECT OperatoryNum FROM scheduleop WHERE ScheduleNum="+SOut.Long(schedule.ScheduleNum)).Select()
					.Select(x => SIn.Long(x["OperatoryNum"].ToString())).ToList();
			}
			return listSchedules;
		}

		///<summary>Every schedule of the day, in order of start.</summary>
		public static List<Schedule> RefreshDayEdit(DateTime dateSched) {
			List<Schedule> retVal=RowCrud.SelectMany<Schedule>("SchedDate="+SOut.Date(dateSched));
			retVal.Sort((x,y) => x.StartTime.CompareTo(y.StartTime));
			return retVal;
		}

		///<summary>The operatory's dentist (or hygienist if isSecondary) if a schedule of theirs in the list covers the time; else 0.</summary>
		public static long GetAssignedProvNumForSpot(List<Schedule> listSchedules,Operatory op,bool isSecondary,DateTime dateTime) {
			long provNum=(isSecondary ? op.ProvHygienist : op.ProvDentist);
			if(provNum==0) {
				return 0;
			}
			bool isScheduled=listSchedules.Exists(x => x.ProvNum==provNum && x.SchedDate.Date==dateTime.Date
				&& x.StartTime<=dateTime.TimeOfDay && x.StopTime>dateTime.TimeOfDay);
			return (isScheduled ? provNum : 0);
		}

		///<summary>The schedules from the day of dateStart through the day of dateEnd; of those providers only when listProvNums is not null, of providers only
		///(no employee or blockout rows) when provsOnly.</summary>
		public static DataTable GetPeriodSchedule(DateTime dateStart,DateTime dateEnd,List<long> listProvNums,bool provsOnly) {
			string command="SELECT * FROM schedule WHERE SchedDate>="+DbHelper.ParamChar+"dateStart AND SchedDate<="+DbHelper.ParamChar+"dateEnd";
			if(listProvNums!=null) {
				command+=" AND ProvNum IN ("+string.Join(",",listProvNums.Select(x => SOut.Long(x)).DefaultIfEmpty("0"))+")";
			}
			if(provsOnly) {
				command+=" AND ProvNum>0 AND SchedType="+SOut.Int((int)ScheduleType.None);
			}
			return DataCore.GetTable(command+" ORDER BY SchedDate,StartTime",new OdSqlParameter("dateStart",OdDbType.Text,dateStart.Date),
				new OdSqlParameter("dateEnd",OdDbType.Text,dateEnd.Date));
		}

		public static List<Schedule> ConvertTableToList(DataTable table) {
			return RowCrud.TableToList<Schedule>(table);
		}
	}
}
