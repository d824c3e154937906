/*
 * Reads the smsmtunsent table to find which registration-key and clinic pairs have rows, load a
 * capped batch of the oldest rows per pair, and find rows past their expiry; the last three
 * methods pass single-row writes straight to SMSMTUnsentCrud. GetRegKeyClinicNumsWaitingToSend
 * returns the same RegKeyClinicNum type that GetAllUnsentByRegKeyNum takes, and the latter returns
 * rows keyed by RegistrationKeyNum. Every query runs when its method is called, and no results are
 * kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CodeBase;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using WeldaNex;

namespace CalmeFen {
	public class SMSMTUnsents {

		public SMSMTUnsents() {
		}

		public static List<RegKeyClinicNum> GetRegKeyClinicNumsWaitingToSend(List<RegKeyClinicNum> ignoreRegKeyNumClinicNums) {
			// Yields one element per distinct RegistrationKeyNum, ClinicNum and DateTimeEntry,
			// oldest first, so a pair with rows at three different entry times appears three
			// times; both columns are parsed with SIn.Long.
			var listRegKeyNumClinicNums=DataCore.GetTable("SELECT RegistrationKeyNum,ClinicNum FROM smsmtunsent GROUP BY RegistrationKeyNum,ClinicNum,DateTimeEntry ORDER BY DateTimeEntry").AsEnumerable().Select((x) => {
				return new RegKeyClinicNum(DataConnectionBase.SIn.Long(x.ItemArray[0].ToString(),true),DataConnectionBase.SIn.Long(x.ItemArray[1].ToString(),true));
			}).ToList();
			// Drops pairs found in the caller's ignore list using RegKeyClinicNum's own equality;
			// the ignore list must not be null.
			listRegKeyNumClinicNums=listRegKeyNumClinicNums.Where((x) => { return !ignoreRegKeyNumClinicNums.Contains(x); }).ToList();
			// With nothing left to check, the second query is skipped.
			if(listRegKeyNumClinicNums.Count<=0){
				return new List<RegKeyClinicNum>();
			}
			var listRegKeyNums=DataCore.GetTable(""+string.Join("",listRegKeyNumClinicNums.Select((x) => { return x.RegKeyNum; }).Distinct())+""+DataConnectionBase.SOut.Date(DateTime.MinValue))
				.AsEnumerable().Select((x) => { return DataConnectionBase.SIn.Long(x[""].ToString(),true); }).ToList();
			// Keeps only pairs whose key came back from the previous query, preserving the
			// oldest-first order and any repeats.
			return listRegKeyNumClinicNums.Where((x) => { return x.RegKeyNum.In(listRegKeyNums); }).ToList();
		}

		/// <summary>
		/// Two queries collect rows for the requested pairs, then the rows are trimmed in memory to
		/// the limitPerRegKeyClinicNum oldest per pair and regrouped by key; an empty request
		/// returns an empty dictionary without touching the database.
		/// </summary>
		public static Dictionary<long,List<SMSMTUnsent>> GetAllUnsentByRegKeyNum(List<RegKeyClinicNum> regKeyClinicNums,int limitPerRegKeyClinicNum) {
			Dictionary<long,List<SMSMTUnsent>> dictionaryRet=new Dictionary<long,List<SMSMTUnsent>>();
			if(regKeyClinicNums.Count<=0){
				return dictionaryRet;
			}
			// The inner select numbers rows per RegistrationKeyNum with MySQL user variables
			// ordered by entry time, but the outer select returns only the key and clinic columns,
			// so this subquery acts as the set of requested pairs that have rows; the IN list
			// narrows by key and the CONCAT list of 'key:clinic' strings by exact pair.
			string strFormat="SELECT " +
								"RegistrationKeyNum, " +
								"ClinicNum " +
							"FROM ( " +
								"SELECT " +
									"RegistrationKeyNum, " +
									"ClinicNum, " +
									"smsmtunsent.DateTimeEntry, " +
									"@rn:=if(@prev = RegistrationKeyNum,@rn + 1, 1) AS rn, " +
									"@prev:=RegistrationKeyNum " +
								"FROM (SELECT @rn:=0) rn, (SELECT @prev:=0) prev, " +
								"(SELECT * FROM smsmtunsent WHERE RegistrationKeyNum IN (" +string.Join(",",regKeyClinicNums.Select((x) => { return DataConnectionBase.SOut.Long(x.RegKeyNum); }).Distinct())+") " +
								" AND CONCAT(RegistrationKeyNum,':',ClinicNum) IN ("+string.Join(",",regKeyClinicNums.Select((x) => {
									return "'"+DataConnectionBase.SOut.Long(x.RegKeyNum)+":"+DataConnectionBase.SOut.Long(x.ClinicNum)+"'";
								}))+")) as smsmtunsent " +
								"ORDER BY RegistrationKeyNum, smsmtunsent.DateTimeEntry " +
							") t";
			// First pass fetches every row for those pairs, oldest first.
			List<SMSMTUnsent> listUnsent=CalmeFen.Crud.SMSMTUnsentCrud.SelectMany("SELECT * FROM smsmtunsent WHERE (RegistrationKeyNum,ClinicNum) IN ("+strFormat+") ORDER BY DateTimeEntry");
			List<RegKeyClinicNum> listRegKeyClincNumNotToSend=listUnsent.Select((x) => { return new RegKeyClinicNum(x.RegistrationKeyNum,x.ClinicNum); })
				.Distinct().ToList();
			string parenthesisQuery="";
			if(listRegKeyClincNumNotToSend.Count>=1){
				// Only built when the first pass found rows, so no empty NOT IN list is ever
				// written.
				parenthesisQuery=" AND CONCAT(RegistrationKeyNum,':',ClinicNum) NOT IN ("+string.Join(",",listRegKeyClincNumNotToSend.Select((x) => {
					return "'"+DataConnectionBase.SOut.Long(x.RegKeyNum)+":"+DataConnectionBase.SOut.Long(x.ClinicNum)+"'";
				}))+")";
			}
			string query="SELECT * FROM smsmtunsent WHERE (RegistrationKeyNum, ClinicNum) IN ("+strFormat+")"+parenthesisQuery;
			// Adds rows for requested pairs that the first pass did not return.
			listUnsent.AddRange(CalmeFen.Crud.SMSMTUnsentCrud.SelectMany(query));
			// Example: with a limit of 2, pair 5:1 holding three rows and pair 5:2 holding one,
			// key 5 maps to the two oldest 5:1 rows plus the 5:2 row, sorted by entry time; a
			// limit of zero or less leaves every group empty, so the dictionary is empty.
			dictionaryRet=listUnsent.GroupBy((x) => {
					return new RegKeyClinicNumPair<long, long>(x.RegistrationKeyNum,x.ClinicNum);
				})
				.SelectMany((x) => x.OrderBy((y) => y.DateTimeEntry).Take(limitPerRegKeyClinicNum))
				.GroupBy((x) => x.RegistrationKeyNum)
				.ToDictionary((x) => x.Key,(x) => x.OrderBy((y) => y.DateTimeEntry).ToList());
			return dictionaryRet;
		}

		/// <summary>
		/// Time-sensitive rows expire after the first timeout, the others after the second. LIMIT 950
		/// caps one batch.
		/// </summary>
		public static List<SMSMTUnsent> GetInactiveAccountsPastExpiration(TimeSpan expireTimeSensitiveTimeout,TimeSpan expireNonTimeSensitiveTimeout) {
			// Rows whose IsTimeSensitive is neither 0 nor 1 match neither branch; both comparisons
			// use the database server's NOW(), and with no ORDER BY the database decides which 950
			// rows return.
			string query="SELECT * FROM smsmtunsent WHERE ("
				+DbHelper.DateAddTimeSpan("DateTimeEntry",expireTimeSensitiveTimeout)+" < NOW() AND IsTimeSensitive=1) OR "
				+"("+DbHelper.DateAddTimeSpan("DateTimeEntry",expireNonTimeSensitiveTimeout)+" < NOW()"
				+" AND IsTimeSensitive=0) LIMIT 950"
				;
			List<SMSMTUnsent> retVal=CalmeFen.Crud.SMSMTUnsentCrud.SelectMany(query);
			return retVal;
		}

		public static void Update(SMSMTUnsent sMSNexmoMTUnsent) {
			CalmeFen.Crud.SMSMTUnsentCrud.Update(sMSNexmoMTUnsent);
		}

		public static void Delete(long sMSNexmoMTUnsentNum) {
			CalmeFen.Crud.SMSMTUnsentCrud.Delete(sMSNexmoMTUnsentNum);
		}

		/// <summary>
		/// Returns the key value the CRUD insert yields.
		/// </summary>
		public static long Insert(SMSMTUnsent sMSNexmoMTUnsent) {
			return CalmeFen.Crud.SMSMTUnsentCrud.Insert(sMSNexmoMTUnsent);
		}
	}
}
