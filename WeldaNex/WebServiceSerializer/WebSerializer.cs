using System.Text;
using System.Xml;

namespace WeldaNex.WebServiceSerializer {
	///<summary>Settings of the XML written for the web services.</summary>
	public class WebSerializer {
		///<summary>Indented UTF-8 XML; without the XML declaration when omitXmlDeclaration, for a fragment that goes inside another document.</summary>
		public static XmlWriterSettings CreateXmlWriterSettings(bool omitXmlDeclaration) {
			return new XmlWriterSettings {
				Indent=true,
				IndentChars="    ",
				Encoding=Encoding.UTF8,
				OmitXmlDeclaration=omitXmlDeclaration
			};
		}
	}
}
