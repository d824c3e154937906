/*
 * Converts the SMSRate table type to and from two forms: a hand-built XML string and a DataTable.
 * Serialize writes one child element per field under an SMSRate root, with floats in en-US format,
 * booleans as 1 or 0 and the timestamp as yyyyMMddHHmmss. Deserialize parses those same encodings
 * back, so a field added to one side must be added to the other. FromDataTable and ListToTable map
 * the same twelve column names, reading cells with Convert and SIn and writing them through SOut.
 * The static methods share no state.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using CalmeFen.Serializing;
using DataConnectionBase;
using CalmeFen.TableTypes;
namespace CalmeFen.Serializing {
	///<summary>Methods for transforming SMSRate objects into data structures ready for serialization and vice versa.</summary>
	public class SMSRate {
		#region XML
		///<summary>Serializes into XML.</summary>
		public static string Serialize(TableTypes.SMSRate smsrate) {
			StringBuilder retVal=new StringBuilder();
			// A null rate becomes the self-closing <SMSRate/>, which Deserialize sees as an empty
			// element and turns back into null, so null survives a round trip.
			if(smsrate is null) {
				retVal.Append($@"<SMSRate/>");
				return retVal.ToString();
			}
			retVal.Append($"<SMSRate>\r\n");
			retVal.Append($"	<SMSRateNum>").Append(smsrate.SMSRateNum).Append($"</SMSRateNum>\r\n");
			// Forcing en-US formatting keeps the decimal separator a period whatever the machine's
			// culture, so 0.75 is written as "0.75" and not "0,75". The same holds for every float
			// below.
			retVal.Append($"	<VlnMonthlyCostEuro>").Append(smsrate.VlnMonthlyCostEuro.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append($"</VlnMonthlyCostEuro>\r\n");
			retVal.Append($"	<MsgCostEuro>").Append(smsrate.MsgCostEuro.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append($"</MsgCostEuro>\r\n");
			retVal.Append($"	<MsgChargeUSD>").Append(smsrate.MsgChargeUSD.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append($"</MsgChargeUSD>\r\n");
			retVal.Append($"	<ExchangeRateEuroToUS>").Append(smsrate.ExchangeRateEuroToUS.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append($"</ExchangeRateEuroToUS>\r\n");
			retVal.Append($"	<MsgSurchargeUSD>").Append(smsrate.MsgSurchargeUSD.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append($"</MsgSurchargeUSD>\r\n");
			// Country code is the only free-text field, so it alone goes through the escaping
			// helper before being placed between tags.
			retVal.Append($"	<CountryCode>").Append(SerializeStringEscapes.EscapeForXml(smsrate.CountryCode)).Append($"</CountryCode>\r\n");
			retVal.Append($"	<IsFixedMsgCharge>").Append(smsrate.IsFixedMsgCharge?1:0).Append($"</IsFixedMsgCharge>\r\n");
			retVal.Append($"	<IsSupported>").Append(smsrate.IsSupported?1:0).Append($"</IsSupported>\r\n");
			// Fixed-width 24-hour stamp: a time of 2:05:09 PM ends in "140509", and anything finer
			// than whole seconds is dropped.
			retVal.Append($"	<DateTStamp>").Append(smsrate.DateTStamp.ToString("yyyyMMddHHmmss")).Append($"</DateTStamp>\r\n");
			retVal.Append($"	<VlnMonthlyChargeUSD>").Append(smsrate.VlnMonthlyChargeUSD.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append($"</VlnMonthlyChargeUSD>\r\n");
			retVal.Append($"	<ZipwhipMonthlyChargeUSD>").Append(smsrate.ZipwhipMonthlyChargeUSD.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append($"</ZipwhipMonthlyChargeUSD>\r\n");
			retVal.Append($"</SMSRate>");
			return retVal.ToString();
		}
		///<summary>Deserializes from XML.</summary>
		public static TableTypes.SMSRate Deserialize(string xml) {
			// Any field whose element is absent from the XML keeps the value a newly constructed
			// SMSRate has.
			TableTypes.SMSRate smsrate=new TableTypes.SMSRate();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))){
				// Skips any declaration or whitespace so the reader sits on the root element
				// before the empty-element check.
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					#pragma warning disable CS0472
					// Only start tags are handled; end tags and whitespace fall through. Element
					// names matching no case are ignored.
					if(!reader.IsStartElement()) continue;
					string nodeName=reader.Name;
					// Steps from the start tag onto its text so ReadContentAsString returns the
					// value. For an empty element such as <CountryCode></CountryCode> the reader
					// lands on the end tag and an empty string is read.
					reader.Read();
					switch(nodeName) {
						case "SMSRateNum":
							// Conversion failures are not caught here, so a malformed value makes
							// the whole call throw.
							smsrate.SMSRateNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "VlnMonthlyCostEuro":
							// Floats are parsed with en-US number formatting to match the
							// period-formatted values Serialize writes.
							smsrate.VlnMonthlyCostEuro=Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
						case "MsgCostEuro":
							smsrate.MsgCostEuro=Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
						case "MsgChargeUSD":
							smsrate.MsgChargeUSD=Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
						case "ExchangeRateEuroToUS":
							smsrate.ExchangeRateEuroToUS=Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
						case "MsgSurchargeUSD":
							smsrate.MsgSurchargeUSD=Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
						case "CountryCode":
							smsrate.CountryCode=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "IsFixedMsgCharge":
							// Mirrors Serialize's 1 or 0: "0" gives false, and "1" or any other
							// text gives true.
							smsrate.IsFixedMsgCharge=(reader.ReadContentAsString()!="0");
							break;
						case "IsSupported":
							smsrate.IsSupported=(reader.ReadContentAsString()!="0");
							break;
						case "DateTStamp":
							// The text must match the yyyyMMddHHmmss pattern exactly or ParseExact
							// throws a FormatException.
							smsrate.DateTStamp=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
						case "VlnMonthlyChargeUSD":
							smsrate.VlnMonthlyChargeUSD=Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
						case "ZipwhipMonthlyChargeUSD":
							smsrate.ZipwhipMonthlyChargeUSD=Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
					}
					#pragma warning restore CS0472
				}
			}
			return smsrate;
		}
		#endregion
		#region else
		///<summary>Transforms each DataRow into an SMSRate object and returns them in a List.</summary>
		public static List<TableTypes.SMSRate> FromDataTable(DataTable dataTable) {
			List <TableTypes.SMSRate> listSMSRates=new List<TableTypes.SMSRate>();
			for(int i = 0;i<dataTable.Rows.Count;i++) {
				// Any row that fails to convert, for example through a missing column or a DBNull
				// in a numeric column, is dropped by the empty catch. The list can therefore hold
				// fewer items than the table has rows.
				try {
					TableTypes.SMSRate smsrate=new TableTypes.SMSRate();
					smsrate.SMSRateNum					 =Convert.ToInt64(		dataTable.Rows[i]["SMSRateNum"				]);
					// Unlike the XML path, no format provider is passed here, so string cell
					// values are parsed with the current culture.
					smsrate.VlnMonthlyCostEuro	 =Convert.ToSingle(		dataTable.Rows[i]["VlnMonthlyCostEuro"]);
					smsrate.MsgCostEuro					 =Convert.ToSingle(		dataTable.Rows[i]["MsgCostEuro"				]);
					smsrate.MsgChargeUSD				 =Convert.ToSingle(		dataTable.Rows[i]["MsgChargeUSD"			]);
					smsrate.ExchangeRateEuroToUS =Convert.ToSingle(		dataTable.Rows[i]["ExchangeRateEuroToUS"]);
					smsrate.MsgSurchargeUSD			 =Convert.ToSingle(		dataTable.Rows[i]["MsgSurchargeUSD"		]);
					smsrate.CountryCode					 					=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CountryCode"				].ToString()));
					// The flag is converted to a number first and then tested for nonzero: 1 or
					// "1" gives true and 0 gives false. A text value like "True" fails the Int16
					// step, and the row is skipped.
					smsrate.IsFixedMsgCharge		 =Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsFixedMsgCharge"		]));
					smsrate.IsSupported					 =Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsSupported"					]));
					smsrate.DateTStamp					 =SIn.DateT(						Convert.ToString(dataTable.Rows[i]["DateTStamp"				].ToString()));
					smsrate.VlnMonthlyChargeUSD	 =Convert.ToSingle(		dataTable.Rows[i]["VlnMonthlyChargeUSD"]);
					smsrate.ZipwhipMonthlyChargeUSD=Convert.ToSingle(		dataTable.Rows[i]["ZipwhipMonthlyChargeUSD"]);
					listSMSRates.Add(smsrate);
				}
				catch {
				}
			}
			return listSMSRates;
		}
		/// <summary>Creates a datatable from a list of SMSRate objects.</summary>
		public static DataTable ListToTable(List<TableTypes.SMSRate> listSMSRates,string tableName="") {
			// A null or empty name falls back to "SMSRate".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SMSRate";
			}
			DataTable dataTable=new DataTable(tableName);
			// Columns are added without a type, so each one is string-typed and holds whatever
			// text SOut produces.
			dataTable.Columns.Add("SMSRateNum");
			dataTable.Columns.Add("VlnMonthlyCostEuro");
			dataTable.Columns.Add("MsgCostEuro");
			dataTable.Columns.Add("MsgChargeUSD");
			dataTable.Columns.Add("ExchangeRateEuroToUS");
			dataTable.Columns.Add("MsgSurchargeUSD");
			dataTable.Columns.Add("CountryCode");
			dataTable.Columns.Add("IsFixedMsgCharge");
			dataTable.Columns.Add("IsSupported");
			dataTable.Columns.Add("DateTStamp");
			dataTable.Columns.Add("VlnMonthlyChargeUSD");
			dataTable.Columns.Add("ZipwhipMonthlyChargeUSD");
			foreach(TableTypes.SMSRate li in listSMSRates) {
				// Values are placed by position, so their order must match the order in which the
				// columns were added above.
				dataTable.Rows.Add(new object[] { SOut.Long(li.SMSRateNum),SOut.Float(li.VlnMonthlyCostEuro),SOut.Float(li.MsgCostEuro),SOut.Float(li.MsgChargeUSD),SOut.Float(li.ExchangeRateEuroToUS),SOut.Float(li.MsgSurchargeUSD),li.CountryCode,SOut.Bool(li.IsFixedMsgCharge),SOut.Bool(li.IsSupported),SOut.DateT(li.DateTStamp,false),SOut.Float(li.VlnMonthlyChargeUSD),SOut.Float(li.ZipwhipMonthlyChargeUSD), });
			}
			// The column names match the ones FromDataTable reads.
			return dataTable;
		}
		#endregion
	}
}
