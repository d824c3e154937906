using CodeBase;
using WeldaNex;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CalmeFen {
	///<summary>A class of static remoting methods that don't interact with the database at all.
	///Recommended when nothing needs to be decompressed, nothing needs database access, and you want the fastest possible response because nothing ever gets locked.</summary>
	public class CdtRPs {
		///<summary>Just initializing this once, instead of calling ODFileUtils.CombinePaths each method call.</summary>
		private static readonly string _cdtFolder;

		static CdtRPs() {
			_cdtFolder=ODFileUtils.CombinePaths(@"OpenDentalNoDocker",@"CalmeFen",@"Embeddables",@"CDT");
		}

		public static List<string> GetCDTFileNames(Credentials credentials) {
			try {
				DirectoryInfo dir=new DirectoryInfo(ODFileUtils.CombinePaths(InitWebCore.ApplicationPath,_cdtFolder));
				if(!dir.Exists) {
					throw new ApplicationException("");
				}
				return dir.GetFiles().Select(x => x.Name).ToList();
			}
			catch(Exception ex) {
				LogWeb.InsertException(ex);
				throw ex;
			}
		}

		public static BlobFileST GetCDTFile(Credentials credentials,string fileName) {
			try {
				if(!fileName.ToLower().EndsWith(@".txt") && !fileName.ToLower().EndsWith(@".pdf")) {
					throw new ApplicationException(@"Must be .txt or .pdf file.");
				}
				string cdtFolder=ODFileUtils.CombinePaths(InitWebCore.ApplicationPath,_cdtFolder);
				DirectoryInfo dirInfo=new DirectoryInfo(cdtFolder);
				//Is the CDT folder there on disk and ready to read?
				if(!dirInfo.Exists) {
					throw new ApplicationException("Must use the Update CDT feature inside Open Dental before downloading.");
				}
				//Verify that the file name provided exists inside the CDT folder.
				if(dirInfo.GetFiles().FirstOrDefault(x => x.Name==fileName)==null) {
					throw new ApplicationException(fileName+" does not exist.");
				}
				string filePath=ODFileUtils.CombinePaths(cdtFolder,fileName);
				return new BlobFileST {
					FileName=fileName,
					FileContents=Convert.ToBase64String(File.ReadAllBytes(filePath)),
					FileType=Mime.GetMimeType(fileName)
				};
			}
			catch(Exception ex) {
				LogWeb.InsertException(ex);
				throw ex;
			}
		}
	}
}
