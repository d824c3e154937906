/*
 * Converts payment-split records between three forms: an XML string, DataTable rows, and
 * TableTypes.PaySplitPP objects. Serialize writes a fixed set of child elements, and Deserialize
 * reads them back by element name. In the XML, amounts use en-US number format, dates use yyyyMMdd
 * and IsInFamily is written as 1 or 0. FromDataTable turns table rows into objects, and
 * ListToTable builds a table from objects using the DataConnectionBase.SOut formatters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing
{
	/// <summary>A part of the payment for a single account.</summary>
	public class PaySplitPP
	{
		/// <summary>
		/// A null record is written as the empty element "&lt;PaySplitPP/&gt;", which Deserialize
		/// reads back as null.
		/// </summary>
		public static string Serialize(TableTypes.PaySplitPP paysplitpp) {
			StringBuilder strbuild=new StringBuilder();
			if(paysplitpp==null) {
				strbuild.Append("<PaySplitPP/>");
				return strbuild.ToString();
			}
			strbuild.Append("<PaySplitPP>");
			strbuild.Append("<PayNum>")
				.Append(paysplitpp.PayNum)
				.Append("</PayNum>");
			strbuild.Append("<SplitNum>")
				.Append(paysplitpp.SplitNum)
				.Append("</SplitNum>");
			strbuild.Append("<SplitAmt>")
				.Append(paysplitpp.SplitAmt.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat))//XML always uses US numbers with . as decimal sep.
				.Append("</SplitAmt>");
			strbuild.Append("<PayAmt>")
				.Append(paysplitpp.PayAmt.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat))//XML always uses US numbers with . as decimal sep.
				.Append("</PayAmt>");
			// Only the calendar day is written, so any time of day is lost and comes back as
			// midnight after Deserialize.
			strbuild.Append("<PayDate>")
				.Append(paysplitpp.PayDate.ToString("yyyyMMdd"))
				.Append("</PayDate>");
			strbuild.Append("<PayMethod>")
				.Append(SerializeStringEscapes.EscapeForXml(paysplitpp.PayMethod))
				.Append("</PayMethod>");
			strbuild.Append("<PatNumPayor>")
				.Append(paysplitpp.PatNumPayor)
				.Append("</PatNumPayor>");
			strbuild.Append("<PatNumSplit>")
				.Append(paysplitpp.PatNumSplit)
				.Append("</PatNumSplit>");
			strbuild.Append("<PatNumGuranator>")
				.Append(paysplitpp.PatNumGuranator)
				.Append("</PatNumGuranator>");
			// The bool is written as 1 or 0, which is the form the IsInFamily case in Deserialize
			// expects.
			strbuild.Append("<IsInFamily>")
				.Append(paysplitpp.IsInFamily==true?1:0)
				.Append("</IsInFamily>");
			strbuild.Append("</PaySplitPP>");
			return strbuild.ToString();
		}

		/// <summary>
		/// MoveToContent places the reader on the root element, and an empty root returns null.
		/// After that, each start element's name picks which field to set. Element names with no
		/// case are ignored, and absent elements leave the field at the default of a new object.
		/// </summary>
		public static TableTypes.PaySplitPP Deserialize(string xml) {
			TableTypes.PaySplitPP paysplitpp=new TableTypes.PaySplitPP();
			String strNodeName;
			using(XmlReader reader=System.Xml.XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						strNodeName=reader.Name;
						// This steps from the start tag onto its text node, so ReadContentAsString
						// returns the element's text rather than the element itself.
						reader.Read();
						switch(strNodeName) {
							case "PayNum":
								paysplitpp.PayNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "SplitNum":
								paysplitpp.SplitNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "SplitAmt":
								paysplitpp.SplitAmt=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								break;
							case "PayAmt":
								paysplitpp.PayAmt=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								break;
							case "PayDate":
								// Only an exact eight-digit yyyyMMdd string parses; any other
								// shape throws a FormatException out of Deserialize.
								paysplitpp.PayDate=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMdd",null);
								break;
							case "PayMethod":
								paysplitpp.PayMethod=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "PatNumPayor":
								paysplitpp.PatNumPayor=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "PatNumSplit":
								paysplitpp.PatNumSplit=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "PatNumGuranator":
								paysplitpp.PatNumGuranator=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "IsInFamily":
								// Any text other than "0" gives true, so "1", "true" and an empty
								// string all set IsInFamily.
								paysplitpp.IsInFamily=!reader.ReadContentAsString().Equals("0");
								break;
						}
					}
				}
			}
			return paysplitpp;
		}

		/// <summary>
		/// Rows are converted in order. A row that throws during conversion is skipped, for example
		/// from a missing column, a DBNull value or unparsable text, so the returned list can be
		/// shorter than the table.
		/// </summary>
		public static List<TableTypes.PaySplitPP> FromDataTable(DataTable dataTable) {
			List<TableTypes.PaySplitPP> retVal = new List<TableTypes.PaySplitPP>();
			for (int i = 0; i < dataTable.Rows.Count; i++) {
				try {
					TableTypes.PaySplitPP paysplitpp = new TableTypes.PaySplitPP();
					paysplitpp.PayNum = Convert.ToInt64(dataTable.Rows[i]["PayNum"]);
					paysplitpp.SplitNum = Convert.ToInt64(dataTable.Rows[i]["SplitNum"]);
					paysplitpp.SplitAmt = Convert.ToDouble(dataTable.Rows[i]["SplitAmt"]);
					paysplitpp.PayAmt = Convert.ToDouble(dataTable.Rows[i]["PayAmt"]);
					paysplitpp.PayDate = DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["PayDate"]));
					paysplitpp.PayMethod = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PayMethod"]));
					paysplitpp.PatNumPayor = Convert.ToInt64(dataTable.Rows[i]["PatNumPayor"]);
					paysplitpp.PatNumSplit = Convert.ToInt64(dataTable.Rows[i]["PatNumSplit"]);
					paysplitpp.PatNumGuranator = Convert.ToInt64(dataTable.Rows[i]["PatNumGuranator"]);
					// The stored value is read as a 16-bit integer: 0 gives false and any other
					// value, such as 1 or -1, gives true.
					paysplitpp.IsInFamily = Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsInFamily"]));
					retVal.Add(paysplitpp);
				}
				catch {
					continue;
				}
			}
			return retVal;
		}

		/// <summary>
		/// A null or empty tableName falls back to "PaySplitPP". The columns are added without a
		/// type, so DataTable makes them string columns and each cell holds the text produced by
		/// the SOut formatters.
		/// </summary>
		public static DataTable ListToTable(List<TableTypes.PaySplitPP> listPaySplitPPs, string tableName = "") {
			//No need to check RemotingRole; no call to db.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="PaySplitPP";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("PayNum");
			table.Columns.Add("SplitNum");
			table.Columns.Add("SplitAmt");
			table.Columns.Add("PayAmt");
			table.Columns.Add("PayDate");
			table.Columns.Add("PayMethod");
			table.Columns.Add("PatNumPayor");
			table.Columns.Add("PatNumSplit");
			table.Columns.Add("PatNumGuranator");
			table.Columns.Add("IsInFamily");
			foreach(TableTypes.PaySplitPP split in listPaySplitPPs) {
				// Rows.Add fills cells by position, so the order of these arguments must match the
				// order of the Columns.Add calls above.
				table.Rows.Add(
					DataConnectionBase.SOut.Long(split.PayNum),
					DataConnectionBase.SOut.Long(split.SplitNum),
					DataConnectionBase.SOut.Double(split.SplitAmt,true),
					DataConnectionBase.SOut.Double(split.PayAmt,true),
					DataConnectionBase.SOut.DateT(split.PayDate,false),
					split.PayMethod,
					DataConnectionBase.SOut.Long(split.PatNumPayor),
					DataConnectionBase.SOut.Long(split.PatNumSplit),
					DataConnectionBase.SOut.Long(split.PatNumGuranator),
					DataConnectionBase.SOut.Bool(split.IsInFamily)
				);
			}
			return table;
		}
	}
}
