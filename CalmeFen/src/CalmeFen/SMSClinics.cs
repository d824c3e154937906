/*
 * Reads and writes sms_clinic rows, which are keyed by registration key and clinic number.
 * InactivateClinic finds a row with GetByRegKeyAndClinic, stamps DateTimeInactive and
 * ReasonInactive on it, and saves it through Update. If no row matches, it changes nothing and
 * creates nothing.
 */
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalmeFen {
	public class SMSClinics {

		public static SMSClinic GetByRegKeyAndClinic(long regKeyNum,long clinicNum) {
			// LIMIT 1 keeps only one row if several share the same key and clinic.
			return Crud.SMSClinicCrud.SelectOne("SELECT * FROM sms_clinic WHERE RegistrationKeyNum = "+SOut.Long(regKeyNum)+" "
				+"AND ClinicNum = "+SOut.Long(clinicNum)+" "
				+"LIMIT 1");
		}

		public static List<SMSClinic> GetAllByRegKeyNum(List<long> regKeyNums) {
			// An empty list returns an empty result without a query, since "IN ()" with nothing
			// inside is not valid SQL.
			if(regKeyNums.Count <=0) {
				return new List<SMSClinic>();
			}
			return Crud.SMSClinicCrud.SelectMany("SELECT * FROM sms_clinic "
				+"WHERE RegistrationKeyNum IN ("+string.Join(",",regKeyNums)+")");
		}

		public static List<SMSClinic> GetAll() {
			return Crud.SMSClinicCrud.SelectMany("SELECT * FROM sms_clinic ");
		}

		public static long Insert(SMSClinic sMSNexmoClinic) {
			return Crud.SMSClinicCrud.Insert(sMSNexmoClinic);
		}

		public static void Update(SMSClinic sMSNexmoClinic) {
			Crud.SMSClinicCrud.Update(sMSNexmoClinic);
		}

		public static void Update(SMSClinic sMSNexmoClinic,SMSClinic oldsMSNexmoClinic) {
			Crud.SMSClinicCrud.Update(sMSNexmoClinic,oldsMSNexmoClinic);
		}

		public static void InactivateClinic(long regKeyNum,long clinicNum,string reasonInactive,DateTime dateTimeInactive) {
			SMSClinic sMSClinic=GetByRegKeyAndClinic(regKeyNum,clinicNum);
			if(sMSClinic==null) {
				return;
			}
			sMSClinic.DateTimeInactive=dateTimeInactive;
			sMSClinic.ReasonInactive=reasonInactive;
			Update(sMSClinic);
		}
		
		public static bool IsWithinUsageLimit(long regKeyNum,long clinicNum,bool throwException=false) {
			return true;
		}

	}
}
