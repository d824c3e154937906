/*
 * Converts WeldaNex.ProcTP records to and from two forms: a flat XML string with one child element
 * per field, and a DataTable with one string column per field. Serialize and Deserialize form one
 * pair, matching elements by name. FromDataTable and ListToTable form the other pair, sharing the
 * same column names. In XML, numbers are written with en-US formatting and read with the invariant
 * culture, and dates use the "yyyy-MM-dd HH:mm:ss" pattern both ways. The class keeps no state, so
 * each method stands on its own.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using CodeBase;
using DataConnectionBase;
using WeldaNex;

namespace CalmeFen.Serializing {
	/// <summary>
	/// Handles serializing / deserializing data to / from the API.
	/// </summary>
	public class ProcTP {
		/// <summary>
		/// Takes a ProcTP and returns it serialized into an XML string.
		/// </summary>
		public static String Serialize(WeldaNex.ProcTP proctp) {
			// A null record becomes the self-closing <ProcTP />, which Deserialize detects through
			// IsEmptyElement and turns back into null.
			StringBuilder strbuild=new StringBuilder();
			if(proctp==null) {
				strbuild.Append(@"<ProcTP />");
				return strbuild.ToString();
			}
			strbuild.Append(@"<ProcTP>");
			// Integer fields are appended directly and are not passed through EscapeForXml.
			strbuild.Append(@"<ProcTPNum>").Append(proctp.ProcTPNum).Append(@"</ProcTPNum>");
			strbuild.Append(@"<TreatPlanNum>").Append(proctp.TreatPlanNum).Append(@"</TreatPlanNum>");
			strbuild.Append(@"<PatNum>").Append(proctp.PatNum).Append(@"</PatNum>");
			strbuild.Append(@"<ProcNumOrig>").Append(proctp.ProcNumOrig).Append(@"</ProcNumOrig>");
			strbuild.Append(@"<ItemOrder>").Append(proctp.ItemOrder).Append(@"</ItemOrder>");
			strbuild.Append(@"<Priority>").Append(proctp.Priority).Append(@"</Priority>");
			// Text fields pass through EscapeForXml here, and Deserialize applies ReplaceEscapes
			// to the same fields when reading.
			strbuild.Append(@"<ToothNumTP>").Append(SerializeStringEscapes.EscapeForXml(proctp.ToothNumTP)).Append(@"</ToothNumTP>");
			strbuild.Append(@"<Surf>").Append(SerializeStringEscapes.EscapeForXml(proctp.Surf)).Append(@"</Surf>");
			strbuild.Append(@"<ProcCode>").Append(SerializeStringEscapes.EscapeForXml(proctp.ProcCode)).Append(@"</ProcCode>");
			strbuild.Append(@"<Descript>").Append(SerializeStringEscapes.EscapeForXml(proctp.Descript)).Append(@"</Descript>");
			// The en-US NumberFormat keeps the decimal separator a period whatever the machine
			// culture is, so 12.5 is written as "12.5" rather than "12,5". Deserialize parses it
			// with InvariantCulture, which also expects a period.
			strbuild.Append(@"<FeeAmt>").Append(proctp.FeeAmt.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append(@"</FeeAmt>");
			strbuild.Append(@"<PriInsAmt>").Append(proctp.PriInsAmt.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append(@"</PriInsAmt>");
			strbuild.Append(@"<SecInsAmt>").Append(proctp.SecInsAmt.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append(@"</SecInsAmt>");
			strbuild.Append(@"<PatAmt>").Append(proctp.PatAmt.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append(@"</PatAmt>");
			strbuild.Append(@"<Discount>").Append(proctp.Discount.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append(@"</Discount>");
			strbuild.Append(@"<Prognosis>").Append(SerializeStringEscapes.EscapeForXml(proctp.Prognosis)).Append(@"</Prognosis>");
			strbuild.Append(@"<Dx>").Append(SerializeStringEscapes.EscapeForXml(proctp.Dx)).Append(@"</Dx>");
			strbuild.Append(@"<ProcAbbr>").Append(SerializeStringEscapes.EscapeForXml(proctp.ProcAbbr)).Append(@"</ProcAbbr>");
			strbuild.Append(@"<SecUserNumEntry>").Append(proctp.SecUserNumEntry).Append(@"</SecUserNumEntry>");
			// The pattern has no fractional seconds, so a time of 10:15:30.750 comes back from
			// Deserialize as 10:15:30. The DateTime kind is not written either.
			strbuild.Append(@"<SecDateEntry>").Append(proctp.SecDateEntry.ToString("yyyy-MM-dd HH:mm:ss")).Append(@"</SecDateEntry>");
			strbuild.Append(@"<SecDateTEdit>").Append(proctp.SecDateTEdit.ToString("yyyy-MM-dd HH:mm:ss")).Append(@"</SecDateTEdit>");
			strbuild.Append(@"<FeeAllowed>").Append(proctp.FeeAllowed.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append(@"</FeeAllowed>");
			strbuild.Append(@"<TaxAmt>").Append(proctp.TaxAmt.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append(@"</TaxAmt>");
			// The order of these elements does not matter to Deserialize, which dispatches on each
			// element's name.
			strbuild.Append(@"</ProcTP>");
			return strbuild.ToString();
		}

		/// <summary>
		/// Takes an XML string and returns a deserialized ProcTP.
		/// </summary>
		public static WeldaNex.ProcTP Deserialize(string xml){
			// Any field whose element is absent from the XML keeps the default value of a new
			// ProcTP.
			WeldaNex.ProcTP proctp=new WeldaNex.ProcTP();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// MoveToContent skips the declaration and whitespace and stops on the root
				// element, so <ProcTP /> yields null, mirroring Serialize's null case.
				reader.MoveToContent();
				if(reader.IsEmptyElement) return null;
				// The root start element is already current, so the first Read lands on its first
				// child and the root is never handled by the switch.
				while(reader.Read()) { //this loop reads through the element, children elements, and attributes.
					if(reader.IsStartElement()) { //we only want the element, not the child elements or attributes.
						// The name must be captured before Read, because once the reader moves
						// onto the text node its Name is empty.
						String nodeName=reader.Name;
						reader.Read();//move on to the value of this element,
						// Element names not listed here fall through without effect, so unknown or
						// extra elements are ignored.
						switch(nodeName){
							case @"ProcTPNum":
								// Malformed number text throws out of the method, and no partially
								// filled record is returned.
								proctp.ProcTPNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case @"TreatPlanNum":
								proctp.TreatPlanNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case @"PatNum":
								proctp.PatNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case @"ProcNumOrig":
								proctp.ProcNumOrig=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case @"ItemOrder":
								proctp.ItemOrder=Convert.ToInt32(reader.ReadContentAsString());
								break;
							case @"Priority":
								proctp.Priority=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case @"ToothNumTP":
								proctp.ToothNumTP=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case @"Surf":
								proctp.Surf=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case @"ProcCode":
								proctp.ProcCode=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case @"Descript":
								proctp.Descript=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case @"FeeAmt":
								// InvariantCulture matches the period decimal separator that
								// Serialize writes with en-US formatting.
								proctp.FeeAmt=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.InvariantCulture);
								break;
							case @"PriInsAmt":
								proctp.PriInsAmt=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.InvariantCulture);
								break;
							case @"SecInsAmt":
								proctp.SecInsAmt=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.InvariantCulture);
								break;
							case @"PatAmt":
								proctp.PatAmt=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.InvariantCulture);
								break;
							case @"Discount":
								proctp.Discount=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.InvariantCulture);
								break;
							case @"Prognosis":
								proctp.Prognosis=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case @"Dx":
								proctp.Dx=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case @"ProcAbbr":
								proctp.ProcAbbr=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case @"SecUserNumEntry":
								proctp.SecUserNumEntry=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case @"SecDateEntry":
								// The text must match the pattern exactly, otherwise ParseExact
								// throws. A null provider means the current culture is used, as
								// ToString in Serialize also does.
								proctp.SecDateEntry=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
								break;
							case @"SecDateTEdit":
								proctp.SecDateTEdit=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
								break;
							case @"FeeAllowed":
								proctp.FeeAllowed=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.InvariantCulture);
								break;
							case @"TaxAmt":
								proctp.TaxAmt=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.InvariantCulture);
								break;
						}
					}
				}
			}
			// Only fields whose elements were present are set on the returned record.
			return proctp;
		}

		/// <summary>
		/// Loops through each row in the DataTable and returns a List of ProcTPs.  Rows that cannot be converted are skipped.
		/// </summary>
		public static List<WeldaNex.ProcTP> FromDataTable(System.Data.DataTable dataTable){
			// The result can be shorter than the number of rows, because rows that fail to convert
			// are left out.
			var listProcTPs=new List<WeldaNex.ProcTP>();
			for(var i=0;i<dataTable.Rows.Count;i++) {
				// Any exception while reading a row drops that row, and no error is reported. The
				// exception can come from a missing column, from DBNull in a numeric column
				// (Convert.ToInt64 throws on DBNull), or from unparsable text.
				try {
				var proctp=new WeldaNex.ProcTP();
				// Convert on an object accepts both typed numeric columns and string columns like
				// those ListToTable builds. Strings are parsed with the current culture.
				proctp.ProcTPNum           =Convert.ToInt64 (dataTable.Rows[i]["ProcTPNum"           ]);
				proctp.TreatPlanNum        =Convert.ToInt64 (dataTable.Rows[i]["TreatPlanNum"        ]);
				proctp.PatNum              =Convert.ToInt64 (dataTable.Rows[i]["PatNum"              ]);
				proctp.ProcNumOrig         =Convert.ToInt64 (dataTable.Rows[i]["ProcNumOrig"         ]);
				proctp.ItemOrder           =Convert.ToInt32 (dataTable.Rows[i]["ItemOrder"           ]);
				proctp.Priority            =Convert.ToInt64 (dataTable.Rows[i]["Priority"            ]);
				// Convert.ToString turns DBNull into an empty string, so null text columns do not
				// drop the row.
				proctp.ToothNumTP          =SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ToothNumTP"          ]));
				proctp.Surf                =SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Surf"                ]));
				proctp.ProcCode            =SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ProcCode"            ]));
				proctp.Descript            =SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Descript"            ]));
				// No culture is passed here, so string values are parsed with the current
				// culture's decimal separator.
				proctp.FeeAmt              =Convert.ToDouble(dataTable.Rows[i]["FeeAmt"              ]);
				proctp.PriInsAmt           =Convert.ToDouble(dataTable.Rows[i]["PriInsAmt"           ]);
				proctp.SecInsAmt           =Convert.ToDouble(dataTable.Rows[i]["SecInsAmt"           ]);
				proctp.PatAmt              =Convert.ToDouble(dataTable.Rows[i]["PatAmt"              ]);
				proctp.Discount            =Convert.ToDouble(dataTable.Rows[i]["Discount"            ]);
				proctp.Prognosis           =SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Prognosis"           ]));
				proctp.Dx                  =SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Dx"                  ]));
				proctp.ProcAbbr            =SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ProcAbbr"            ]));
				proctp.SecUserNumEntry     =Convert.ToInt64 (dataTable.Rows[i]["SecUserNumEntry"     ]);
				// The value is converted to a string first, so DateTime columns and text columns
				// both reach SIn.DateT as text.
				proctp.SecDateEntry        =SIn.DateT (Convert.ToString(dataTable.Rows[i]["SecDateEntry"        ]));
				proctp.SecDateTEdit        =SIn.DateT (Convert.ToString(dataTable.Rows[i]["SecDateTEdit"        ]));
				proctp.FeeAllowed          =Convert.ToDouble(dataTable.Rows[i]["FeeAllowed"          ]);
				proctp.TaxAmt              =Convert.ToDouble(dataTable.Rows[i]["TaxAmt"              ]);
				// A record is added only after every field converts, so the list never holds a
				// half-filled record.
				listProcTPs.Add(proctp);
				}
				catch { }
			}
			return listProcTPs;
		}

		/// <summary>
		/// Takes ProcTPs and create DataTable.
		/// </summary>
		public static DataTable ListToTable(List<WeldaNex.ProcTP> listProcTPs,String tableName="") {
			// Both null and empty names fall back to "ProcTP".
			if(String.IsNullOrEmpty(tableName)) {
				tableName="ProcTP";
			}
			System.Data.DataTable table=new System.Data.DataTable(tableName);
			// Columns added by name alone have the string type. Their names match the keys
			// FromDataTable reads, so this table can be fed back into it.
			table.Columns.Add(@"ProcTPNum");
			table.Columns.Add(@"TreatPlanNum");
			table.Columns.Add(@"PatNum");
			table.Columns.Add(@"ProcNumOrig");
			table.Columns.Add(@"ItemOrder");
			table.Columns.Add(@"Priority");
			table.Columns.Add(@"ToothNumTP");
			table.Columns.Add(@"Surf");
			table.Columns.Add(@"ProcCode");
			table.Columns.Add(@"Descript");
			table.Columns.Add(@"FeeAmt");
			table.Columns.Add(@"PriInsAmt");
			table.Columns.Add(@"SecInsAmt");
			table.Columns.Add(@"PatAmt");
			table.Columns.Add(@"Discount");
			table.Columns.Add(@"Prognosis");
			table.Columns.Add(@"Dx");
			table.Columns.Add(@"ProcAbbr");
			table.Columns.Add(@"SecUserNumEntry");
			table.Columns.Add(@"SecDateEntry");
			table.Columns.Add(@"SecDateTEdit");
			table.Columns.Add(@"FeeAllowed");
			table.Columns.Add(@"TaxAmt");
			// listProcTPs must not be null, because foreach throws on a null list. An empty list
			// yields a table with columns but no rows.
			foreach(WeldaNex.ProcTP proctp in listProcTPs) {
				// Values are passed by position and must stay in the same order as the columns
				// above, so adding a field means changing both lists in step. Text fields are
				// stored as they are, without EscapeForXml.
				table.Rows.Add(SOut.Long(proctp.ProcTPNum),
					SOut.Long(proctp.TreatPlanNum),
					SOut.Long(proctp.PatNum),
					SOut.Long(proctp.ProcNumOrig),
					SOut.Int(proctp.ItemOrder),
					SOut.Long(proctp.Priority),
					proctp.ToothNumTP,
					proctp.Surf,
					proctp.ProcCode,
					proctp.Descript,
					SOut.Double(proctp.FeeAmt,true),
					SOut.Double(proctp.PriInsAmt,true),
					SOut.Double(proctp.SecInsAmt,true),
					SOut.Double(proctp.PatAmt,true),
					SOut.Double(proctp.Discount,true),
					proctp.Prognosis,
					proctp.Dx,
					proctp.ProcAbbr,
					SOut.Long(proctp.SecUserNumEntry),
					SOut.DateT(proctp.SecDateEntry,false),
					SOut.DateT(proctp.SecDateTEdit,false),
					SOut.Double(proctp.FeeAllowed,true),
					SOut.Double(proctp.TaxAmt,true));
			}
			return table;
		}

	}
}
