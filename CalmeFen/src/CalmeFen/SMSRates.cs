/*
 * Reads the SmsRate table of per-country rates, either all rows, only supported ones, or one row
 * by country code, and syncs it with a new list.
 */
using System;
using System.Collections.Generic;
using DataConnectionBase;
using CalmeFen.Crud;
namespace CalmeFen {
	public class SMSRates {
		public static void Sync(List<CalmeFen.TableTypes.SMSRate> listNew) {
			// The stored rows, freshly read by GetAll on each call, are passed to Sync as the
			// existing set alongside listNew.
			SMSRateCrud.Sync(listNew,GetAll());
		}

		public static List<TableTypes.SMSRate> GetAll() {
			return SMSRateCrud.SelectMany("SELECT * FROM SmsRate");
		}

		public static List<TableTypes.SMSRate> GetAllSupported() {
			// The bare IsSupported condition keeps only rows whose IsSupported column is nonzero.
			return SMSRateCrud.SelectMany("SELECT * FROM SmsRate WHERE IsSupported");
		}

		//This method is used to determine if a particular country is supported
		public static TableTypes.SMSRate GetByCountryCode(string countryCode) {
			return SMSRateCrud.SelectOne("SELECT * FROM SmsRate WHERE CountryCode = '"+SOut.String(countryCode)+"'");
		}
		
	}
}
