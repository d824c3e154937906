using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml;

namespace WeldaNex.WebServiceSerializer {
	///<summary>Settings of the XML written for the web services.</summary>
	public class WebSerializer {
		///<summary>Reads the first element named tagName in xml, as CreatePayloadContent writes it: its child deserialized as T (XmlSerializer).</summary>
		public static T DeserializeTag<T>(string xml,string tagName) {
			XElement element=XElement.Parse(xml).DescendantsAndSelf(tagName).FirstOrDefault();
			if(element==null) {
				throw new Exception("The element "+tagName+" is missing from the answer.");
			}
			using(XmlReader reader=element.Elements().First().CreateReader()) {
				return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
			}
		}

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
