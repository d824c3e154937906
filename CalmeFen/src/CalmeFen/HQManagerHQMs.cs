using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using CodeBase;

namespace CalmeFen {
	public class HQManagerHQMs {
		private static string HOST = System.Configuration.ConfigurationManager.AppSettings["HqFtpHost"]??"ftp://127.0.0.1";
		private const string PATH = "index.html";

		private static Credentials GetFTPCredentials {
			get {
				string password;
				DentalCodes.SecureDentalCodes.Decrypt("ENCRYPTED_FTP_PASSWORD",out password);
				return new Credentials() { Username="ftpuser",Password=password };
			}
		}

		public static string GetUrgentCustomerAnnouncements(Credentials credentials) {
			//No remoting role check; no call to db.
			string index=Encoding.ASCII.GetString(FtpDownload("/","index.html",HOST,GetFTPCredentials.Username,GetFTPCredentials.Password));
			//First find the Urgent Customer Announcements div.
			int startIndex=index.IndexOf("id=\"urgent_customer_announcements\"");
			if(startIndex==-1) {
				throw new Exception("Sorry, there were no urgent customer announcements found on the website.");
			}
			startIndex=index.IndexOf(">",startIndex)+1;
			int endIndex=index.IndexOf("</div>",startIndex);
			return index.Substring(startIndex,endIndex-startIndex)
				.Replace("<div>","")
				.Replace("<div/>","");//in case anyone uses this syntax.
		}

		public static void SetUrgentCustomerAnnouncements(Credentials credentials,string announcementText) {
			//No remoting role check; no call to db.
			//download the index.
			string newFileContents=Encoding.ASCII.GetString(FtpDownload("/","index.html",HOST,GetFTPCredentials.Username,GetFTPCredentials.Password));
			//Grab urgentcustomerannoucements (location)
			int startIndex=newFileContents.IndexOf("id=\"urgent_customer_announcements\"");
			if(startIndex==-1) {
				throw new Exception("Sorry, there were no urgent customer announcements found on the website.");
			}
			startIndex=newFileContents.IndexOf(">",startIndex)+1;
			int endIndex=newFileContents.IndexOf("</div>",startIndex);
			//Build the new contents for urgentcustomerannoucements.
			//Break apart our text into lines.
			string[] lines=announcementText.Split(new string[] { "\r\n" },StringSplitOptions.RemoveEmptyEntries);
			string content="\n<div>\n";
			foreach(string line in lines) {
				content+="<div>";//Html can't handle crlf correctly, so each line gets its own div.
				content+=line;
				content+="</div>";
				content+="\n";
			}
			newFileContents=newFileContents.Insert(endIndex,content);
			newFileContents=newFileContents.Remove(startIndex,endIndex-startIndex);//Removes old customer announcements.
			FtpUpload(Encoding.ASCII.GetBytes(newFileContents),"/",PATH,HOST,GetFTPCredentials.Username,GetFTPCredentials.Password);
		}

		private static void FtpUpload(byte[] fileContents,string folder,string fileName,string host,string user,string pass) {
			//No remoting role check; no call to db.
			string filepath = host+"/"+folder+"/"+fileName;
			int buffLength = 1024 * 100;//100 Kb.
			int maxRetries=20;
			NetworkCredential networkCredential = new NetworkCredential(user,pass);
			FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(filepath);
			ftpWebRequest.UseBinary = true;
			ftpWebRequest.Method = WebRequestMethods.Ftp.UploadFile;
			ftpWebRequest.Credentials = networkCredential;
			ftpWebRequest.Timeout = -1;
			byte[] buffer = new byte[buffLength];
			int contentLength;
			int numberOfAttempts=0;
			using(Stream returnStream = ftpWebRequest.GetRequestStream()) {//requesting the stream is the actual upload code
				using(MemoryStream fileStream = new MemoryStream(fileContents)) {
					contentLength=fileStream.Read(buffer,0,buffLength);
					while(contentLength>0) {
						try {
							returnStream.Write(buffer,0,contentLength);
						}
						catch(Exception ex) {
							if(numberOfAttempts++ < maxRetries) {
								fileStream.Position-=contentLength;
								continue;
							}
							throw new Exception("The customer announcements were not updated successfully.\r\nPing backupsite.example to verify connection status.\r\nError description: "+ex.ToString());
						}
						finally {
							contentLength=fileStream.Read(buffer,0,buffLength);
						}
					}//end while
				}
			}
			//do not close anything. ftp webrequests are fire and forget. A timeout error will be thrown for calling void methods.
		}

		///<summary>Downloads a file and returns the contents.</summary>
		///<param name="folder">Relative path of folder on the server.  Set to "/" in most cases.</param>
		///<param name="fileName">Can also contain subfolders.</param>
		///<param name="host">Web page or host or IP.  Should contain "ftp://".  Should not contain ending slash.</param>
		private static byte[] FtpDownload(string folder,string fileName,string host,string user,string pass) {
			//No remoting role check; no call to db.
			//The sitename should start with ftp. Subfolders can be part of siteName.
			byte[] newContent = new byte[1];
			string url=host+"/"+folder+"/"+fileName;
			NetworkCredential credentials = new NetworkCredential(user,pass);
			FtpWebRequest reqFTP = (FtpWebRequest)WebRequest.Create(url);
			reqFTP.UseBinary = true;
			reqFTP.Method = WebRequestMethods.Ftp.DownloadFile;
			reqFTP.Credentials = credentials;
			reqFTP.Timeout = -1;
			using(FtpWebResponse firstResponse = (FtpWebResponse)reqFTP.GetResponse()) {
				using(Stream downloadStream = firstResponse.GetResponseStream()) {
					using(StreamReader earlyReader = new StreamReader(downloadStream)) {
						newContent = Encoding.ASCII.GetBytes(earlyReader.ReadToEnd());
					}
				}
			}
			//No file will be saved.
			//do not close anything. ftp webrequests are fire and forget. A timeout error will be thrown for calling void methods.
			return newContent;
		}

	}
}
