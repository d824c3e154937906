using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Http;

using Newtonsoft.Json;

using WeldaNex;
using WeldaNex.Crud;

using CodeBase;

namespace CalmeFen {
	public class EmailMessages {

		///<summary>Returns a list of all EmailMessages attached to the given patient.</summary>
		public static List<EmailMessage> GetWebMailForPat(Credentials credentials,long patNum) {
			UserWeb userWeb;
			if(!UserWebs.ValidatePatientCredentials(credentials,out userWeb) || userWeb.FKey!=patNum) {
				throw new Exception("Invalid Credentials");
			}
			return WeldaNex.EmailMessages.GetWebMailForPat(patNum);
		}

		///<summary>Returns a DataSet containing the patient's WebMail and its attachments.</summary>
		public static DataSet GetWebMailForPatientPortal(Credentials credentials,long patNum) {
			UserWeb userWeb;
			if(!UserWebs.ValidatePatientCredentials(credentials,out userWeb) || userWeb.FKey!=patNum) {
				throw new Exception("Invalid Credentials");
			}
			DataSet dataset=new DataSet();
			List<EmailMessage> listEmailMessages=WeldaNex.EmailMessages.GetWebMailForPat(patNum);
			DataTable dataTable=Serializing.EmailMessage.ListToTable(listEmailMessages,"Email");
			dataTable.TableName="Email";
			dataset.Tables.Add(dataTable);
			List<EmailAttach> listEmailAttach=WeldaNex.EmailAttaches.GetForEmails(listEmailMessages.Select(x=>x.EmailMessageNum).Distinct().ToList());
			listEmailAttach=listEmailAttach.OrderBy(x=>x.DisplayedFileName).ToList();
			DataTable dataTableAttachments=Serializing.EmailAttach.ListToTable(listEmailAttach,"Email");
			dataTableAttachments.TableName="Attachments";
			dataset.Tables.Add(dataTableAttachments);
			return dataset;
		}

		///<summary>Checks validity of credentials, and creates EmailMessage row using data given. Validates and sets important fields. RETURNS the WebMail for the given patNum.</summary>
		public static DataSet InsertEmailMessage(Credentials credentials,DataTable dataTable) {
			UserWeb userWeb;
			if(!UserWebs.ValidatePatientCredentials(credentials,out userWeb)) {
				throw new Exception("Invalid Credentials");
			}
			EmailMessage emailMessage=Serializing.EmailMessage.FromDataTable(dataTable)[0];
			if(emailMessage.PatNum!=userWeb.FKey) {
				throw new Exception("Invalid Credentials");
			}
			Patient patient=WeldaNex.Patients.GetPat(emailMessage.PatNum);
			if(patient==null) {
				throw new Exception("Patient was not able to be retrieved");
			}
			Provider provider=WeldaNex.Providers.GetProv(patient.PriProv);
			if(emailMessage.ProvNumWebMail > 0) {//If the client has set a web message recipient, use them
				provider=WeldaNex.Providers.GetProv(emailMessage.ProvNumWebMail);
			}
			if(provider==null) {
				throw new Exception("Valid Provider could not be retrieved");
			}
			WeldaNex.EmailAddress emailAddresss=WeldaNex.EmailAddresses.GetByClinic(0,false);
			if(emailAddresss==null) {
				throw new Exception("Office email address could not be retrieved");
			}
			emailMessage.FromAddress=patient.GetNameFL();
			emailMessage.ToAddress=provider.GetFormalName();
			emailMessage.RecipientAddress="PatientPortalWeb";
			emailMessage.MsgDateTime=DateTime.Now;
			emailMessage.SentOrReceived=EmailSentOrReceived.WebMailReceived; 
			emailMessage.ProvNumWebMail=provider.ProvNum;
			WeldaNex.EmailMessages.Insert(emailMessage);
			WeldaNex.EhrMeasureEvents.CreateEventForPat(emailMessage.PatNumSubj,EhrMeasureEventType.SecureMessageFromPat);
			return GetWebMailForPatientPortal(credentials,userWeb.FKey);
		}

		///<summary>Checks validity of credentials, and updates EmailMessage row using data given.  RETURNS the WebMail for the given patNum.</summary>
		public static DataSet UpdateEmailMessage(Credentials credentials,DataTable dataTable) {
			UserWeb userWeb;
			if(!UserWebs.ValidatePatientCredentials(credentials,out userWeb)) {
				throw new Exception("Invalid Credentials");
			}
			EmailMessage emailMessage=Serializing.EmailMessage.FromDataTable(dataTable)[0];
			EmailMessage emailMessageDb=WeldaNex.EmailMessages.GetWebMailForPat(userWeb.FKey).FirstOrDefault(x => x.EmailMessageNum==emailMessage.EmailMessageNum);
			if(emailMessage.PatNum!=userWeb.FKey
				|| emailMessageDb==null)
			{
				throw new Exception("Invalid Credentials");
			}
			//Only the read status of a message sent by the office may be changed by the patient.
			if(emailMessageDb.SentOrReceived==EmailSentOrReceived.WebMailSent && emailMessage.SentOrReceived==EmailSentOrReceived.WebMailSentRead) {
				emailMessageDb.SentOrReceived=EmailSentOrReceived.WebMailSentRead;
			}
			WeldaNex.EmailMessages.Update(emailMessageDb,null,false);
			return GetWebMailForPatientPortal(credentials,userWeb.FKey);
		}
		
	}

}
