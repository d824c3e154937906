using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using CodeBase;
using WeldaNex;
using DataConnectionBase;
using CalmeFen;
using CalmeFen.Nexmo;
using System.Linq;

namespace CalmeFen {
	public class SMSPhones {

		/// <summary>
		/// Phones held in the shared pool carry this RegistrationKeyNum; MakePhoneAssignment draws
		/// unassigned numbers from the pool by looking up key 0.
		/// </summary>
		public const long FK_HQ_POOL = 0;
		///<summary>Gets one SMSNexmoPhone from the database.</summary>
		public static TableTypes.SMSPhone GetOne(long sMSNexmoPhoneNum) {
			
			return Crud.SMSPhoneCrud.SelectOne(sMSNexmoPhoneNum);
		}

		///<summary>Gets all SMSPhones from the database.</summary>
		public static List<TableTypes.SMSPhone> GetAll() {
			return Crud.SMSPhoneCrud.SelectMany("SELECT * FROM smsphone");
		}

		///<summary>Gets a dictionary of SMSPhoneNums to a tuple of the rolling 24 hour message count and the time it was fetched.  If current time - the fetch time is at least minutesToRefreshCount minutes, it will fetch the value again from the database.</summary>
		public static Dictionary<long, Tuple<int, DateTime>> GetRolling24HourUsage(List<TableTypes.SMSPhone> allEligiblePhones, Dictionary<long, Tuple<int, DateTime>> dictRolling24HrByPhoneNum, int minutesToRefreshCount) {
			//grab the dto count for each phone that's already in the dictionary
			Dictionary<long,Tuple<int,DateTime>> ret=dictRolling24HrByPhoneNum.Where(x=>(DateTime.Now-x.Value.Item2).TotalMinutes<minutesToRefreshCount).ToDictionary(x=>x.Key,y=>y.Value);
			//grab the dto count for every phone that's not already in the dictionary OR the entry is out of date
			List<TableTypes.SMSPhone> retreiveForPhones=allEligiblePhones.Where(x=>!ret.ContainsKey(x.SMSPhoneNum)).ToList();
			// When every eligible phone has a fresh cached count, no query is run and only the
			// fresh entries are returned.
			if(retreiveForPhones.Count==0) {
				return ret;
			}
			//For each of registration key nums that the dict doesn't have.
			//The below query will provision a datatable filled with results from the query.
			//Each row is going to contain a registration key num and a count of messages associated to PKs from the smsphone table.
			//Each row in the datatable will be whatever the message count of Registration with RegistrationKeyNum has on any of said regkeynum's phone numbers
			DataTable dtRolling24HourFromPhone=DataCore.GetTable(
				"SELECT "+SOut.Int(4)+" AS tableScheme,"+
				"sph.RegistrationKeyNum AS regKeyNum,"+
				"COUNT(*) AS tenDlcCount "+
				"FROM RegistrationKey rk INNER JOIN SmsPhone sph ON rk.RegistrationKeyNum=sph.RegistrationKeyNum "+
				"INNER JOIN transmission t1 ON rk.RegistrationKeyNum=t1.RegistrationKeyNum "+
				"INNER JOIN transmission t2 ON t1.TransmissionNum=t2.TransmissionNum "+
				"WHERE t1.TableType="+SOut.Int(2)+" "+
				"AND t2.TableType="+SOut.Int(3)+
				" AND rk.RegistrationKeyNum IN("+string.Join(",",retreiveForPhones.Select(x=>SOut.Long(x.RegistrationKeyNum)).Distinct())+") "+
				"GROUP BY sph.RegistrationKeyNum");
			foreach(DataRow row in dtRolling24HourFromPhone.Rows) {
				string regNumStr=SIn.String(row["regKeyNum"].ToString());
				int msgNum=SIn.Int(row["tenDlcCount"].ToString(),true);
				// The lookup matches the regKeyNum column against each phone's RegistrationKeyNum.
				TableTypes.SMSPhone phoneFromList=retreiveForPhones.FirstOrDefault(x=>x.RegistrationKeyNum==SIn.Long(regNumStr));
				if(phoneFromList!=null) {
					ret[phoneFromList.SMSPhoneNum]=Tuple.Create(msgNum,DateTime.Now);
				}
			}
			//For each of registration key nums that the dict doesn't have.
			//The below query will provision a datatable filled with results from the query.
			//Each row is going to contain a registration key num and a count of messages associated to PKs from the smsphone table.
			//Each row in the datatable will be whatever the message count of Registration with RegistrationKeyNum has on any of said regkeynum's phone numbers
			DataTable dtRolling24HourKeysFromMsg=DataCore.GetTable(
				"SELECT t.RegistrationKeyNum AS regKeyNum,"+
				"COUNT(*) AS tenDlcCount "+
				"FROM transmission t "+
				"WHERE t.RegistrationKeyNum IN("+string.Join(",",retreiveForPhones.Select(x=>SOut.String(x.VLN)))+") "+
				"GROUP BY t.RegistrationKeyNum");
			foreach(DataRow row in dtRolling24HourKeysFromMsg.Rows) {
				string regNumStr=SIn.String(row["regKeyNum"].ToString());
				int msgNum=SIn.Int(row["tenDlcCount"].ToString(),true);
				TableTypes.SMSPhone phoneFromList=GetPhoneFromList(retreiveForPhones,regNumStr);
				if(phoneFromList!=null) {
					Tuple<int,DateTime> timeInt;
					// A count already found by the first query for this phone is added to, so a
					// phone matched by both queries ends up with the sum of the two counts.
					if(ret.TryGetValue(phoneFromList.SMSPhoneNum,out timeInt)) {
						msgNum+=timeInt.Item1;
					}
					ret[phoneFromList.SMSPhoneNum]=Tuple.Create(msgNum,DateTime.Now);
				}
			}
			//This set of code exists to prevent us from arbitrarily rejecting customer smsphones because we don't quite know their send histories
			//will allow the first send from the phone after we get the exception, and will keep track of this ourselves going forward
			MiscUtils.ForEach(retreiveForPhones.Where(x=>!ret.ContainsKey(x.SMSPhoneNum)),x=>ret[x.SMSPhoneNum]=Tuple.Create(0,DateTime.Now));
			return ret;
		}

		///<summary>Gets the distinct RegistrationKeyNums of all SMSPhones matching the given VLNs.</summary>
		public static List<long> GetRegKeyNumsByVLN(List<string> vlns) {
			return GetAllByVLN(vlns).GroupBy(x=>x.RegistrationKeyNum).Select(y=>y.Key).ToList();
		}

		/// <summary>
		/// Matches VLNs by substring, with and without a leading "1", so "15551234567" and
		/// "5551234567" find each other. An empty list returns an empty list with no query.
		/// </summary>
		public static List<TableTypes.SMSPhone> GetAllByVLN(List<string> vlns) {
			if(vlns.Count<=0) {
				return new List<TableTypes.SMSPhone>();
			}
			string whereClause="WHERE ";
			for(int i=0;i<vlns.Count;i++) {
				string vln=vlns[i];
				whereClause+="(VLN LIKE '%"+SOut.String(vln)+"%'";
				// Each term is wrapped in its own parentheses, and the terms are then joined with
				// OR.
				if(vln.StartsWith("1")) {
					whereClause+=" OR VLN LIKE '%"+SOut.String(vln.Substring(1))+"%')";
				}
				else {
					whereClause+=" OR VLN LIKE '%1"+SOut.String(vln)+"%')";
				}
				if(i!=vlns.Count-1) {
					whereClause+=" OR ";
				}
			}
			List<TableTypes.SMSPhone> retVal=Crud.SMSPhoneCrud.SelectMany("SELECT * FROM smsphone "+whereClause+"");
			// Sorted by activation time, then by RegistrationKeyNum, so callers see the oldest
			// phones first.
			retVal.Sort(new SortPhones());
			return retVal;
		}

		///<summary>Gets all SMSPhones with one of the given RegistrationKeyNums, sorted by date/time activated.</summary>
		public static List<TableTypes.SMSPhone> GetAllByRegKeyNum(List<long> regKeyNums) {
			// An empty list returns early, because an empty IN () list would not be valid SQL.
			if(regKeyNums.Count<=0) {
				return new List<TableTypes.SMSPhone>();
			}
			List<TableTypes.SMSPhone> phones=Crud.SMSPhoneCrud.SelectMany("SELECT * FROM smsphone WHERE RegistrationKeyNum IN ("+string.Join(",",regKeyNums)+")");
			phones.Sort(new SortPhones());
			return phones;
		}

		///<summary>Gets all SMSPhones with the given RegistrationKeyNum and ClinicNum.</summary>
		public static List<TableTypes.SMSPhone> GetAllByRegKeyClinic(long regKeyNum, long clinicNum) {
			return Crud.SMSPhoneCrud.SelectMany("SELECT * FROM smsphone WHERE RegistrationKeyNum="+SOut.Long(regKeyNum)+" AND ClinicNum="+SOut.Long(clinicNum));
		}

		/// <summary>
		/// Orders by DateTimeActivated, and uses RegistrationKeyNum only to break ties.
		/// </summary>
		public class SortPhones:IComparer<TableTypes.SMSPhone> {
			public int Compare(TableTypes.SMSPhone x,TableTypes.SMSPhone y) {
				int retVal=x.DateTimeActivated.CompareTo(y.DateTimeActivated);
				if(retVal!=0) {
					return retVal;
				}
				return x.RegistrationKeyNum.CompareTo(y.RegistrationKeyNum);
			}
		}
		
		/// <summary>Gets all phones for regKeyNum.</summary>
		public static List<TableTypes.SMSPhone> GetAllByRegKeyNum(long regKeyNum) {
			return GetAllByRegKeyNum(new List<long>() { regKeyNum });
		}

		///<summary>GetAll SMSPhones whose ProvisionStatus is pending.</summary>
		public static List<TableTypes.SMSPhone> GetPendingProvision() {
			return Crud.SMSPhoneCrud.SelectMany("SELECT * FROM smsphone WHERE `ProvisionStatus` = "+SOut.Int(1)+" OR `ProvisionStatus` = "+SOut.Int(1)+"");
		}

		///<summary>Delete SMSNexmoPhone from the database.</summary>
		public static void Delete(long sMSNexmoPhoneNum) {
			Crud.SMSPhoneCrud.Delete(sMSNexmoPhoneNum);
		}

		///<summary>Insert SMSNexmoPhone into the database.</summary>
		public static long Insert(TableTypes.SMSPhone sMSNexmoPhone) {
			return Crud.SMSPhoneCrud.Insert(sMSNexmoPhone);
		}
		
		/// <summary>This method should be used in ALL locations that need to provision a SMSPhone.  This methods ensures that all the relevant transmissions for entitlements are made.</summary>
		public static long InsertAndTransmit(TableTypes.SMSPhone sMSNexmoPhone,TimeSpan transmissionRetryDuration) {
			// A phone that has no primary key yet is inserted first, so the transmission's FKeyNum
			// below points at a real row.
			if(sMSNexmoPhone.SMSPhoneNum==0) {
				SMSPhones.Insert(sMSNexmoPhone);
			}
			SmsPhone smsPhoneFormat=new SmsPhone() {
				ClinicNum=sMSNexmoPhone.ClinicNum,
				PhoneNumber=sMSNexmoPhone.VLN,
				DateTimeActive=DateTime.Now,
				CountryCode=sMSNexmoPhone.CountryCode,
			};
			// The key is reserved ahead of time because the DTO is built with it before the row is
			// inserted.
			long priKey=Transmissions.GetPriKey();
			Transmissions.Insert(new TableTypes.Transmission() {
				RegistrationKeyNum=sMSNexmoPhone.RegistrationKeyNum,
				TableType=TableTypes.TransmissionTableType.SmsPhone,
				FKeyNum=sMSNexmoPhone.SMSPhoneNum,
				TransmissionAttempts=0,
				DateTimeEntry=DateTime.Now,
				DateTimeNextRetry=DateTime.Now,
				DateTimeExpiration=DateTime.Now.Add(transmissionRetryDuration),
				Tag="",
				Dto=SmsPhoneDto.Insert(smsPhoneFormat,priKey),
				TransmissionNum=priKey
			});
			return sMSNexmoPhone.SMSPhoneNum;
		}

		/// <summary>Given a list of phones and a vln, returns the first phone that has a matching vln if it can be found.  Returns null if it can't be found.</summary>
		public static TableTypes.SMSPhone GetPhoneFromList(List<TableTypes.SMSPhone> phones,string vln) {
			foreach(TableTypes.SMSPhone phone in phones) {
				if(phone.VLN==vln) {
					return phone;
				}
			}
			return null;
		}

		///<summary>The "best" one is determined as follows:
		///1. Phones pending delete are ignored.  Zipwhip phones are considered first, then phones are ordered by ClinicNum.
		///2. A phone whose 24 hour count plus projectedMessageParts exceeds max24HourSends is skipped; the first such phone is returned in bestPhoneOverLimit.
		///3. The first remaining phone at the clinic (or any phone when clinicNum is 0) is returned, unless it is a Zipwhip phone that is not yet fully provisioned.
		///4. If no phone was returned and a matching phone was waiting to be provisioned, doTerminate is set.  Null is returned.</summary>
		public static TableTypes.SMSPhone GetBestFromList(long clinicNum,List<TableTypes.SMSPhone> listSMSPhones,Dictionary<long,int> dictCount24hrsByPhoneNum,int projectedMessageParts,int max24HourSends,out bool doTerminate,out string terminateMessage,out TableTypes.SMSPhone bestPhoneOverLimit) {
			bool doWaitUntilProvisioned=false;
			doTerminate=false;
			terminateMessage="";
			bestPhoneOverLimit=null;
			// Sorting puts Zipwhip phones first, since false sorts before true, and then orders by
			// ClinicNum. An OrderBy sort is stable, so phones that tie keep the order of the list.
			foreach(TableTypes.SMSPhone itPhone in listSMSPhones.Where(x=>!x.ProvisionStatus.HasFlag(TableTypes.ProvisionStat.PendingDelete))
				.OrderBy(x=>x.VendorPlatform!=SMSVendor.Zipwhip)
				.ThenBy(x=>x.ClinicNum)) {
				int phoneTodaysCount=0;
				// A phone with no entry in the dictionary counts as 0 sends.
				dictCount24hrsByPhoneNum.TryGetValue(itPhone.SMSPhoneNum,out phoneTodaysCount);
				// The limit is inclusive. With max 100, a count of 98 plus 2 parts is allowed and
				// a count of 99 plus 2 is skipped.
				if(phoneTodaysCount+projectedMessageParts>max24HourSends) {
					//When a phone is above its limit we choose the bestPhoneOverLimit.
					//When bestPhoneOverLimit is already set we continue since we want to select the best phone over its quota out of the given phones.
					bestPhoneOverLimit=bestPhoneOverLimit??itPhone;
					continue;
				}
				if(itPhone.ClinicNum==clinicNum||clinicNum==0) {
					// A matching Zipwhip phone that is not fully provisioned is not used. The loop
					// goes on to try later phones, and the terminate flag is only raised if none
					// of them works.
					if(itPhone.VendorPlatform==SMSVendor.Zipwhip&&!itPhone.ProvisionStatus.HasFlag(TableTypes.ProvisionStat.BothSuccessful)) {
						doWaitUntilProvisioned=true;
						continue;
					}
					return itPhone;//Actual wanted output
				}
			}
			if(doWaitUntilProvisioned) {
				doTerminate=true;
				terminateMessage="Waiting for phone to be provisioned.";
				return null;
			}
			return null;
		}

		/// <summary>Takes a phone, which is very likley to already be in the list of phones (and there should be no duplicates in lisSMSPhones).
		/// The GetBestFromList function is run and if the passed in phone would be selected as the best phone, then its primary.</summary>
		public static bool IsPrimaryPhone(TableTypes.SMSPhone phone,List<TableTypes.SMSPhone> listAllPhones) {
			bool doWaitUntilProvisioned;
			string terminateMessage;
			TableTypes.SMSPhone bestPhoneOverLimit;
			// An empty count dictionary, 0 parts and a limit of 100 mean no phone is ever skipped
			// for going over the limit. The result then depends only on order, clinic and
			// provision state.
			TableTypes.SMSPhone bestPhone=SMSPhones.GetBestFromList(phone.ClinicNum,listAllPhones,new Dictionary<long,int>(),0,100,out doWaitUntilProvisioned,out terminateMessage,out bestPhoneOverLimit);
			if(bestPhone==null) {
				return false;
			}
			return (bestPhone.SMSPhoneNum==phone.SMSPhoneNum);
		}

		///<summary>Update SMSNexmoPhone in the database.</summary>
		public static void Update(TableTypes.SMSPhone sMSNexmoPhone) {
			Crud.SMSPhoneCrud.Update(sMSNexmoPhone);
		}

		///<summary>This method should be used in ALL locations that need to buy a phone.  This method first attempts to assing any vlns already owned by the
		///customer but not yet asigned to any patient.  If none can be assigned, it will buy a number for them and automatically update teh smsphone table.</summary>
		public static TableTypes.SMSPhone MakePhoneAssignment(ISO31661 countryCode,long regKeyNum,long patNum,long clinicNum,Func<bool> allowPurchase=null,string areaCode="") {
			//Check whether we already own any phones that have not yet been assigned to a patient
			TableTypes.SMSPhone outPhone=SMSPhones.GetAllByRegKeyNum(0)
				.Where(x=>x.CountryCode==countryCode.ToString()
					&& (allowPurchase==null || TelephoneNumbers.GetAreaCode(x.VLN)==areaCode)).FirstOrDefault();//Also checks areaCode, but only if allowPurchase != null
			// A pooled phone is taken over by the customer and kept, so nothing needs to be
			// bought.
			if(outPhone!=null) {
				outPhone.ClinicNum=clinicNum;
				outPhone.CustPatNum=patNum;
				outPhone.RegistrationKeyNum=regKeyNum;
				outPhone.DateTimeActivated=DateTime.Now;
				SMSPhones.Update(outPhone);
			}
			else {
				//If allowPurchase==null or if allowPurchase returns false, then send the result/reason back to the client.
				if(allowPurchase==null) {
					// When nothing is pooled, buying requires allowPurchase, and a missing or
					// refusing function throws before any purchase is made.
					throw new Exception("allowPurchase must be a non-null function.");
				}
				if(!allowPurchase()) {
					throw new Exception("Unable to purchase a number for the given country.");
				}
				//Then the above is the only filter we need to buy the phone.  If VendorPlatform needs to be something else in the future, buy those phones then as well
				NumberSearchResponse.VlnNumber vln=NexmoAPI.AutoBuyVLN(countryCode,SMSPhoneHistories.GetDistinctList(),false,null,areaCode);
				outPhone=new TableTypes.SMSPhone() {
					ClinicNum=clinicNum,
					CustPatNum=patNum,
					RegistrationKeyNum=regKeyNum,
					DateTimeActivated=DateTime.Now,
					VLN=vln.msisdn,
					CountryCode=countryCode.ToString(),
					VendorPlatform=SMSVendor.Nexmo,
				};
				Insert(outPhone);
			}
			return outPhone;
		}

	}

}
