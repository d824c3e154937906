/*
 * Converts SMSMTReceipt records between three forms: an XML string, typed objects and a DataTable.
 * Serialize writes each field as a child element with fixed date and number formats. Deserialize
 * reads the elements back by name with those same formats, so the two methods must change
 * together. FromDataTable builds objects from table rows and skips any row that fails to convert.
 * ListToTable produces a table with one string column per field. Strings are unescaped by
 * SerializeStringEscapes when read from XML or from a table.
 */
using System.Xml;
using System.Text;
using System.IO;
using System.Globalization;
using CalmeFen.TableTypes;
using System.Collections.Generic;
using System.Data;
using System;
using DataConnectionBase;

namespace CalmeFen.Serializing {
	public class SMSMTReceipt {
		///<summary>Serializes an instance of the SMSMTReceipt class to an XML string.</summary>
		public static string Serialize(TableTypes.SMSMTReceipt smsmtreceipt) {
			StringBuilder strBuild=new StringBuilder();
			// A null receipt yields an error element rather than an exception; handing that string
			// to Deserialize matches no field names and returns a receipt with default values.
			if(smsmtreceipt==null) {
				strBuild.Append("<Error>uninitialized</Error>");
				return strBuild.ToString();
			}
			strBuild.Append("<SMSMTReceipt>");
			strBuild.Append("<SMSMTReceiptNum>").Append(smsmtreceipt.SMSMTReceiptNum).Append("</SMSMTReceiptNum>");
			strBuild.Append("<GuidMessage>").Append(SerializeStringEscapes.EscapeForXml(smsmtreceipt.GuidMessage)).Append("</GuidMessage>");
			strBuild.Append("<PhonePat>").Append(SerializeStringEscapes.EscapeForXml(smsmtreceipt.PhonePat)).Append("</PhonePat>");
			strBuild.Append("<PhoneProv>").Append(SerializeStringEscapes.EscapeForXml(smsmtreceipt.PhoneProv)).Append("</PhoneProv>");
			// "HH" is the 24-hour clock, so an afternoon time reads back as written.
			strBuild.Append("<DateTimePatRcv>").Append(smsmtreceipt.DateTimePatRcv.ToString("dd/MM/yyyy HH:mm:ss")).Append("</DateTimePatRcv>");
			strBuild.Append("<DateTimeVendorSent>").Append(smsmtreceipt.DateTimeVendorSent.ToString("dd/MM/yyyy HH:mm:ss")).Append("</DateTimeVendorSent>");
			// The en-US format fixes the decimal separator as a point, so 0.075 is written as
			// "0.075" on any machine and Deserialize parses it back with the same format.
			strBuild.Append("<MsgCostEuro>").Append(smsmtreceipt.MsgCostEuro.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</MsgCostEuro>");
			strBuild.Append("<Status>").Append(SerializeStringEscapes.EscapeForXml(smsmtreceipt.Status)).Append("</Status>");
			strBuild.Append("<StatusCodeForReceipt>").Append(smsmtreceipt.StatusCodeForReceipt).Append("</StatusCodeForReceipt>");
			strBuild.Append("<DebugError>").Append(SerializeStringEscapes.EscapeForXml(smsmtreceipt.DebugError)).Append("</DebugError>");
			// The enum is written by member name, which Enum.Parse in Deserialize turns back into
			// the value.
			strBuild.Append("<VendorPlatform>").Append(SerializeStringEscapes.EscapeForXml(smsmtreceipt.VendorPlatform.ToString())).Append("</VendorPlatform>");
			strBuild.Append("</SMSMTReceipt>");
			return strBuild.ToString();
		}

		///<summary>Deserializes an SMSMTReceipt XML string to an instance of the SMSMTReceipt class.</summary>
		public static TableTypes.SMSMTReceipt Deserialize(string xml) {
			TableTypes.SMSMTReceipt smsmtreceipt=new TableTypes.SMSMTReceipt();
			using(XmlReader reader = XmlReader.Create(new StringReader(xml))) {
				// MoveToContent lands on the root element; a self-closing root such as
				// <SMSMTReceipt/> returns null instead of an empty object.
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					// Elements may come in any order; unknown names are ignored, and a missing
					// element leaves that field at its default.
					if(reader.IsStartElement()) {
						string nodeName=reader.Name;
						// Steps from the start tag onto its text node so that ReadContentAsString
						// returns the element's value.
						reader.Read();
						switch(nodeName) {
							case "SMSMTReceiptNum":
								// Empty or malformed text throws here, and the exception leaves
								// Deserialize uncaught.
								smsmtreceipt.SMSMTReceiptNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "GuidMessage":
								smsmtreceipt.GuidMessage=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "PhonePat":
								smsmtreceipt.PhonePat=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "PhoneProv":
								smsmtreceipt.PhoneProv=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "DateTimePatRcv":
								smsmtreceipt.DateTimePatRcv=DateTime.ParseExact(reader.ReadContentAsString(),"dd/MM/yyyy HH:mm:ss",null);
								break;
							case "DateTimeVendorSent":
								smsmtreceipt.DateTimeVendorSent=DateTime.ParseExact(reader.ReadContentAsString(),"dd/MM/yyyy HH:mm:ss",null);
								break;
							case "MsgCostEuro":
								smsmtreceipt.MsgCostEuro=Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								break;
							case "Status":
								smsmtreceipt.Status=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "StatusCodeForReceipt":
								smsmtreceipt.StatusCodeForReceipt=Convert.ToInt32(reader.ReadContentAsString());
								break;
							case "DebugError":
								smsmtreceipt.DebugError=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "VendorPlatform":
							// Enum.Parse is case-sensitive, throws on an unknown name, and also
							// accepts numeric text.
							smsmtreceipt.VendorPlatform=(SMSVendor)Enum.Parse(typeof(SMSVendor),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));
								break;
						}
					}
				}
			}
			return smsmtreceipt;
		}

		///<summary>Converts a DataTable into a List of TableTypes.SMSMTReceipt.</summary>
		public static List<TableTypes.SMSMTReceipt> FromDataTable(DataTable dataTable) {
			List<TableTypes.SMSMTReceipt> listSMSMTReceipts=new List<TableTypes.SMSMTReceipt>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// Any failure for a row, such as a missing column, a DBNull in a numeric column or
				// an unknown vendor name, silently drops that row, so the list can be shorter than
				// the table.
				try {
					TableTypes.SMSMTReceipt smsmtreceipt=new TableTypes.SMSMTReceipt();
					smsmtreceipt.SMSMTReceiptNum = Convert.ToInt64(dataTable.Rows[i]["SMSMTReceiptNum"]);
					smsmtreceipt.GuidMessage = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["GuidMessage"]));
					smsmtreceipt.PhonePat = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PhonePat"]));
					smsmtreceipt.PhoneProv = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PhoneProv"]));
					smsmtreceipt.DateTimePatRcv = SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimePatRcv"]));
					smsmtreceipt.DateTimeVendorSent = SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeVendorSent"]));
					smsmtreceipt.MsgCostEuro = Convert.ToSingle(dataTable.Rows[i]["MsgCostEuro"]);
					smsmtreceipt.Status = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Status"]));
					smsmtreceipt.StatusCodeForReceipt = Convert.ToInt32(dataTable.Rows[i]["StatusCodeForReceipt"]);
					smsmtreceipt.DebugError = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["DebugError"]));
					smsmtreceipt.VendorPlatform=(SMSVendor)Enum.Parse(typeof(SMSVendor),SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["VendorPlatform"])));
					listSMSMTReceipts.Add(smsmtreceipt);
				}
				catch {
				}
			}
			return listSMSMTReceipts;
		}

		///<summary>Converts a List to a DataTable.</summary>
		public static DataTable ListToTable(List<TableTypes.SMSMTReceipt> listSMSMTReceipts,string tableName="") {
			// A null or empty name falls back to the type name.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SMSMTReceipt";
			}
			DataTable table=new DataTable(tableName);
			// Columns added by name alone are string-typed, so every value below is stored as
			// text.
			table.Columns.Add("SMSMTReceiptNum");
			table.Columns.Add("GuidMessage");
			table.Columns.Add("PhonePat");
			table.Columns.Add("PhoneProv");
			table.Columns.Add("DateTimePatRcv");
			table.Columns.Add("DateTimeVendorSent");
			table.Columns.Add("MsgCostEuro");
			table.Columns.Add("Status");
			table.Columns.Add("StatusCodeForReceipt");
			table.Columns.Add("DebugError");
			table.Columns.Add("VendorPlatform");
			foreach(TableTypes.SMSMTReceipt smsmtreceipt in listSMSMTReceipts) {
				// Arguments must stay in the same order as the columns above. Strings go in
				// unescaped and the enum goes in by name, which is the form FromDataTable parses
				// back.
				table.Rows.Add(SOut.Long(smsmtreceipt.SMSMTReceiptNum),smsmtreceipt.GuidMessage,smsmtreceipt.PhonePat,smsmtreceipt.PhoneProv,SOut.DateT(smsmtreceipt.DateTimePatRcv,false),SOut.DateT(smsmtreceipt.DateTimeVendorSent,false),SOut.Float(smsmtreceipt.MsgCostEuro),smsmtreceipt.Status,SOut.Int(smsmtreceipt.StatusCodeForReceipt),smsmtreceipt.DebugError,smsmtreceipt.VendorPlatform.ToString());
			}
			return table;
		}

	}
}
