/*
 * Patient lookups that take the caller's Credentials and pass the query to WeldaNex.Patients. The
 * partial-name search validates the credentials before reading any patient, removes Deleted
 * patients, and refuses oversized results so the caller must narrow the search.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using WeldaNex;
using CodeBase;
using System.Collections.Generic;
using System.Data;
using System.Net.Http;
using System.Web.Http;
using CalmeFen.Remoting;
using DrameVex;
using WeldaNex.Crud;
using System.Windows.Forms;
using System;

namespace CalmeFen {
	public class Patients {

		public static bool GetHasDuplicateForNameBirthdayEmailAndPhone(Credentials credentials, string lName,string fName, DateTime birthDate,string email,string phone){
			return WeldaNex.Patients.GetHasDuplicateForNameBirthdayEmailAndPhone(lName,fName,birthDate,email,phone);
		}

		public static WeldaNex.Patient GetPat(Credentials credentials, long patNum) {
			return WeldaNex.Patients.GetPat(patNum);
		}

		public static DataTable GetPtDataTable(Credentials credentials,bool limit,string lname,string fname,string phone,string address,bool hideInactive,string city,string state,string ssn,string patnum,string chartnumber,long billingtype,
			bool guarOnly,bool showArchived,long clinicNum,DateTime birthdate,long siteNum,string subscriberId,string email
		){

			return new System.Data.DataTable();
		}


		#region gets for Patient selection list
		public static List<Patient> GetPatientsByPartialNameAndClinic(Credentials credentials, string partialName, long clinicNum) {
			// Validation comes first, so bad credentials stop the call before the database is
			// queried.
			MobileWebMWs.ValidateUserCredentials(credentials,false);
			//We only want to show patients that are not deleted.
			List <Patient> listPatOut=WeldaNex.Patients.GetPatientsByPartialName(partialName,clinicNum)
				.FindAll(x => x.PatStatus != PatientStatus.Deleted);
			// The limit counts only the patients left after Deleted ones are removed: 1000 matches
			// are returned, while 1001 throw.
			if(listPatOut.Count > 1000) {
				// The message names the partial name that was searched, so the failing search can
				// be identified.
				throw new ApplicationException("Error. Database returned "+listPatOut.Count.ToString()
					+" results. Please enter a more specific search and try again."
					+"\r\n"
					+"\r\nFailed on: GetPatientsByPartialName('"+partialName+"')"
					+"\r\n");
			}
			return listPatOut;
		}
		#endregion gets for Patient selection list
	}
}
