/*
 * Returns a stored document or email attachment to a web user whose patient credentials validate,
 * as a base64 BlobFileST. Each public method validates credentials, then checks the record belongs
 * to that user before any file is read. It then hands a folder, file name and any in-database
 * contents to download, which picks the byte source from the configured A to Z storage type.
 */
using System;
using System.IO;
using System.Linq;
using CodeBase;
using WeldaNex;
using CalmeFen.TableTypes;

namespace CalmeFen {
	/// <summary>Responsible for returning BlobFileST objects to calls from RemotingClient.</summary>
	public class BlobFileSTs {
		public static BlobFileST DownloadDocument(Credentials credentials,long docNum) {
			UserWeb userWeb;
			if(!UserWebs.ValidatePatientCredentials(credentials,out userWeb)) {
				throw new Exception("Invalid username and/or password combination.");
			}
			Document doc=WeldaNex.Documents.GetByNum(docNum);
			// A document that is missing and one whose patient is not among the user's dependents
			// throw the same message.
			if(doc==null || !WeldaNex.Patients.GetDependents(userWeb.FKey).Contains(doc.PatNum)) {
				throw new Exception("No documents found for DocNum "+docNum);
			}
			// RawBase64 is passed along so that in-database storage needs no file read.
			string folder=ImageStore.GetPatientFolder(WeldaNex.Patients.GetPat(doc.PatNum),ImageStore.GetPreferredAtoZpath());
			return download(folder,doc.FileName,doc.RawBase64);
		}

		public static BlobFileST DownloadEmailAttachment(Credentials credentials,long emailAttachNum) {
			UserWeb userWeb;
			if(!UserWebs.ValidatePatientCredentials(credentials,out userWeb)) {
				throw new Exception("Invalid username and/or password combination.");
			}
			EmailAttach emailAttach=EmailAttaches.GetOne(emailAttachNum);
			// An attachment is allowed only when its email message appears in that patient's web
			// mail.
			if(emailAttach==null || !WeldaNex.EmailMessages.GetWebMailForPat(userWeb.FKey).Any(x => x.EmailMessageNum==emailAttach.EmailMessageNum)) {
				throw new Exception("No documents found for emailAttachNum "+emailAttachNum);
			}
			// Attachments pass empty raw contents, so under InDatabase storage the returned
			// FileContents is empty.
			return download(EmailAttaches.GetAttachPath(),emailAttach.ActualFileName,"");
		}

		private static BlobFileST download(string folder,string fileName,string rawFileContents) {
			string pathAttach=ODFileUtils.CombinePaths(folder,fileName);
			string mimeType=Mime.GetMimeType(fileName);
			string fileContents;
			// Local storage reads the file from disk, in-database storage uses the passed
			// contents, and the very slow local and Amazon S3 types download through CloudStorage.
			switch(PrefC.AtoZfolderUsed) {
				case DataStorageType.LocalAtoZ:
					if(!File.Exists(pathAttach)) {
						throw new Exception("This document is not available from the cloud or local A to Z folder");
					}
					fileContents=Convert.ToBase64String(File.ReadAllBytes(pathAttach));
					break;
				case DataStorageType.InDatabase:
					fileContents=rawFileContents;
					break;
				case DataStorageType.LocalAtoZverySlow:
				case DataStorageType.AmazonS3:
					OpenDentalCloud.Core.TaskStateDownload state=CloudStorage.Download(folder,fileName,false);
					// A downloaded payload shorter than two bytes is treated as not found.
					if(state.FileContent.Length<2) {
						throw new Exception("This document is not available from the cloud or local A to Z folder");
					}
					fileContents=Convert.ToBase64String(state.FileContent);
					break;
				default:
					throw new Exception("Invalid AtoZ storage location");
			}
			// Builds a one-row table from escaped literals through a SELECT, converts it, and
			// First takes the only row.
			return Serializing.BlobFileST.FromDataTable(aaShared.GetDataTable(
				@"SELECT '"+POut.String(fileName)+"' AS FileName,'"+POut.String(fileContents)+"' AS FileContents,'"+POut.String(mimeType)+"' AS FileType",
				@"Successfully retrieved file."))
				.First();
		}
	}
}
