/*
 * Deletes stale files in the subfolders of the web core's ccd folder, then removes any subfolder
 * left empty. Files less than three minutes old by creation time are kept, and each failed delete
 * is logged so the sweep goes on.
 */
using System;
using System.IO;
using CodeBase;
using WeldaNex;

namespace CalmeFen {
	///<summary>Moved out of EhrCCDs.cs so that the eConnector's signal thread can clean the CCD directory while the rest of EhrCCDs is not built.</summary>
	public partial class EhrCCDs {
		[DtoIgnoreWebCore(Ignore=DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static void CleanupCcdDirectory() {
			string directoryPath=ODFileUtils.CombinePaths(InitWebCore.ApplicationPath,"ccd");
			try {
				System.IO.DirectoryInfo di=new System.IO.DirectoryInfo(directoryPath);
				if(!di.Exists) {
					return;
				}
				DirectoryInfo[] arrSubDirs=di.GetDirectories();
				if(arrSubDirs==null || arrSubDirs.Length==0) {
					return;
				}
				foreach(DirectoryInfo subDir in arrSubDirs) {
					FileInfo[] arrFiles=subDir.GetFiles();
					if(arrFiles!=null && arrFiles.Length>=1) {
						foreach(FileInfo file in arrFiles) {
							DateTime runTime=DateTime.Now;
							TimeSpan diff=(runTime.Subtract(file.CreationTime));
							// Duration makes the age positive, so a creation time in the future
							// still counts by its distance: a file stamped two minutes ahead is
							// kept, and one stamped ten minutes ahead is deleted.
							diff=diff.Duration();
							if(diff.TotalMinutes<3) {
								continue;
							}
							try {
								file.Delete();
							}
							catch(Exception ex) {
								LogWeb.InsertException(ex,"Could not delete file in EhrCcds "+file.FullName);
							}
						}
					}
					if(subDir.GetFiles().Length==0) {
						try {
							subDir.Delete();
						}
						catch(Exception ex) {
							LogWeb.InsertException(ex,"Could not delete directory in EhrCcds "+subDir.FullName);
						}
					}
				}
			}
			catch(Exception ex) {
				LogWeb.InsertException(ex,"Could not delete directory in EhrCcds "+directoryPath);
			}
		}
	}
}
