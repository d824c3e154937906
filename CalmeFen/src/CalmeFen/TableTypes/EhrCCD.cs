/*
 * Carries XSL and XML file names and contents plus a zip file name, like CCDPP but with C# DTO
 * methods enabled.
 */
using WeldaNex;

namespace CalmeFen.TableTypes {
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = true, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class EhrCCD {
		public string XslFileName;
		public string XslFileContent;
		public string XmlFileName;
		public string XmlFileContent;
		public string ZipFileName;
	}
}
