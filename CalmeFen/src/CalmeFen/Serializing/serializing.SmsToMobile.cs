/*
 * Converts WeldaNex.SmsToMobile records to and from XML strings and DataTables. Serialize and
 * Deserialize form one pair, and ListToTable and FromDataTable form the other. Within each pair
 * the field encodings match: bools become 1 or 0, enums become their ordinal, floats in the XML
 * use the en-US number format, and XML dates use the pattern "yyyyMMdd HH:mm:ss". A null object is
 * written as an empty element, which Deserialize turns back into null.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.Extensions;

#endregion

namespace CalmeFen.Serializing {
	/// <summary>
	/// Has only static methods and no fields, so calls need no setup and can come in any order.
	/// </summary>
	public class SmsToMobile {
		#region Methods - Public

		///<summary>Serializes the supplied object into an XML string. Used with xmlSerializer.Serialize() to write Middle Tier calls to the web service.  No DataSets were implemented in Middle Tier.</summary>
		public static string Serialize(WeldaNex.SmsToMobile smstomobile) {
			StringBuilder strbuild=new StringBuilder();
			// The self-closing element written here is what Deserialize's IsEmptyElement check
			// turns back into null.
			if(smstomobile==null) {
				strbuild.Append("<SmsToMobile />");
				return strbuild.ToString();
			}
			strbuild.Append("<SmsToMobile>");
			// Elements are written in a fixed order, but Deserialize matches them by name, so the
			// order itself carries no meaning.
			strbuild.Append("<SmsToMobileNum>").Append(smstomobile.SmsToMobileNum).Append("</SmsToMobileNum>");
			strbuild.Append("<PatNum>").Append(smstomobile.PatNum).Append("</PatNum>");
			strbuild.Append("<GuidMessage>").Append(SerializeStringEscapes.EscapeForXml(smstomobile.GuidMessage)).Append("</GuidMessage>");
			strbuild.Append("<GuidBatch>").Append(SerializeStringEscapes.EscapeForXml(smstomobile.GuidBatch)).Append("</GuidBatch>");
			strbuild.Append("<SmsPhoneNumber>").Append(SerializeStringEscapes.EscapeForXml(smstomobile.SmsPhoneNumber)).Append("</SmsPhoneNumber>");
			strbuild.Append("<MobilePhoneNumber>").Append(SerializeStringEscapes.EscapeForXml(smstomobile.MobilePhoneNumber)).Append("</MobilePhoneNumber>");
			// Written as 1 or 0; Deserialize treats any text other than "0" as true.
			strbuild.Append("<IsTimeSensitive>").Append(smstomobile.IsTimeSensitive?1:0).Append("</IsTimeSensitive>");
			// Enums travel as their ordinal, and Deserialize maps them back through
			// ToEnumFromOrdinal with the same enum type.
			strbuild.Append("<MsgType>").Append(smstomobile.MsgType.ToOrdinalFromEnum()).Append("</MsgType>");
			strbuild.Append("<MsgText>").Append(SerializeStringEscapes.EscapeForXml(smstomobile.MsgText)).Append("</MsgText>");
			strbuild.Append("<SmsStatus>").Append(smstomobile.SmsStatus.ToOrdinalFromEnum()).Append("</SmsStatus>");
			strbuild.Append("<MsgParts>").Append(smstomobile.MsgParts).Append("</MsgParts>");
			// The en-US format keeps a period as the decimal separator whatever the machine
			// culture, so 0.0075 is written "0.0075" and not "0,0075"; Deserialize parses with the
			// same format.
			strbuild.Append("<MsgChargeUSD>").Append(smstomobile.MsgChargeUSD.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</MsgChargeUSD>");
			strbuild.Append("<ClinicNum>").Append(smstomobile.ClinicNum).Append("</ClinicNum>");
			strbuild.Append("<CustErrorText>").Append(SerializeStringEscapes.EscapeForXml(smstomobile.CustErrorText)).Append("</CustErrorText>");
			// The pattern stops at seconds, so any milliseconds are lost when Deserialize parses
			// this back with the same pattern.
			strbuild.Append("<DateTimeSent>").Append(smstomobile.DateTimeSent.ToString("yyyyMMdd HH:mm:ss")).Append("</DateTimeSent>");
			strbuild.Append("<DateTimeTerminated>").Append(smstomobile.DateTimeTerminated.ToString("yyyyMMdd HH:mm:ss")).Append("</DateTimeTerminated>");
			strbuild.Append("<IsHidden>").Append(smstomobile.IsHidden?1:0).Append("</IsHidden>");
			strbuild.Append("<MsgDiscountUSD>").Append(smstomobile.MsgDiscountUSD.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</MsgDiscountUSD>");
			strbuild.Append("</SmsToMobile>");
			return strbuild.ToString();
		}

		///<summary>Deserializes the supplied XML string into an object. Used to read the incoming results of Middle Tier calls to the web service.  No DataSets were implemented in Middle Tier.</summary>
		public static WeldaNex.SmsToMobile Deserialize(string xml) {
			// Created before reading, so any field whose element is absent from the XML keeps its
			// default value.
			WeldaNex.SmsToMobile smstomobile=new WeldaNex.SmsToMobile();
			using(XmlReader reader = XmlReader.Create(new StringReader(xml))){
				// MoveToContent skips any declaration or whitespace and lands on the root element;
				// an empty root means Serialize was given null.
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;//return an null object.
				}
				// Each start element is matched by name, so element order does not matter and
				// unknown names fall through the switch and are skipped.
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string nodename=reader.Name;
						// Moves from the start tag onto its text node, which ReadContentAsString
						// then reads.
						reader.Read();
						switch(nodename) {
							case "SmsToMobileNum":
								// Non-numeric text makes Convert throw; nothing here catches it,
								// so the whole call fails rather than skipping the field.
								smstomobile.SmsToMobileNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "PatNum":
								smstomobile.PatNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "GuidMessage":
								smstomobile.GuidMessage=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "GuidBatch":
								smstomobile.GuidBatch=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "SmsPhoneNumber":
								smstomobile.SmsPhoneNumber=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "MobilePhoneNumber":
								smstomobile.MobilePhoneNumber=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "IsTimeSensitive":
								// Any text but "0" gives true, including an empty string.
								smstomobile.IsTimeSensitive=reader.ReadContentAsString()!="0";
								break;
							case "MsgType":
								smstomobile.MsgType=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<SmsMessageSource>();
								break;
							case "MsgText":
								smstomobile.MsgText=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "SmsStatus":
								smstomobile.SmsStatus=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<SmsDeliveryStatus>();
								break;
							case "MsgParts":
								smstomobile.MsgParts=Convert.ToInt32(reader.ReadContentAsString());
								break;
							case "MsgChargeUSD":
								// Parsed with the same en-US format Serialize uses, so the value
								// round-trips regardless of the machine culture.
								smstomobile.MsgChargeUSD=Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								break;
							case "ClinicNum":
								smstomobile.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "CustErrorText":
								smstomobile.CustErrorText=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "DateTimeSent":
								// The text must match the pattern exactly or ParseExact throws;
								// the null provider means the current culture is used.
								smstomobile.DateTimeSent=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMdd HH:mm:ss",null);
								break;
							case "DateTimeTerminated":
								smstomobile.DateTimeTerminated=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMdd HH:mm:ss",null);
								break;
							case "IsHidden":
								smstomobile.IsHidden=reader.ReadContentAsString()!="0";
								break;
							case "MsgDiscountUSD":
								smstomobile.MsgDiscountUSD=Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								break;
						}
					}
				}
			}
			return smstomobile;
		}

		///<summary>Deserializes the supplied DataTable into a list of this class. Used to map DataTables to lists for Middle Tier calls to the web service.  No DataSets were implemented in Middle Tier.</summary>
		public static List<WeldaNex.SmsToMobile> FromDataTable(DataTable dataTable) {
			// Rows are read in order, and each one becomes a list item only if every column
			// converts.
			List<WeldaNex.SmsToMobile> listSmsToMobiles=new List<WeldaNex.SmsToMobile>();
			WeldaNex.SmsToMobile smstomobile;
			// Because of the empty catch, a row with any missing column or failed conversion is
			// dropped without notice, so the list can be shorter than Rows.Count.
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					smstomobile=new WeldaNex.SmsToMobile();
					// Column names start lowercase, matching the names ListToTable creates.
					smstomobile.SmsToMobileNum=Convert.ToInt64(dataTable.Rows[i]["smsToMobileNum"]);
					smstomobile.PatNum=Convert.ToInt64(dataTable.Rows[i]["patNum"]);
					smstomobile.GuidMessage=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["guidMessage"]));
					smstomobile.GuidBatch=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["guidBatch"]));
					smstomobile.SmsPhoneNumber=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["smsPhoneNumber"]));
					smstomobile.MobilePhoneNumber=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["mobilePhoneNumber"]));
					// The cell must convert to a 16-bit integer: 0 gives false and any other
					// number gives true. Text such as "True" throws, and the row is dropped.
					smstomobile.IsTimeSensitive=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["isTimeSensitive"]));
					smstomobile.MsgType=Convert.ToInt32(dataTable.Rows[i]["msgType"]).ToEnumFromOrdinal<SmsMessageSource>();
					smstomobile.MsgText=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["msgText"]));
					smstomobile.SmsStatus=Convert.ToInt32(dataTable.Rows[i]["smsStatus"]).ToEnumFromOrdinal<SmsDeliveryStatus>();
					smstomobile.MsgParts=Convert.ToInt32(dataTable.Rows[i]["msgParts"]);
					// Unlike Deserialize, no format provider is passed here, so a string cell is
					// parsed with the current culture.
					smstomobile.MsgChargeUSD=Convert.ToSingle(dataTable.Rows[i]["msgChargeUSD"]);
					smstomobile.ClinicNum=Convert.ToInt64(dataTable.Rows[i]["clinicNum"]);
					smstomobile.CustErrorText=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["custErrorText"]));
					smstomobile.DateTimeSent=SIn.DateT(Convert.ToString(dataTable.Rows[i]["dateTimeSent"]));
					smstomobile.DateTimeTerminated=SIn.DateT(Convert.ToString(dataTable.Rows[i]["dateTimeTerminated"]));
					smstomobile.IsHidden=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["isHidden"]));
					smstomobile.MsgDiscountUSD=Convert.ToSingle(dataTable.Rows[i]["msgDiscountUSD"]);
					// Added only after every field is set, so no partly filled object ever reaches
					// the list.
					listSmsToMobiles.Add(smstomobile);
				}
				catch{
					
				}
			}
			return listSmsToMobiles;
		}

		///<summary>Converts a list of WeldaNex.SmsToMobile to a DataTable for sending to the client. Can't send DataSets back from a web service. If tableName is supplied, it will be set as the TableName.</summary>
		public static DataTable ListToTable(List<WeldaNex.SmsToMobile> listSmsToMobiles,string tableName="") {
			// Both null and empty fall back to the default name.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SmsToMobile";
			}
			// The columns are added without a type, so they hold strings and each row value is
			// stored as its string form.
			DataTable table=new DataTable(tableName);
			table.Columns.Add("smsToMobileNum");
			table.Columns.Add("patNum");
			table.Columns.Add("guidMessage");
			table.Columns.Add("guidBatch");
			table.Columns.Add("smsPhoneNumber");
			table.Columns.Add("mobilePhoneNumber");
			table.Columns.Add("isTimeSensitive");
			table.Columns.Add("msgType");
			table.Columns.Add("msgText");
			table.Columns.Add("smsStatus");
			table.Columns.Add("msgParts");
			table.Columns.Add("msgChargeUSD");
			table.Columns.Add("clinicNum");
			table.Columns.Add("custErrorText");
			table.Columns.Add("dateTimeSent");
			table.Columns.Add("dateTimeTerminated");
			table.Columns.Add("isHidden");
			table.Columns.Add("msgDiscountUSD");
			// listSmsToMobiles must not be null. The entries in each object array must stay in the
			// same order as the columns above, because rows are filled by position.
			foreach(WeldaNex.SmsToMobile smstomobile in listSmsToMobiles) {
				// String fields go in as they are, while numbers, bools, enums and dates first
				// pass through the SOut helpers.
				table.Rows.Add(new object[] {
					SOut.Long(smstomobile.SmsToMobileNum),
					SOut.Long(smstomobile.PatNum),
					smstomobile.GuidMessage,
					smstomobile.GuidBatch,
					smstomobile.SmsPhoneNumber,
					smstomobile.MobilePhoneNumber,
					SOut.Bool(smstomobile.IsTimeSensitive),
					SOut.Int(smstomobile.MsgType.ToOrdinalFromEnum()),
					smstomobile.MsgText,
					SOut.Int(smstomobile.SmsStatus.ToOrdinalFromEnum()),
					SOut.Int(smstomobile.MsgParts),
					SOut.Float(smstomobile.MsgChargeUSD),
					SOut.Long(smstomobile.ClinicNum),
					smstomobile.CustErrorText,
					SOut.DateT(smstomobile.DateTimeSent,false),
					SOut.DateT(smstomobile.DateTimeTerminated,false),
					SOut.Bool(smstomobile.IsHidden),
					SOut.Float(smstomobile.MsgDiscountUSD),
				});
			}
			// An empty list still returns the table with all eighteen columns and no rows.
			return table;
		}

		#endregion Methods - Public
	}
}
