/*
 * Carries an XSL file and an XML file, each as a name and contents string, plus a name for a zip
 * file.
 */
using WeldaNex;

namespace CalmeFen.TableTypes {
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = false, AutoGenCSharpDataInterface = false)]
	public class CCDPP {
		public string XslFileContents;
		public string XslFileName;
		public string XmlFileContents;
		public string XmlFileName;
		public string ZipFileName;
	}
}
