using System.Collections.Generic;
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

		///<summary>The documents (PDFs) of the sent statements of the patient and the dependents, newest first.</summary>
		public static List<Document> GetStatementsForPat(long patNum,List<long> listDependents) {
			string patNums=string.Join(",",listDependents.Union(new[] { patNum }).Select(x => SOut.Long(x)));
			return RowCrud.TableToList<Document>(DataCore.GetTable("SELECT document.* FROM document INNER JOIN statement ON statement.DocNum=document.DocNum "
				+"WHERE statement.IsSent=1 AND statement.PatNum IN ("+patNums+") ORDER BY statement.DateSent DESC,document.DocNum DESC"));
		}

		///<summary>The documents of the patient and the dependents in the image categories shown in the patient portal (ImageCategorySpecial.W), newest first.</summary>
		public static List<Document> GetPatientPortalDocsForPat(long patNum,List<long> listDependents) {
			List<long> listDefNums=Defs.GetDefsForCategory(DefCat.ImageCats,true).FindAll(x => (x.ItemValue??"").Contains(ImageCategorySpecial.W.ToString())).Select(x => x.DefNum).ToList();
			if(listDefNums.Count==0) {
				return new List<Document>();
			}
			return RowCrud.SelectMany<Document>("PatNum IN ("+string.Join(",",listDependents.Union(new[] { patNum }).Select(x => SOut.Long(x)))+")"
				+" AND DocCategory IN ("+string.Join(",",listDefNums.Select(x => SOut.Long(x)))+")")
				.OrderByDescending(x => x.DateCreated).ToList();
		}
	}
}
