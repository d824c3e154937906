using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using CodeBase;
using WeldaNex;
using WeldaNex.FileIO;

namespace CalmeFen {
	public partial class EhrCCDs {
		const string ccdName="CCD";

		#region Security/Audit Logging Helper Methods
		///<summary>In case we ever want some consistency in how we log access to CCDs, I've taken the time out to put the creation of the log entry in a private method.</summary>
		private static void MakeSecurityLogEntry(Patient patTakingAction,Patient patRegarding,CcdSecurityLogReason reason,string extraDescription) {
			string logText=$"User: {patTakingAction.GetNameFL()} performed action: {reason.ToString()} using CCD for Patient: {patRegarding.GetNameFL()}";
			if(extraDescription!="") {
				logText+=$"\r\n{extraDescription}";
			}
			SecurityLogs.MakeLogEntry(Permissions.EhrCcdAudit,patTakingAction.PatNum,logText,patRegarding.PatNum);
		}
		#endregion

		#region Get Methods
		/// <summary>Called remotely from CDS via the download link in the patient portal.</summary>
		public static DataTable GetDownloadCCDForPatient(Credentials credentials,long patNumRegarding) {
			UserWeb userWeb;
			if(!UserWebs.ValidatePatientCredentials(credentials,out userWeb)) {
				throw new Exception("Invalid credentials.");
			}
			Patient patRegarding=WeldaNex.Patients.GetPat(patNumRegarding);
			string fileName=patRegarding.LName+"_"+patRegarding.FName+"_"+patRegarding.PatNum.ToString()+"CCD.xml";
			DataTable result=aaShared.GetDataTable("1\tString\t"+ConvertWebCore.GetObfuscatedString(XslAsStringEmbedded())+
				"\t2\tString\t"+ConvertWebCore.GetObfuscatedString("CCD")+
				"\t3\tString\t"+ConvertWebCore.GetObfuscatedString(EhrCCD.GenerateElectronicCopy(patRegarding))+
				"\t4\tString\t"+ConvertWebCore.GetObfuscatedString("text/xml")+
				"\t5\tString\t"+ConvertWebCore.GetObfuscatedString(fileName)+CcdMessageStrings.A023a23b6c1f94ae8a2dd483604b70679(174150726,78928930,1841063329),"GetTable");
			MakeSecurityLogEntry(WeldaNex.Patients.GetPat(userWeb.FKey),patRegarding,CcdSecurityLogReason.Download,"Portal download. Filename: "+fileName);
			//Since we are giving access to a CCD, we need to log the access in HCQMS
			EhrMeasureEvents.CreateEventForPat(patNumRegarding,EhrMeasureEventType.CCDProvidedToPatient2014);
			return result;
		}

		/// <summary>Called remotely from CDS via the download link in the patient portal.</summary>
		public static string ViewedPatientCCD(Credentials credentials,long patNumRegarding) {
			UserWeb userWeb;
			if(!UserWebs.ValidatePatientCredentials(credentials,out userWeb)) {
				throw new Exception("Invalid credentials.");
			}
			string retVal;
			try {
				retVal=SerializeStringEscapes.EscapeForXmlCustom(EhrCCD.GenerateElectronicCopy(WeldaNex.Patients.GetPat(patNumRegarding)).Replace("<?xml-stylesheet type=\"text/xsl\" href=\"CCD.xsl\"?>",""));
				MakeSecurityLogEntry(WeldaNex.Patients.GetPat(userWeb.FKey),WeldaNex.Patients.GetPat(patNumRegarding),CcdSecurityLogReason.View,"");
				//Since we are giving access to a CCD, we need to log the access in HCQMS
				EhrMeasureEvents.CreateEventForPat(patNumRegarding,EhrMeasureEventType.CCDProvidedToPatient2014);
			}
			catch(Exception ex) {
				string strErr="CCDCreate not set up.";
				LogWeb.InsertException(ex,strErr+"  Executed in DtoProcessor for EhrCCDs.ViewedPatientCCD for PatNum: "+patNumRegarding.ToString());
				retVal=strErr;
			}
			return retVal;
		}

		///<summary>Returns the embedded CCD stylesheet in a DataTable. On failure the exception is logged and a fallback table is returned.</summary>
		internal static DataTable GetCcdXslAsDataTable() {
			try {
				return aaShared.GetDataTable(CcdMessageStrings.A023a23b6c1f94ae8a2dd483604b70679(84221479,78928972,1841063315)+SerializeStringEscapes.EscapeForXmlCustom(XslAsStringEmbedded())
					+CcdMessageStrings.A023a23b6c1f94ae8a2dd483604b70679(382373769,78928990,1841063313),CcdMessageStrings.A023a23b6c1f94ae8a2dd483604b70679(1814680222,78928996,1841063301));
			}
			catch(Exception ex) {
				LogWeb.InsertException(ex,CcdMessageStrings.A023a23b6c1f94ae8a2dd483604b70679(2114355717,78929806,1841063337));
				return aaShared.GetDataTable(CcdMessageStrings.A023a23b6c1f94ae8a2dd483604b70679(96994544,78929786,1841063287),CcdMessageStrings.A023a23b6c1f94ae8a2dd483604b70679(606778664,78929536,1841063301));
			}
		}
		#endregion

		#region Set Methods
		/// <summary>Called remotely from CDS to send out CCD on Direct Message.</summary>
		public static  void SendCCDForPatient(Credentials credentials,long patNumRegarding,string toAddress,string subject,string body) {
			UserWeb userWeb;
			if(!UserWebs.ValidatePatientCredentials(credentials,out userWeb)) {
				throw new Exception("Invalid credentials.");
			}
			List<Referral> listRefs=Referrals.GetEmailMatch(toAddress);
			if(listRefs==null || listRefs.Count<=0) {
				throw new Exception("Email not found in address book.  Email was: "+toAddress);
			}
			if(!WeldaNex.EmailMessages.TryAddTrustDirect(toAddress)) {
				throw new Exception("Unable to add trust for email address. Email was: "+toAddress);
			}
			string fullLocalPathXML;
			string fullLocalPathXSL;
			string xmlFileName;
			string xslFileName;
			Patient patRegarding=WeldaNex.Patients.GetPat(patNumRegarding);
			Patient pat=WeldaNex.Patients.GetPat(userWeb.FKey);
			SaveCcdTempFilesAndGetLocalPaths(patRegarding,EhrCCD.GenerateSummaryOfCare(patRegarding),out fullLocalPathXML,out fullLocalPathXSL,out xmlFileName,out xslFileName);
			EmailAddress emailAddress=EmailAddresses.GetByClinic(patRegarding.ClinicNum,doFallbackToDef:false);
			if(emailAddress==null || emailAddress.EmailAddressNum==0 || emailAddress.EmailUsername==""
				|| emailAddress.SMTPserver=="")
			{
				throw new Exception("Direct email messaging is not enabled.");
			}
			EmailMessage email=new EmailMessage();
			email.FromAddress=emailAddress.EmailUsername;
			email.ToAddress=toAddress;
			email.Subject=WeldaNex.EmailMessages.SubjectTidy(subject);
			email.BodyText=WeldaNex.EmailMessages.BodyTidy(body);
			email.MsgDateTime=DateTime.Now;
			email.PatNum=pat.PatNum;
			email.PatNumSubj=patRegarding.PatNum;
			email.SentOrReceived=EmailSentOrReceived.DirectSent;
			Random random=new Random();
			EmailAttach emailAttachXML=new EmailAttach();
			string storageName=DateTime.Now.ToString("yyyyMMdd")+"_"+DateTime.Now.TimeOfDay.Ticks.ToString()+random.Next(1000).ToString()+Path.GetExtension(fullLocalPathXML);
			FileAtoZ.Copy(fullLocalPathXML,FileAtoZ.CombinePaths(EmailAttaches.GetAttachPath(),storageName),FileAtoZSourceDestination.LocalToAtoZ);
			emailAttachXML.DisplayedFileName=xmlFileName;
			emailAttachXML.ActualFileName=storageName;
			EmailAttach emailAttachXSL=new EmailAttach();
			storageName=DateTime.Now.ToString("yyyyMMdd")+"_"+DateTime.Now.TimeOfDay.Ticks.ToString()+random.Next(1000).ToString()+Path.GetExtension(fullLocalPathXSL);
			FileAtoZ.Copy(fullLocalPathXSL,FileAtoZ.CombinePaths(EmailAttaches.GetAttachPath(),storageName),FileAtoZSourceDestination.LocalToAtoZ);
			emailAttachXSL.DisplayedFileName=xslFileName;
			emailAttachXSL.ActualFileName=storageName;
			email.Attachments=new List<EmailAttach>{emailAttachXML,emailAttachXSL};
			string result=WeldaNex.EmailMessages.SendEmailDirect(email,emailAddress);
			if(result!="") {
				throw new Exception("Email could not be sent.  "+result);
			}
			WeldaNex.EmailMessages.Insert(email);
			MakeSecurityLogEntry(pat,patRegarding,CcdSecurityLogReason.Transmit,"To address: "+email.ToAddress);
			//Since we are sending a CCD, we need to log the access in HCQMS
			EhrMeasureEvents.CreateEventForPat(patNumRegarding,EhrMeasureEventType.CCDProvidedToPatient2014);
		}

		///<summary>Saves CCD xml and xslt file locally on server. CCD xml file is updated to comply with assumptions inside of SendEmailDirect. Returns local paths to xml and xsl files created.</summary>
		private static void SaveCcdTempFilesAndGetLocalPaths(Patient pat,string ccdPlainText,out string fullLocalPathXML,
			out string fullLocalPathXSL,out string xmlFileName,out string xslFileName) 
		{
			byte[] randBytes=new byte[8];
			using(RandomNumberGenerator rng=RandomNumberGenerator.Create()) {
				rng.GetBytes(randBytes);
			}
			string nameBase=CcdMessageStrings.A023a23b6c1f94ae8a2dd483604b70679(1449445348,78926940,1841063301);
			xmlFileName=nameBase+".xml";
			xslFileName=nameBase+".xsl";
			string directBlobLocal=ODFileUtils.CombinePaths(InitWebCore.ApplicationPath,"ccd",ConvertWebCore.BytesToString(randBytes,true));
			FileInfo fi=new FileInfo(ODFileUtils.CombinePaths(directBlobLocal,xmlFileName));
			fullLocalPathXML=fi.FullName;
			if(!fi.Directory.Exists) {
				fi.Directory.Create();
			}
			string ccdText=ccdPlainText.Replace("<?xml-stylesheet type=\"text/xsl\" href=\"CCD.xsl\"?>",
				"<?xml-stylesheet type=\"text/xsl\" href=\""+xslFileName+"\"?>");
			File.WriteAllText(fi.FullName,ccdText);
			string xslText=XslAsStringEmbedded();
			fi=new FileInfo(ODFileUtils.CombinePaths(directBlobLocal,xslFileName));
			fullLocalPathXSL=fi.FullName;
			File.WriteAllText(fi.FullName,xslText);
		}

		#endregion
		#region Privates
		///<summary>If the machine simply stores the ehr.vs.xsl file then it will attempt to load a served file for the stylesheet at runtime.  
		///To work around this, we are storing the XSL string in a resource in the exe.  This way we read it from memory at client ccd creation time.</summary>
		private static string XslAsStringEmbedded() {
			string CCDxslt;
			string pathExe=InitWebCore.EhrDllPath;
			if(!File.Exists(pathExe)) {
				throw new Exception("exe for creating CCDs not found in the local app directory.  Please contact support.");
			}
			Assembly asmCCD=Assembly.LoadFile(pathExe);
			using(Stream stringStream=asmCCD.GetManifestResourceStream("FreeDentalWebCore.Resources.resources"))
			using(ResourceReader resReader=new ResourceReader(stringStream)) {
				string currentComponentRecord="";
				byte[] file=null;
				resReader.GetResourceData("EhrXsltString",out currentComponentRecord,out file);
				using(MemoryStream ms=new MemoryStream(file))
				using(BinaryReader br=new BinaryReader(ms)) {
					CCDxslt=br.ReadString();
				}
			}
			return CCDxslt;
		}
		#endregion Privates

		///<summary>Determines which type of logged action is being performed on a CCD.</summary>
		private enum CcdSecurityLogReason {
			View,
			Download,
			Transmit
		}
	}
}
