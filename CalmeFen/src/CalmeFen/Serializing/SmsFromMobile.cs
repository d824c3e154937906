/*
 * Converts WeldaNex.SmsFromMobile records to and from two forms: an XML string for the web
 * service, and a DataTable. Serialize writes one element per field. It escapes strings with
 * SerializeStringEscapes.EscapeForXml, formats the date as yyyyMMddHHmmss, writes the enum as its
 * ordinal and writes the bool as 1 or 0. Deserialize reads those same encodings back.
 * FromDataTable builds objects from rows keyed by the same column names that ListToTable creates.
 * Element names, column names and value formats must stay matched across these methods, or a round
 * trip loses or misreads fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.Extensions;

namespace CalmeFen.Serializing {
	public class SmsFromMobile {
		///<summary>Serializes the supplied objects into an xml string for the web service.</summary>
		public static string Serialize(WeldaNex.SmsFromMobile smsfrommobile) {
			StringBuilder strbuild=new StringBuilder();
			// A null object becomes a self-closing root element marked xsi:nil. Deserialize sees
			// that empty root and returns null.
			if(smsfrommobile == null) {//We need to let the server know when the object we are passing is null.
				strbuild.Append("<SmsFromMobile xmlns:xsi=\"").Append(System.Xml.Schema.XmlSchema.InstanceNamespace).Append("\" xsi:nil=\"true\"/>");
				return strbuild.ToString();
			}
			// A non-null object always gets child elements, so its root is never empty and
			// Deserialize will not mistake it for null.
			strbuild.Append("<SmsFromMobile>");
			strbuild.Append("<SmsFromMobileNum>").Append(smsfrommobile.SmsFromMobileNum).Append("</SmsFromMobileNum>");
			strbuild.Append("<PatNum>").Append(smsfrommobile.PatNum).Append("</PatNum>");
			strbuild.Append("<ClinicNum>").Append(smsfrommobile.ClinicNum).Append("</ClinicNum>");
			strbuild.Append("<CommlogNum>").Append(smsfrommobile.CommlogNum).Append("</CommlogNum>");
			strbuild.Append("<MsgText>").Append(SerializeStringEscapes.EscapeForXml(smsfrommobile.MsgText)).Append("</MsgText>");
			// The 14-digit format keeps whole seconds only, so any fraction of a second is
			// dropped. Deserialize parses exactly this pattern, so both must change together.
			strbuild.Append("<DateTimeReceived>").Append(smsfrommobile.DateTimeReceived.ToString("yyyyMMddHHmmss")).Append("</DateTimeReceived>");
			strbuild.Append("<SmsPhoneNumber>").Append(SerializeStringEscapes.EscapeForXml(smsfrommobile.SmsPhoneNumber)).Append("</SmsPhoneNumber>");
			strbuild.Append("<MobilePhoneNumber>").Append(SerializeStringEscapes.EscapeForXml(smsfrommobile.MobilePhoneNumber)).Append("</MobilePhoneNumber>");
			strbuild.Append("<MsgPart>").Append(smsfrommobile.MsgPart).Append("</MsgPart>");
			strbuild.Append("<MsgTotal>").Append(smsfrommobile.MsgTotal).Append("</MsgTotal>");
			strbuild.Append("<MsgRefID>").Append(SerializeStringEscapes.EscapeForXml(smsfrommobile.MsgRefID)).Append("</MsgRefID>");
			// The enum is sent as its ordinal. Deserialize and FromDataTable turn it back with
			// ToEnumFromOrdinal.
			strbuild.Append("<SmsStatus>").Append(smsfrommobile.SmsStatus.ToOrdinalFromEnum()).Append("</SmsStatus>");
			strbuild.Append("<Flags>").Append(SerializeStringEscapes.EscapeForXml(smsfrommobile.Flags)).Append("</Flags>");
			// Deserialize treats any value other than "0" as true, so 1 reads back as true.
			strbuild.Append("<IsHidden>").Append(smsfrommobile.IsHidden ? 1 : 0).Append("</IsHidden>");
			strbuild.Append("<MatchCount>").Append(smsfrommobile.MatchCount).Append("</MatchCount>");
			strbuild.Append("<GuidMessage>").Append(SerializeStringEscapes.EscapeForXml(smsfrommobile.GuidMessage)).Append("</GuidMessage>");
			strbuild.Append("</SmsFromMobile>");
			return strbuild.ToString();
		}

		///<summary>Deserializes the supplied XML into an object.</summary>
		public static WeldaNex.SmsFromMobile Deserialize(string xml) {
			WeldaNex.SmsFromMobile obj=new WeldaNex.SmsFromMobile();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// MoveToContent positions the reader on the root element. If the root is
				// self-closing, it is the nil form written for a null object, and null is
				// returned.
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				// Every node is visited. Only start elements are handled, so end tags and
				// whitespace are passed over.
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					// The name is saved before Read moves the reader off the start tag and onto
					// its text, which ReadContentAsString then consumes.
					string s=reader.Name;
					reader.Read();
	 				// Elements are matched by name, so their order in the XML does not matter.
	 				// Unknown names fall through untouched. A field with no element keeps whatever
	 				// value the new object started with.
	 				switch(s) {
	 					case "SmsFromMobileNum":
	 						obj.SmsFromMobileNum=Convert.ToInt64(reader.ReadContentAsString());
	 						break;
	 					case "PatNum":
	 						obj.PatNum=Convert.ToInt64(reader.ReadContentAsString());
	 						break;
	 					case "ClinicNum":
	 						obj.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
	 						break;
	 					case "CommlogNum":
	 						obj.CommlogNum=Convert.ToInt64(reader.ReadContentAsString());
	 						break;
	 					case "MsgText":
	 						obj.MsgText=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
	 						break;
	 					case "DateTimeReceived":
	 						// With a null provider, ParseExact uses the current culture, but this
	 						// all-digit pattern is what Serialize writes.
	 						obj.DateTimeReceived=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
	 						break;
	 					case "SmsPhoneNumber":
	 						obj.SmsPhoneNumber=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
	 						break;
	 					case "MobilePhoneNumber":
	 						obj.MobilePhoneNumber=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
	 						break;
	 					case "MsgPart":
	 						obj.MsgPart=Convert.ToInt32(reader.ReadContentAsString());
	 						break;
	 					case "MsgTotal":
	 						obj.MsgTotal=Convert.ToInt32(reader.ReadContentAsString());
	 						break;
	 					case "MsgRefID":
	 						obj.MsgRefID=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
	 						break;
	 					case "SmsStatus":
	 						// The integer is parsed first and then mapped to a SmsFromStatus value
	 						// by its position.
	 						obj.SmsStatus=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<SmsFromStatus>();
	 						break;
	 					case "Flags":
	 						obj.Flags=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
	 						break;
	 					case "IsHidden":
	 						obj.IsHidden=reader.ReadContentAsString()!="0";
	 						break;
	 					case "MatchCount":
	 						obj.MatchCount=Convert.ToInt32(reader.ReadContentAsString());
	 						break;
	 					case "GuidMessage":
	 						obj.GuidMessage=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
	 						break;
					}
				}
			}
			return obj;
		}

		///<summary>Fills a list of objects from a dataTable.</summary>
		public static List<WeldaNex.SmsFromMobile> FromDataTable(DataTable dataTable) {
			List<WeldaNex.SmsFromMobile> listSmsFromMobile=new List<WeldaNex.SmsFromMobile>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// Any exception while reading a row, such as a missing column or an unconvertible
				// value, is caught and the row is skipped. The returned list can therefore hold
				// fewer items than the table has rows.
				try {
					WeldaNex.SmsFromMobile smsfrommobile=new WeldaNex.SmsFromMobile();
					smsfrommobile.SmsFromMobileNum=Convert.ToInt64(dataTable.Rows[i]["SmsFromMobileNum"]);
					smsfrommobile.PatNum=Convert.ToInt64(dataTable.Rows[i]["PatNum"]);
					smsfrommobile.ClinicNum=Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
					smsfrommobile.CommlogNum=Convert.ToInt64(dataTable.Rows[i]["CommlogNum"]);
					// String columns pass through ReplaceEscapes here, just as Deserialize does
					// with XML text.
					smsfrommobile.MsgText=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MsgText"]));
					smsfrommobile.DateTimeReceived=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeReceived"]));
					smsfrommobile.SmsPhoneNumber=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["SmsPhoneNumber"]));
					smsfrommobile.MobilePhoneNumber=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MobilePhoneNumber"]));
					smsfrommobile.MsgPart=Convert.ToInt32(dataTable.Rows[i]["MsgPart"]);
					smsfrommobile.MsgTotal=Convert.ToInt32(dataTable.Rows[i]["MsgTotal"]);
					smsfrommobile.MsgRefID=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MsgRefID"]));
					smsfrommobile.SmsStatus=Convert.ToInt32(dataTable.Rows[i]["SmsStatus"]).ToEnumFromOrdinal<SmsFromStatus>();
					smsfrommobile.Flags=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Flags"]));
					// The column is read as a 16-bit integer, and any nonzero value becomes true.
					smsfrommobile.IsHidden=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsHidden"]));
					smsfrommobile.MatchCount=Convert.ToInt32(dataTable.Rows[i]["MatchCount"]);
					smsfrommobile.GuidMessage=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["GuidMessage"]));
					listSmsFromMobile.Add(smsfrommobile);
				}
				catch { }
			}
			return listSmsFromMobile;
		}

		///<summary>Fills a Datatable from a list of objects.</summary>
		public static DataTable ListToTable(List<WeldaNex.SmsFromMobile> listSmsFromMobiles,string tableName="") {
			// A null or empty name falls back to the type name, so the table always has a name.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SmsFromMobile";
			}
			DataTable dataTable=new DataTable(tableName);
			// These columns are added without a type, so each one is string-typed. The values
			// below are formatted through SOut before they are stored.
			dataTable.Columns.Add("SmsFromMobileNum");
			dataTable.Columns.Add("PatNum");
			dataTable.Columns.Add("ClinicNum");
			dataTable.Columns.Add("CommlogNum");
			dataTable.Columns.Add("MsgText");
			dataTable.Columns.Add("DateTimeReceived");
			dataTable.Columns.Add("SmsPhoneNumber");
			dataTable.Columns.Add("MobilePhoneNumber");
			dataTable.Columns.Add("MsgPart");
			dataTable.Columns.Add("MsgTotal");
			dataTable.Columns.Add("MsgRefID");
			dataTable.Columns.Add("SmsStatus");
			dataTable.Columns.Add("Flags");
			dataTable.Columns.Add("IsHidden");
			dataTable.Columns.Add("MatchCount");
			dataTable.Columns.Add("GuidMessage");
			// Iterating the list with foreach assumes it is not null. An empty list yields a table
			// with columns but no rows.
			foreach(WeldaNex.SmsFromMobile smsfrommobile in listSmsFromMobiles) {
				// Values are positional and must follow the column order added above. String
				// fields go in as they are, without EscapeForXml, while FromDataTable still runs
				// ReplaceEscapes on them when reading back.
				dataTable.Rows.Add(new object[] {
					SOut.Long(smsfrommobile.SmsFromMobileNum),
					SOut.Long(smsfrommobile.PatNum),
					SOut.Long(smsfrommobile.ClinicNum),
					SOut.Long(smsfrommobile.CommlogNum),
					smsfrommobile.MsgText,
					SOut.DateT(smsfrommobile.DateTimeReceived,false),
					smsfrommobile.SmsPhoneNumber,
					smsfrommobile.MobilePhoneNumber,
					SOut.Int(smsfrommobile.MsgPart),
					SOut.Int(smsfrommobile.MsgTotal),
					smsfrommobile.MsgRefID,
					SOut.Int(smsfrommobile.SmsStatus.ToOrdinalFromEnum()),
					smsfrommobile.Flags,
					SOut.Bool(smsfrommobile.IsHidden),
					SOut.Int(smsfrommobile.MatchCount),
					smsfrommobile.GuidMessage,
				});
			}
			return dataTable;
		}
	}
}
