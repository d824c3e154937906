using System.Text;
using System.Xml;
using System.Xml.Serialization;
using WeldaNex.WebServiceSerializer;

namespace WeldaNex {
	///<summary>Wraps what the office sends to HQ's web services with who sends it.</summary>
	public class PayloadHelper {
		///<summary>obj as XML (XmlSerializer) inside an element named tagName, for the Payload of CreatePayload.</summary>
		public static string CreatePayloadContent<T>(T obj,string tagName) {
			StringBuilder builder=new StringBuilder();
			using(XmlWriter writer=XmlWriter.Create(builder,WebSerializer.CreateXmlWriterSettings(true))) {
				writer.WriteStartElement(tagName);
				XmlSerializerNamespaces namespaces=new XmlSerializerNamespaces();
				namespaces.Add("","");
				new XmlSerializer(typeof(T)).Serialize(writer,obj,namespaces);
				writer.WriteEndElement();
			}
			return builder.ToString();
		}

		///<summary>A Request document: Credentials (the office's registration key, practice title, program version and the eService the request is for) and Payload holding
		///payloadContentXml.</summary>
		public static string CreatePayload(string payloadContentXml,eServiceCode serviceCode) {
			StringBuilder builder=new StringBuilder();
			using(XmlWriter writer=XmlWriter.Create(builder,WebSerializer.CreateXmlWriterSettings(true))) {
				writer.WriteStartElement("Request");
				writer.WriteStartElement("Credentials");
				writer.WriteElementString("RegistrationKey",PrefC.GetString(PrefName.RegistrationKey));
				writer.WriteElementString("PracticeTitle",PrefC.GetString(PrefName.PracticeTitle));
				writer.WriteElementString("ProgramVersion",PrefC.GetString(PrefName.ProgramVersion));
				writer.WriteElementString("ServiceCode",((int)serviceCode).ToString());
				writer.WriteEndElement();
				writer.WriteStartElement("Payload");
				writer.WriteRaw(payloadContentXml);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			return builder.ToString();
		}
	}
}
