using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace WeldaNex.Email {
	///<summary>Turns requests and results into the XML sent over the email process's pipe. The pipe sends a line with the length, then the XML, so the XML is kept to one line: line breaks in values are written as character references.</summary>
	public static class Serializer {
		public static string SerializeRequest(EmailRequest request) {
			return Serialize(request);
		}

		public static EmailRequest DeserializeRequest(string xml) {
			return Deserialize<EmailRequest>(xml);
		}

		public static string SerializeResult(EmailResult result) {
			return Serialize(result);
		}

		public static EmailResult DeserializeResult(string xml) {
			return Deserialize<EmailResult>(xml);
		}

		private static string Serialize<T>(T obj) {
			StringBuilder strb=new StringBuilder();
			using(XmlWriter writer=XmlWriter.Create(strb,new XmlWriterSettings { OmitXmlDeclaration=true,NewLineHandling=NewLineHandling.Entitize })) {
				new XmlSerializer(typeof(T)).Serialize(writer,obj);
			}
			//Entitize writes carriage returns as references but leaves line feeds in text.
			return strb.Replace("\n","&#xA;").ToString();
		}

		private static T Deserialize<T>(string xml) {
			using(StringReader reader=new StringReader(xml)) {
				return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
			}
		}
	}
}
