using System.Drawing;
using System.IO;
using System.Linq;
using CodeBase;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Rows of the document table: the images and files of patients in the A to Z folder.</summary>
	public class Documents {
		///<summary>Inserts the document; its file name becomes the patient's name and the new DocNum with the extension given, so it is unique in the
		///patient's folder. Returns the DocNum.</summary>
		public static long Insert(Document doc,Patient pat) {
			doc.DocNum=0;
			RowCrud.Insert(doc);
			Document docOld=doc.Copy();
			doc.FileName=pat.LName+pat.FName+doc.DocNum+Path.GetExtension(doc.FileName??"");
			RowCrud.Update(doc,docOld);
			return doc.DocNum;
		}

		public static Document GetByNum(long docNum) {
			return RowCrud.SelectOne<Document>(docNum);
		}

		public static void Update(Document doc) {
			Document docOld=GetByNum(doc.DocNum);
			RowCrud.Update(doc,docOld??new Document());
		}

		public static void Delete(Document doc) {
			DataCore.NonQ("DELETE FROM document WHERE DocNum="+SOut.Long(doc.DocNum));
		}

		///<summary>The patient's newest picture (a document in the patient picture category) read from the patient's folder, or null if there is none
		///or its file is missing.</summary>
		public static void GetPatPict(long patNum,string patFolder,out Bitmap bitmap) {
			bitmap=null;
			long defNumPict=Defs.GetImageCat(ImageCategorySpecial.P);
			if(defNumPict==0) {
				return;
			}
			Document doc=RowCrud.SelectMany<Document>("PatNum="+SOut.Long(patNum)+" AND DocCategory="+SOut.Long(defNumPict))
				.OrderByDescending(x => x.DateCreated).ThenByDescending(x => x.DocNum).FirstOrDefault();
			if(doc==null) {
				return;
			}
			string path=ODFileUtils.CombinePaths(patFolder,doc.FileName);
			if(!File.Exists(path)) {
				return;
			}
			using(Bitmap bitmapFile=new Bitmap(path)) {
				bitmap=new Bitmap(bitmapFile);
			}
		}
	}
}
