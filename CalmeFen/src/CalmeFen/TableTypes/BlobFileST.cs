using System.IO;
using CodeBase;
using WeldaNex;

namespace CalmeFen.TableTypes {
	///<summary>Easy TableType to pass around raw document content. 
	///No File Recal.  No external dependency.  
	///Empty file names are bad and these define all the data for a file.
	///Can be serialized and sent between the gateway and DB server.</summary>
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = true, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class BlobFileST {
		/// <summary>
		/// Every field is a string, so the contents must already be text, for example encoded
		/// binary.
		/// </summary>
		public string FileName;
		public string FileContents;
		public string FileType;
	}
}
