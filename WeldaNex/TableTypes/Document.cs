using System;

namespace WeldaNex {
	///<summary>A row of the document table.</summary>
	[Serializable]
	[CrudTable]
	public class Document:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long DocNum;
		public string Description;
		public DateTime DateCreated;
		public long DocCategory;
		public long PatNum;
		public string FileName;
		public ImageType ImgType;
		public bool IsFlipped;
		public int DegreesRotated;
		public string ToothNumbers;
		public string Note;
		public bool SigIsTopaz;
		public string Signature;
		public int CropX;
		public int CropY;
		public int CropW;
		public int CropH;
		public int WindowingMin;
		public int WindowingMax;
		public long MountItemNum;
		public DateTime DateTStamp;
		public string RawBase64;
		public string Thumbnail;
		public string ExternalGUID;
		public ExternalSourceType ExternalSource;

		public Document Copy() {
			return (Document)MemberwiseClone();
		}
	}

	///<summary>Where a document came from from outside. Stored as its name.</summary>
	public enum ExternalSourceType {
		None
	}

	///<summary>The kind of a document. Stored as its ordinal.</summary>
	public enum ImageType {
		None,
		Photo
	}
}
