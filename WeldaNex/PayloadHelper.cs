using System.Text;
using System.Xml;
using WeldaNex.WebServiceSerializer;

namespace WeldaNex {
	///<summary>Wraps what the office sends to HQ's web services with who sends it.</summary>
	public class PayloadHelper {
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
