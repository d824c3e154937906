using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;
using WeldaNex.Email;

namespace WeldaNex {
	public partial class EmailMessages {
		///<summary>The subject on one line: line breaks become spaces, and the ends are trimmed.</summary>
		public static string SubjectTidy(string subject) {
			return (subject??"").Replace("\r\n"," ").Replace("\r"," ").Replace("\n"," ").Trim();
		}

		///<summary>The body with every line break as \r\n, as email wants it.</summary>
		public static string BodyTidy(string body) {
			return (body??"").Replace("\r\n","\n").Replace("\r","\n").Replace("\n","\r\n");
		}

		///<summary>The patient's WebMail, sent and received, by time.</summary>
		public static List<EmailMessage> GetWebMailForPat(long patNum) {
			return RowCrud.SelectMany<EmailMessage>("PatNum="+SOut.Long(patNum)+" AND SentOrReceived IN ("+SOut.Int((int)EmailSentOrReceived.WebMailReceived)+","
				+SOut.Int((int)EmailSentOrReceived.WebMailSent)+","+SOut.Int((int)EmailSentOrReceived.WebMailSentRead)+")").OrderBy(x => x.MsgDateTime).ToList();
		}

		///<summary>Puts the clinic's postal address (the practice's for clinic 0) in place of [PostalAddress].</summary>
		public static string FindAndReplacePostalAddressTag(string text,long clinicNum) {
			Clinic clinic=(clinicNum==0 ? null : Clinics.GetClinic(clinicNum))??Clinics.GetPracticeAsClinicZero();
			return (text??"").Replace("[PostalAddress]",Patients.GetAddressFull(clinic.Address,clinic.Address2,clinic.City,clinic.State,clinic.Zip));
		}

		///<summary>Inserts the message and its attachments; returns its new key.</summary>
		public static long Insert(EmailMessage emailMessage) {
			RowCrud.Insert(emailMessage);
			foreach(EmailAttach emailAttach in emailMessage.Attachments) {
				emailAttach.EmailMessageNum=emailMessage.EmailMessageNum;
				RowCrud.Insert(emailAttach);
			}
			return emailMessage.EmailMessageNum;
		}

		///<summary>Writes the columns that differ from emailMessageOld, or from the stored row when it is null. With doSyncAttachments, the stored attachments become
		///those of the message.</summary>
		public static void Update(EmailMessage emailMessage,EmailMessage emailMessageOld,bool doSyncAttachments) {
			RowCrud.Update(emailMessage,emailMessageOld??RowCrud.SelectOne<EmailMessage>(emailMessage.EmailMessageNum)??new EmailMessage());
			if(!doSyncAttachments) {
				return;
			}
			DataCore.NonQ("DELETE FROM emailattach WHERE EmailMessageNum="+SOut.Long(emailMessage.EmailMessageNum));
			foreach(EmailAttach emailAttach in emailMessage.Attachments) {
				emailAttach.EmailMessageNum=emailMessage.EmailMessageNum;
				emailAttach.EmailAttachNum=0;
				RowCrud.Insert(emailAttach);
			}
		}

		///<summary>Sends the email over SMTP in this process. Throws if sending fails.</summary>
		public static void SendEmailUnsecure(EmailMessage emailMessage,EmailAddress emailAddress) {
			SendEmail.WireEmailUnsecure(ODEmailAddressToBasic(emailAddress),ODEmailMessageToBasic(emailMessage),null,100000);
		}

		public static BasicEmailAddress ODEmailAddressToBasic(EmailAddress emailAddress) {
			return new BasicEmailAddress {
				SMTPserver=emailAddress.SMTPserver,
				ServerPort=emailAddress.ServerPort,
				UseSSL=emailAddress.UseSSL,
				EmailUsername=emailAddress.EmailUsername,
				EmailPassword=emailAddress.EmailPassword
			};
		}

		public static BasicEmailMessage ODEmailMessageToBasic(EmailMessage emailMessage) {
			return new BasicEmailMessage {
				FromAddress=emailMessage.FromAddress,
				ToAddress=emailMessage.ToAddress,
				Subject=emailMessage.Subject,
				BodyText=emailMessage.BodyText
			};
		}
	}
}
