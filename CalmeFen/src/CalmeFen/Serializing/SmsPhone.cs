/*
 * Converts SmsPhone objects to and from a hand-built XML string, and between lists of them and
 * DataTables. Serialize and Deserialize share one element layout, so the two must change together.
 * XML strings are escaped on the way out and unescaped on the way in, and dates use one fixed text
 * pattern on both sides. The table conversions do not carry IsPrimary, so it keeps its default
 * after a pass through FromDataTable.
 */
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace CalmeFen.Serializing {
	///<summary>SmsPhone web serializer.</summary>
	public class SmsPhone {
		/// <summary>
		/// A null phone becomes a self-closing element, which Deserialize turns back into null.
		/// </summary>
		public static string Serialize(WeldaNex.SmsPhone smsphone) {
			StringBuilder strbuild=new StringBuilder();
			if(smsphone==null) {
				strbuild.Append("<SmsPhone />");
			}
			else {
				strbuild.Append("<SmsPhone>");
				strbuild.Append("<SmsPhoneNum>").Append(smsphone.SmsPhoneNum).Append("</SmsPhoneNum>");
				strbuild.Append("<ClinicNum>").Append(smsphone.ClinicNum).Append("</ClinicNum>");
				strbuild.Append("<PhoneNumber>").Append(SerializeStringEscapes.EscapeForXml(smsphone.PhoneNumber)).Append("</PhoneNumber>");
				// This 24-hour pattern must match the ParseExact pattern in Deserialize exactly,
				// or reading the value back fails.
				strbuild.Append("<DateTimeActive>").Append(smsphone.DateTimeActive.ToString("yyyy-MM-dd HH:mm:ss")).Append("</DateTimeActive>");
				strbuild.Append("<DateTimeInactive>").Append(smsphone.DateTimeInactive.ToString("yyyy-MM-dd HH:mm:ss")).Append("</DateTimeInactive>");
				strbuild.Append("<InactiveCode>").Append(SerializeStringEscapes.EscapeForXml(smsphone.InactiveCode)).Append("</InactiveCode>");
				strbuild.Append("<CountryCode>").Append(SerializeStringEscapes.EscapeForXml(smsphone.CountryCode)).Append("</CountryCode>");
				// IsPrimary is written as 1 or 0 because Deserialize treats only "1" as true.
				strbuild.Append("<IsPrimary>").Append(smsphone.IsPrimary?1:0).Append("</IsPrimary>");
				strbuild.Append("</SmsPhone>");
			}
			return strbuild.ToString();
		}

		/// <summary>
		/// Elements that are missing keep the defaults of a new SmsPhone. Unknown element names are
		/// skipped by the switch.
		/// </summary>
		public static WeldaNex.SmsPhone Deserialize(string xml) {
			WeldaNex.SmsPhone smsphone=new WeldaNex.SmsPhone();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				// A root written as a self-closing element stands for a null phone.
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					string elementString=reader.Name;
					// This moves past the start tag so ReadContentAsString reads the element's
					// text. If the element is empty, the result is an empty string, and then
					// Convert.ToInt64 or ParseExact throws.
					reader.Read();
					switch(elementString) {
						case "SmsPhoneNum":
							smsphone.SmsPhoneNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "ClinicNum":
							smsphone.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "PhoneNumber":
							smsphone.PhoneNumber=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "DateTimeActive":
							// With a null provider, the current culture is used, and any text that
							// departs from the pattern throws a FormatException.
							smsphone.DateTimeActive=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
							break;
						case "DateTimeInactive":
							smsphone.DateTimeInactive=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
							break;
						case "InactiveCode":
							smsphone.InactiveCode=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "CountryCode":
							smsphone.CountryCode=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "IsPrimary":
							// Any value other than exactly "1", such as "true", gives false.
							smsphone.IsPrimary=(reader.ReadContentAsString()=="1");
							break;
					}
				}
			}
			return smsphone;
		}
		
		///<summary>Takes a dataTable of SmsPhones and converts it to a List of SmsPhones.</summary>
		public static List<WeldaNex.SmsPhone> FromDataTable(DataTable dataTable) {
			List<WeldaNex.SmsPhone> listSmsPhones=new List<WeldaNex.SmsPhone>();
			// When a row has a missing column or a value that cannot be converted, it throws, and
			// the catch drops that row silently. The list can therefore be shorter than the table.
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					WeldaNex.SmsPhone smsPhone = new WeldaNex.SmsPhone();
					smsPhone.SmsPhoneNum=Convert.ToInt64(dataTable.Rows[i]["SmsPhoneNum"]);
					smsPhone.ClinicNum=Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
					smsPhone.PhoneNumber=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PhoneNumber"]));
					smsPhone.DateTimeActive=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeActive"]));
					smsPhone.DateTimeInactive=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeInactive"]));
					smsPhone.InactiveCode=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["InactiveCode"]));
					smsPhone.CountryCode=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CountryCode"]));
					listSmsPhones.Add(smsPhone);
				}
				catch { }
			}
			return listSmsPhones;
		}

		public static DataTable ListToTable(List<WeldaNex.SmsPhone> listSmsPhones,string tableName="") {
			// A null or empty name falls back to "SmsPhone".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SmsPhone";
			}
			DataTable table = new DataTable(tableName);
			// Columns are added without a type, so they hold the formatted values the SOut helpers
			// produce.
			table.Columns.Add("SmsPhoneNum");
			table.Columns.Add("ClinicNum");
			table.Columns.Add("PhoneNumber");
			table.Columns.Add("DateTimeActive");
			table.Columns.Add("DateTimeInactive");
			table.Columns.Add("InactiveCode");
			table.Columns.Add("CountryCode");

			foreach(WeldaNex.SmsPhone smsPhone in listSmsPhones){
				// The values are positional and must stay in the same order as the columns added
				// above.
				table.Rows.Add(
					DataConnectionBase.SOut.Long(smsPhone.SmsPhoneNum),
					DataConnectionBase.SOut.Long(smsPhone.ClinicNum),
					smsPhone.PhoneNumber,
					DataConnectionBase.SOut.DateT(smsPhone.DateTimeActive,false),
					DataConnectionBase.SOut.DateT(smsPhone.DateTimeInactive,false),
					smsPhone.InactiveCode,
					smsPhone.CountryCode
				);
			}

			return table;
		}
	}
}
