/*
 * Converts SMSPhoneHistory records between three forms: a text string, an XML reader pass, and
 * ADO.NET DataTable rows. Serialize and Deserialize form one pair, and ListToTable and
 * FromDataTable form the other. Field names, wrapping text and date formats all come from
 * ResourceStreamDecoder.DecodeEmbeddedString calls. Free-text fields pass through
 * SerializeStringEscapes on the way out of Serialize and on the way into both readers.
 * VendorPlatform travels as its enum name and is read back with Enum.Parse.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing {
	/// <summary>
	/// Holds only static methods and no state, so each call is independent of the others.
	/// </summary>
	public class SMSPhoneHistory {
		
		/// <summary>
		/// Builds the output in a fixed order: opening text, then the ten fields, then closing
		/// text. Each field is placed between its own pair of decoded strings.
		/// </summary>
		public static string Serialize(CalmeFen.TableTypes.SMSPhoneHistory smsphonehistory) {
			StringBuilder str=new StringBuilder();
			// A null record does not throw; it yields a single decoded string instead of the field
			// sequence.
			if(smsphonehistory==null) {
				str.Append(ResourceStreamDecoder.DecodeEmbeddedString(2136761826,1087995358,1916101866));
				return str.ToString();
			}
			str.Append(ResourceStreamDecoder.DecodeEmbeddedString(683014413,1087995324,1916101868));
			// Numeric keys are appended with StringBuilder's default ToString, so they are written
			// without escaping.
			str.Append(ResourceStreamDecoder.DecodeEmbeddedString(163930161,1087995284,1916101862)).Append(smsphonehistory.SMSPhoneHistoryNum).Append(ResourceStreamDecoder.DecodeEmbeddedString(1745909105,1087995242,1916101860));
			str.Append(ResourceStreamDecoder.DecodeEmbeddedString(714658475,1087995202,1916101862)).Append(smsphonehistory.RegistrationKeyNum).Append(ResourceStreamDecoder.DecodeEmbeddedString(1188943614,1087995160,1916101860));
			str.Append(ResourceStreamDecoder.DecodeEmbeddedString(1539876632,1087995136,1916101846)).Append(smsphonehistory.CustPatNum).Append(ResourceStreamDecoder.DecodeEmbeddedString(530676422,1087995622,1916101844));
			// VLN, CountryCode, Reason and VendorPlatform go through EscapeForXml, because they
			// may hold characters that would break the markup. Deserialize undoes this with
			// ReplaceEscapes.
			str.Append(ResourceStreamDecoder.DecodeEmbeddedString(1519276385,1087995612,1916101828)).Append(SerializeStringEscapes.EscapeForXml(smsphonehistory.VLN)).Append(ResourceStreamDecoder.DecodeEmbeddedString(87948199,1087995600,1916101826));
			str.Append(ResourceStreamDecoder.DecodeEmbeddedString(1613739565,1087995578,1916101848)).Append(smsphonehistory.ClinicNum).Append(ResourceStreamDecoder.DecodeEmbeddedString(338490708,1087995554,1916101846));
			str.Append(ResourceStreamDecoder.DecodeEmbeddedString(672960233,1087995528,1916101844)).Append(SerializeStringEscapes.EscapeForXml(smsphonehistory.CountryCode)).Append(ResourceStreamDecoder.DecodeEmbeddedString(494315608,1087995500,1916101842));
			str.Append(ResourceStreamDecoder.DecodeEmbeddedString(278910043,1087995484,1916101854)).Append(SerializeStringEscapes.EscapeForXml(smsphonehistory.Reason)).Append(ResourceStreamDecoder.DecodeEmbeddedString(2101650508,1087995466,1916101852));
			// Both dates use a decoded format string. Deserialize parses them with ParseExact
			// against its own decoded format, so the two formats must stay in step or reading back
			// will throw.
			str.Append(ResourceStreamDecoder.DecodeEmbeddedString(1399717228,1087995428,1916101864)).Append(smsphonehistory.DateTimeActivated.ToString(ResourceStreamDecoder.DecodeEmbeddedString(2059176376,1087995902,1916101864))).Append(ResourceStreamDecoder.DecodeEmbeddedString(1624431127,1087995862,1916101862));
			str.Append(ResourceStreamDecoder.DecodeEmbeddedString(1895741563,1087995826,1916101866)).Append(smsphonehistory.DateTimeDisabled.ToString(ResourceStreamDecoder.DecodeEmbeddedString(496997823,1087995788,1916101864))).Append(ResourceStreamDecoder.DecodeEmbeddedString(2103947621,1087995750,1916101864));
			// The enum is written by name, not number, which is the form Enum.Parse expects on the
			// way back.
			str.Append(ResourceStreamDecoder.DecodeEmbeddedString(1173895278,1087995718,1916101870)).Append(SerializeStringEscapes.EscapeForXml(smsphonehistory.VendorPlatform.ToString())).Append(ResourceStreamDecoder.DecodeEmbeddedString(893377089,1087995684,1916101868));
			str.Append(ResourceStreamDecoder.DecodeEmbeddedString(1240969573,1087995648,1916101866));
			return str.ToString();
		}

		///<summary>Deserializes the SMSPhoneHistory.</summary>
		public static CalmeFen.TableTypes.SMSPhoneHistory Deserialize(string xml) {
			// The record is created before any element is read. Elements that are absent from the
			// input therefore keep the type's default values.
			CalmeFen.TableTypes.SMSPhoneHistory smsphonehistory=new CalmeFen.TableTypes.SMSPhoneHistory();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				// An empty root element maps to null, so Deserialize returns null rather than an
				// object with default values.
				if(reader.IsEmptyElement) {
					return null;
				}
				// Walks every node after the root. Only start elements are examined, and their
				// order in the input does not matter.
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string currentName=reader.Name;
						reader.Read();//Move from start element to the text in the element (if any). Also does needed safety check to prevent infinite looping.
						// Element names are compared with ==, which is ordinal and case-sensitive.
						// A start element matching none of the ten branches is skipped, and a
						// duplicate element overwrites the earlier value.
						if(currentName==ResourceStreamDecoder.DecodeEmbeddedString(1949885583,1087994654,1916101866)) {
							// Convert.ToInt64 throws a FormatException on non-numeric text, and
							// the exception leaves this method uncaught.
							smsphonehistory.SMSPhoneHistoryNum=Convert.ToInt64(reader.ReadContentAsString());
						} else if(currentName==ResourceStreamDecoder.DecodeEmbeddedString(1886905342,1087995130,1916101866)) {
							smsphonehistory.RegistrationKeyNum=Convert.ToInt64(reader.ReadContentAsString());
						} else if(currentName==ResourceStreamDecoder.DecodeEmbeddedString(1674355114,1087995110,1916101850)) {
							smsphonehistory.CustPatNum=Convert.ToInt64(reader.ReadContentAsString());
						} else if(currentName==ResourceStreamDecoder.DecodeEmbeddedString(557350212,1087995104,1916101832)) {
							smsphonehistory.VLN=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
						} else if(currentName==ResourceStreamDecoder.DecodeEmbeddedString(1613111192,1087995086,1916101852)) {
							smsphonehistory.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
						} else if(currentName==ResourceStreamDecoder.DecodeEmbeddedString(441635616,1087995064,1916101848)) {
							smsphonehistory.CountryCode=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
						} else if(currentName==ResourceStreamDecoder.DecodeEmbeddedString(1785306454,1087995052,1916101826)) {
							smsphonehistory.Reason=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
						} else if(currentName==ResourceStreamDecoder.DecodeEmbeddedString(1844966977,1087995018,1916101868)) {
							// ParseExact with a null provider uses the current culture. Text that
							// does not match the format exactly throws a FormatException.
							smsphonehistory.DateTimeActivated=DateTime.ParseExact(reader.ReadContentAsString(),ResourceStreamDecoder.DecodeEmbeddedString(1293814116,1087994920,1916101864),null);
						} else if(currentName==ResourceStreamDecoder.DecodeEmbeddedString(300538178,1087994986,1916101870)) {
							smsphonehistory.DateTimeDisabled=DateTime.ParseExact(reader.ReadContentAsString(),ResourceStreamDecoder.DecodeEmbeddedString(1031793405,1087994882,1916101864),null);
						} else if(currentName==ResourceStreamDecoder.DecodeEmbeddedString(1768546073,1087994958,1916101842)) {
							// Enum.Parse is case-sensitive here and throws on a name that
							// SMSVendor does not define.
							smsphonehistory.VendorPlatform=(SMSVendor)Enum.Parse(typeof(SMSVendor),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));
						}
					}
				}
			}
			return smsphonehistory;
		}

		/// <summary>
		/// Reads columns by decoded name from each row and keeps rows in table order. The column
		/// names must match those created by ListToTable for a round trip to work.
		/// </summary>
		public static List<CalmeFen.TableTypes.SMSPhoneHistory> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.SMSPhoneHistory> listModels=new List<CalmeFen.TableTypes.SMSPhoneHistory>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// Any exception while building a row, such as a missing column, a non-numeric key
				// or an unknown vendor name, drops that row silently. The list can therefore be
				// shorter than Rows.Count.
				try {
					CalmeFen.TableTypes.SMSPhoneHistory p=new CalmeFen.TableTypes.SMSPhoneHistory();
					p.SMSPhoneHistoryNum=Convert.ToInt64(dataTable.Rows[i][ResourceStreamDecoder.DecodeEmbeddedString(1133638524,1087994386,1916101866)]);
					p.RegistrationKeyNum=Convert.ToInt64(dataTable.Rows[i][ResourceStreamDecoder.DecodeEmbeddedString(348905553,1087994862,1916101866)]);
					p.CustPatNum=Convert.ToInt64(dataTable.Rows[i][ResourceStreamDecoder.DecodeEmbeddedString(524656622,1087994842,1916101850)]);
					// String columns are unescaped here even though ListToTable stores them
					// unescaped, so text that looks like an escape sequence is changed on the way
					// back.
					p.VLN=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i][ResourceStreamDecoder.DecodeEmbeddedString(606068922,1087994836,1916101832)]));
					p.ClinicNum=Convert.ToInt64(dataTable.Rows[i][ResourceStreamDecoder.DecodeEmbeddedString(1243739136,1087994818,1916101852)]);
					p.CountryCode=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i][ResourceStreamDecoder.DecodeEmbeddedString(1243050205,1087994796,1916101848)]));
					p.Reason=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i][ResourceStreamDecoder.DecodeEmbeddedString(1641810889,1087994784,1916101826)]));
					// Dates are converted through DataConnectionBase.SIn.DateT from the cell's
					// string form, not with the ParseExact format used by Deserialize.
					p.DateTimeActivated=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i][ResourceStreamDecoder.DecodeEmbeddedString(480884021,1087994750,1916101868)]));
					p.DateTimeDisabled=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i][ResourceStreamDecoder.DecodeEmbeddedString(653675155,1087994718,1916101870)]));
					p.VendorPlatform=(SMSVendor)Enum.Parse(typeof(SMSVendor), SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i][ResourceStreamDecoder.DecodeEmbeddedString(1595104339,1087994690,1916101842)])));
					listModels.Add(p);
				} catch {
				}
			}
			// An empty table yields an empty list rather than null.
			return listModels;
		}

		/// <summary>
		/// Produces the table shape that FromDataTable reads: ten columns, one row per model, in
		/// list order.
		/// </summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.SMSPhoneHistory> listSMSPhoneHistorys,string tableName="") {
			// Both null and empty names fall back to a decoded default table name.
			if(string.IsNullOrEmpty(tableName)) {
				tableName=ResourceStreamDecoder.DecodeEmbeddedString(1996267018,1087994154,1916101840);
			}
			DataTable table=new DataTable(tableName);
			// Columns.Add with only a name creates string-typed columns. Every value is therefore
			// held as text, which FromDataTable converts back.
			table.Columns.Add(ResourceStreamDecoder.DecodeEmbeddedString(1101011302,1087994118,1916101866));
			table.Columns.Add(ResourceStreamDecoder.DecodeEmbeddedString(992845021,1087994594,1916101866));
			table.Columns.Add(ResourceStreamDecoder.DecodeEmbeddedString(1185974373,1087994574,1916101850));
			table.Columns.Add(ResourceStreamDecoder.DecodeEmbeddedString(2027661825,1087994568,1916101832));
			table.Columns.Add(ResourceStreamDecoder.DecodeEmbeddedString(42023390,1087994550,1916101852));
			table.Columns.Add(ResourceStreamDecoder.DecodeEmbeddedString(1159211701,1087994528,1916101848));
			table.Columns.Add(ResourceStreamDecoder.DecodeEmbeddedString(1946260125,1087994516,1916101826));
			table.Columns.Add(ResourceStreamDecoder.DecodeEmbeddedString(567076902,1087994482,1916101868));
			table.Columns.Add(ResourceStreamDecoder.DecodeEmbeddedString(1180223487,1087994450,1916101870));
			table.Columns.Add(ResourceStreamDecoder.DecodeEmbeddedString(1533668017,1087994422,1916101842));
			// A null list throws here. An empty list returns a table with columns but no rows.
			foreach(CalmeFen.TableTypes.SMSPhoneHistory model in listSMSPhoneHistorys) {
				// Values must appear in the same order as the columns added above. VLN,
				// CountryCode and Reason are stored unescaped, and VendorPlatform is stored by
				// name.
				table.Rows.Add(new object[] {DataConnectionBase.SOut.Long(model.SMSPhoneHistoryNum), DataConnectionBase.SOut.Long(model.RegistrationKeyNum), DataConnectionBase.SOut.Long(model.CustPatNum), model.VLN, DataConnectionBase.SOut.Long(model.ClinicNum), model.CountryCode, model.Reason, DataConnectionBase.SOut.DateT(model.DateTimeActivated,false), DataConnectionBase.SOut.DateT(model.DateTimeDisabled,false), model.VendorPlatform.ToString()});
			}
			return table;
		}


	}
}
