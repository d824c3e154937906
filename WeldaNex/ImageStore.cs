using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using CodeBase;
using DataConnectionBase;

namespace WeldaNex {
	///<summary>Where the office keeps its image files.</summary>
	public class ImageStore {
		///<summary>The A to Z folder (preference DocPath) when images are kept in a local folder; "" when they are kept in the database or the cloud.</summary>
		public static string GetPreferredAtoZpath() {
			if(PrefC.AtoZfolderUsed==DataStorageType.InDatabase) {
				return "";
			}
			return PrefC.GetString(PrefName.DocPath);
		}

		///<summary>The ProviderImages folder inside the A to Z folder.</summary>
		public static string GetProviderImagesFolder() {
			return ODFileUtils.CombinePaths(GetPreferredAtoZpath(),"ProviderImages");
		}

		///<summary>The patient's folder in the A to Z folder: its first letter, then the patient's ImageFolder (set to last and first name and PatNum
		///when empty). The folder is made if missing.</summary>
		public static string GetPatientFolder(Patient pat,string atoZpath) {
			if(string.IsNullOrEmpty(pat.ImageFolder)) {
				pat.ImageFolder=new string((pat.LName+pat.FName).Where(x => char.IsLetter(x)).ToArray())+pat.PatNum;
				DataCore.NonQ("UPDATE patient SET ImageFolder='"+SOut.String(pat.ImageFolder)+"' WHERE PatNum="+SOut.Long(pat.PatNum));
			}
			string folder=ODFileUtils.CombinePaths(atoZpath,pat.ImageFolder.Substring(0,1).ToUpper(),pat.ImageFolder);
			Directory.CreateDirectory(folder);
			return folder;
		}

		///<summary>Writes the image as the document's file in the patient's folder, in the format given.</summary>
		public static void SaveDocument(Document doc,Bitmap image,ImageFormat format,string patFolder) {
			image.Save(ODFileUtils.CombinePaths(patFolder,doc.FileName),format);
		}
	}
}
