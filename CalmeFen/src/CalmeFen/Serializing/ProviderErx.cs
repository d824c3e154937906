/*
 * Converts WeldaNex.ProviderErx records between objects, an XML string and DataTable rows.
 * Serialize writes one child element per field under a ProviderErx root, or "<null />" for a null
 * record, and Deserialize reads that shape back. FromDataTable and ListToTable make the same round
 * trip through a DataTable whose column names match the field names. Enum fields go out through
 * ToOrdinalFromEnum and come back from an Int32 through ToEnumFromOrdinal, so both XML and table
 * hold integers for them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.Extensions;

namespace CalmeFen.Serializing {
	/// <summary>
	/// Has only static methods and no fields, so the methods share no state and can be called in
	/// any order.
	/// </summary>
	public class ProviderErx {
		///<summary>Convert ProviderErx class member values to XML string.</summary>
		public static string Serialize(WeldaNex.ProviderErx providererx) {
			StringBuilder sb=new StringBuilder();
			// A null record becomes the self-closing "<null />", which Deserialize sees as an
			// empty root element and turns back into null.
			if(providererx==null) {
				sb.Append("<null />");
				return sb.ToString();
			}
			sb.Append("<ProviderErx>");
			sb.Append("<ProviderErxNum>").Append(providererx.ProviderErxNum).Append("</ProviderErxNum>");
			sb.Append("<PatNum>").Append(providererx.PatNum).Append("</PatNum>");
			// Text fields are passed through EscapeForXml before being placed between tags, while
			// the long fields are appended in their default ToString form.
			sb.Append("<NationalProviderID>").Append(SerializeStringEscapes.EscapeForXml(providererx.NationalProviderID)).Append("</NationalProviderID>");
			sb.Append("<IsEnabled>").Append((providererx.IsEnabled.ToOrdinalFromEnum())).Append("</IsEnabled>");
			// Booleans are written as the digits 1 or 0 rather than as true or false.
			sb.Append("<IsIdentifyProofed>").Append(providererx.IsIdentifyProofed?1:0).Append("</IsIdentifyProofed>");
			sb.Append("<IsSentToHq>").Append(providererx.IsSentToHq?1:0).Append("</IsSentToHq>");
			sb.Append("<IsEpcs>").Append(providererx.IsEpcs?1:0).Append("</IsEpcs>");
			sb.Append("<ErxType>").Append((providererx.ErxType.ToOrdinalFromEnum())).Append("</ErxType>");
			sb.Append("<UserId>").Append(SerializeStringEscapes.EscapeForXml(providererx.UserId)).Append("</UserId>");
			sb.Append("<AccountId>").Append(SerializeStringEscapes.EscapeForXml(providererx.AccountId)).Append("</AccountId>");
			sb.Append("<RegistrationKeyNum>").Append(providererx.RegistrationKeyNum).Append("</RegistrationKeyNum>");
			sb.Append("</ProviderErx>");
			return sb.ToString();
		}

		///<summary>Returns a ProviderErx object that has had its member values filled from values in an XML.</summary>
		public static WeldaNex.ProviderErx Deserialize(string xml) {
			WeldaNex.ProviderErx providererx=new WeldaNex.ProviderErx();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// MoveToContent skips any declaration or whitespace so that IsEmptyElement tests
				// the root element itself.
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				// On each start element the name is saved before the extra Read moves onto its
				// text node, so ReadContentAsString returns that element's value. Elements missing
				// from the switch are skipped, and fields whose elements are absent keep the
				// defaults of a new ProviderErx.
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string elementName=reader.Name;
						reader.Read();
						switch(elementName) {
							case "ProviderErxNum":
								// Convert.ToInt64 throws on non-numeric text, and nothing in this
								// method catches it, so the exception reaches the caller.
								providererx.ProviderErxNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "PatNum":
								providererx.PatNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "NationalProviderID":
								providererx.NationalProviderID=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "IsEnabled":
								providererx.IsEnabled=(Convert.ToInt32(reader.ReadContentAsString())).ToEnumFromOrdinal<WeldaNex.ErxStatus>();
								break;
							case "IsIdentifyProofed":
								providererx.IsIdentifyProofed=reader.ReadContentAsString()!="";
								break;
							case "IsSentToHq":
								providererx.IsSentToHq=reader.ReadContentAsString()!="";
								break;
							case "IsEpcs":
								providererx.IsEpcs=reader.ReadContentAsString()!="";
								break;
							case "ErxType":
								providererx.ErxType=(Convert.ToInt32(reader.ReadContentAsString())).ToEnumFromOrdinal<WeldaNex.ErxOption>();
								break;
							case "UserId":
								providererx.UserId=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "AccountId":
								providererx.AccountId=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "RegistrationKeyNum":
								providererx.RegistrationKeyNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
						}
					}
				}
			}
			return providererx;
		}

		///<summary>Packages everything up in a list. Protects from failure when table does not have all the appropriate columns.</summary>
		public static List<WeldaNex.ProviderErx> FromDataTable(DataTable dataTable) {
			List<WeldaNex.ProviderErx> providererxList= new List<WeldaNex.ProviderErx>();
			// Each row is converted inside its own try, so a row that fails is left out and the
			// rows after it are still read.
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					WeldaNex.ProviderErx pe=new WeldaNex.ProviderErx();
					// A DBNull value in a numeric column makes Convert throw, which drops the row
					// just as a missing column does.
					pe.ProviderErxNum=Convert.ToInt64(dataTable.Rows[i]["ProviderErxNum"]);
					pe.PatNum=Convert.ToInt64(dataTable.Rows[i]["PatNum"]);
					// Convert.ToString turns DBNull into an empty string instead of throwing.
					pe.NationalProviderID=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["NationalProviderID"]));
					pe.IsEnabled=(Convert.ToInt32(dataTable.Rows[i]["IsEnabled"])).ToEnumFromOrdinal<WeldaNex.ErxStatus>();
					// The value is read as a 16-bit integer, and any nonzero value gives true: "1"
					// becomes 1 and then true, "0" gives false. Text such as "True" fails the
					// Int16 parse and drops the row.
					pe.IsIdentifyProofed=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsIdentifyProofed"]));
					pe.IsSentToHq=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsSentToHq"]));
					pe.IsEpcs=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsEpcs"]));
					pe.ErxType=(Convert.ToInt32(dataTable.Rows[i]["ErxType"])).ToEnumFromOrdinal<WeldaNex.ErxOption>();
					pe.UserId=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["UserId"]));
					pe.AccountId=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["AccountId"]));
					pe.RegistrationKeyNum=Convert.ToInt64(dataTable.Rows[i]["RegistrationKeyNum"]);
					providererxList.Add(pe);
				}
				catch {
					//Some of the columns could not be found.  Continue processing, do not import this row, and do not throw exception.
				}
			}
			return providererxList;
		}

		///<summary>Packages everything up in a list.  Will not set all values. Remember to catch and properly handle exceptions.</summary>
		public static DataTable ListToTable(List<WeldaNex.ProviderErx> listProviderErxs,string tableName="") {
			// A null or empty name falls back to "ProviderErx".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ProviderErx";
			}
			DataTable table=new DataTable(tableName);
			// Columns added without a type hold strings. This order must match the value order in
			// the row array below, because rows are filled by position.
			table.Columns.Add("ProviderErxNum");
			table.Columns.Add("PatNum");
			table.Columns.Add("NationalProviderID");
			table.Columns.Add("IsEnabled");
			table.Columns.Add("IsIdentifyProofed");
			table.Columns.Add("IsSentToHq");
			table.Columns.Add("IsEpcs");
			table.Columns.Add("ErxType");
			table.Columns.Add("UserId");
			table.Columns.Add("AccountId");
			table.Columns.Add("RegistrationKeyNum");
			foreach(WeldaNex.ProviderErx pe in listProviderErxs) {
				// Values are matched to columns by position, ProviderErxNum first and
				// RegistrationKeyNum last, so any added or moved column needs the same change
				// here. The three text fields go in as they are.
				table.Rows.Add(new object[] { SOut.Long(pe.ProviderErxNum),SOut.Long(pe.PatNum),pe.NationalProviderID,SOut.Int(pe.IsEnabled.ToOrdinalFromEnum()),SOut.Bool(pe.IsIdentifyProofed),SOut.Bool(pe.IsSentToHq),SOut.Bool(pe.IsEpcs),SOut.Int(pe.ErxType.ToOrdinalFromEnum()),pe.UserId,pe.AccountId,SOut.Long(pe.RegistrationKeyNum)});
			}
			return table;
		}
	}
}
