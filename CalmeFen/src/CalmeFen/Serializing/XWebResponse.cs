/*
 * Converts the WeldaNex XWebResponse model between three forms: a flat XML string, a List built
 * from DataTable rows, and a DataTable built from a List. Serialize writes one child element per
 * property under an XWebResponse root, and Deserialize reads that layout back by element name, so
 * the tag names in both methods must stay identical. FromDataTable and ListToTable form the same
 * kind of pair over named DataTable columns. In both pairs, enums travel as integer ordinals
 * except XWebResponseCode, which travels as its enum name. The methods share no state, and each
 * call builds and returns a new object.
 */
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Xml;
using DataConnectionBase;
using CalmeFen.Extensions;
using System.Globalization;

namespace CalmeFen.Serializing
{
	/// <summary>
	/// This is used to convert a XWebResponse object to an xml string, or back again.
	/// </summary>
	public class XWebResponse
	{
		/// <summary>
		/// Builds the XML by appending elements in a fixed order. Deserialize does not depend on
		/// that order, but it does depend on every tag name and on each value's text format.
		/// Free-text properties go through SerializeStringEscapes.EscapeForXml, while numbers,
		/// dates and enum ordinals are appended as they format.
		/// </summary>
		public static string Serialize(WeldaNex.XWebResponse xwebresponse) {
			StringBuilder strbuild=new StringBuilder();
			// A null response becomes a self-closing root, which Deserialize detects through
			// IsEmptyElement and turns back into null.
			if(xwebresponse==null) {
				strbuild.Append("<XWebResponse/>");
				return strbuild.ToString();
			}
			strbuild.Append("<XWebResponse>");
			strbuild.Append("<XWebResponseNum>").Append(xwebresponse.XWebResponseNum).Append("</XWebResponseNum>");
			strbuild.Append("<PatNum>").Append(xwebresponse.PatNum).Append("</PatNum>");
			strbuild.Append("<ProvNum>").Append(xwebresponse.ProvNum).Append("</ProvNum>");
			strbuild.Append("<ClinicNum>").Append(xwebresponse.ClinicNum).Append("</ClinicNum>");
			strbuild.Append("<PaymentNum>").Append(xwebresponse.PaymentNum).Append("</PaymentNum>");
			// The "o" round-trip format keeps full precision and the DateTime Kind, and it is the
			// exact pattern DateTime.ParseExact expects in Deserialize. The same holds for
			// HpfExpiration and AccountExpirationDate below.
			strbuild.Append("<DateTEntry>").Append(xwebresponse.DateTEntry.ToString("o")).Append("</DateTEntry>");
			strbuild.Append("<DateTUpdate>").Append(xwebresponse.DateTUpdate.ToString("o")).Append("</DateTUpdate>");
			// Written as the integer that ToOrdinalFromEnum returns. Deserialize reads it with
			// Convert.ToInt32, so it must stay a plain integer string.
			strbuild.Append("<TransactionStatus>").Append(xwebresponse.TransactionStatus.ToOrdinalFromEnum()).Append("</TransactionStatus>");
			strbuild.Append("<ResponseCode>").Append(xwebresponse.ResponseCode).Append("</ResponseCode>");
			// Written by name, not by number, because Deserialize rebuilds it with Enum.Parse on
			// that name. Renaming a member of XWebResponseCodes makes existing XML that holds the
			// old name fail to parse.
			strbuild.Append("<XWebResponseCode>").Append(SerializeStringEscapes.EscapeForXml(xwebresponse.XWebResponseCode.ToString())).Append("</XWebResponseCode>");
			strbuild.Append("<ResponseDescription>").Append(SerializeStringEscapes.EscapeForXml(xwebresponse.ResponseDescription)).Append("</ResponseDescription>");
			strbuild.Append("<OTK>").Append(SerializeStringEscapes.EscapeForXml(xwebresponse.OTK)).Append("</OTK>");
			strbuild.Append("<HpfUrl>").Append(SerializeStringEscapes.EscapeForXml(xwebresponse.HpfUrl)).Append("</HpfUrl>");
			strbuild.Append("<HpfExpiration>").Append(xwebresponse.HpfExpiration.ToString("o")).Append("</HpfExpiration>");
			strbuild.Append("<TransactionID>").Append(SerializeStringEscapes.EscapeForXml(xwebresponse.TransactionID)).Append("</TransactionID>");
			strbuild.Append("<TransactionType>").Append(SerializeStringEscapes.EscapeForXml(xwebresponse.TransactionType)).Append("</TransactionType>");
			strbuild.Append("<Alias>").Append(SerializeStringEscapes.EscapeForXml(xwebresponse.Alias)).Append("</Alias>");
			strbuild.Append("<CardType>").Append(SerializeStringEscapes.EscapeForXml(xwebresponse.CardType)).Append("</CardType>");
			strbuild.Append("<CardBrand>").Append(SerializeStringEscapes.EscapeForXml(xwebresponse.CardBrand)).Append("</CardBrand>");
			strbuild.Append("<CardBrandShort>").Append(SerializeStringEscapes.EscapeForXml(xwebresponse.CardBrandShort)).Append("</CardBrandShort>");
			strbuild.Append("<MaskedAcctNum>").Append(SerializeStringEscapes.EscapeForXml(xwebresponse.MaskedAcctNum)).Append("</MaskedAcctNum>");
			// The en-US number format fixes the decimal separator as a period, so 12.5 is written
			// as "12.5" even where the current culture would write "12,5". Deserialize parses with
			// the same format.
			strbuild.Append("<Amount>").Append(xwebresponse.Amount.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</Amount>");
			strbuild.Append("<ApprovalCode>").Append(SerializeStringEscapes.EscapeForXml(xwebresponse.ApprovalCode)).Append("</ApprovalCode>");
			strbuild.Append("<CardCodeResponse>").Append(SerializeStringEscapes.EscapeForXml(xwebresponse.CardCodeResponse)).Append("</CardCodeResponse>");
			strbuild.Append("<ReceiptID>").Append(xwebresponse.ReceiptID).Append("</ReceiptID>");
			strbuild.Append("<ExpDate>").Append(SerializeStringEscapes.EscapeForXml(xwebresponse.ExpDate)).Append("</ExpDate>");
			strbuild.Append("<EntryMethod>").Append(SerializeStringEscapes.EscapeForXml(xwebresponse.EntryMethod)).Append("</EntryMethod>");
			strbuild.Append("<ProcessorResponse>").Append(SerializeStringEscapes.EscapeForXml(xwebresponse.ProcessorResponse)).Append("</ProcessorResponse>");
			strbuild.Append("<BatchNum>").Append(xwebresponse.BatchNum).Append("</BatchNum>");
			strbuild.Append("<BatchAmount>").Append(xwebresponse.BatchAmount.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</BatchAmount>");
			strbuild.Append("<AccountExpirationDate>").Append(xwebresponse.AccountExpirationDate.ToString("o")).Append("</AccountExpirationDate>");
			strbuild.Append("<DebugError>").Append(SerializeStringEscapes.EscapeForXml(xwebresponse.DebugError)).Append("</DebugError>");
			strbuild.Append("<PayNote>").Append(SerializeStringEscapes.EscapeForXml(xwebresponse.PayNote)).Append("</PayNote>");
			// CCSource is the other enum written as an ordinal, and its case in Deserialize
			// converts it back with ToEnumFromOrdinal<CreditCardSource>.
			strbuild.Append("<CCSource>").Append(xwebresponse.CCSource.ToOrdinalFromEnum()).Append("</CCSource>");
			strbuild.Append("</XWebResponse>");
			return strbuild.ToString();
		}

		/// <summary>
		/// Returns null for an empty root element. Otherwise it returns a new response whose
		/// properties start at their constructor defaults, and each recognized child element
		/// overwrites one of them. Malformed XML, or a value that fails to convert, throws out of
		/// this method, so no partial result is ever returned.
		/// </summary>
		public static WeldaNex.XWebResponse Deserialize(String xml) {
			WeldaNex.XWebResponse xwebresponse=new WeldaNex.XWebResponse();
			// The using block disposes the reader on every exit, including the early null return
			// and any conversion exception.
			using(XmlReader reader=XmlReader.Create(new System.IO.StringReader(xml))) {
				// Skips the XML declaration, whitespace and comments, so the reader sits on the
				// root element before the empty check.
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				// Each Read advances one node, and the first one lands inside the root. End tags
				// and text nodes are passed over by the start-element check.
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					string elementName=reader.Name;
					// Moves from the start tag onto its text node so ReadContentAsString returns
					// the element's value. For an element with nothing between its open and close
					// tags, the reader lands on the end tag and the value read is an empty string.
					reader.Read();
					// Element names are matched case-sensitively. An unknown name matches no case
					// and is ignored, and a repeated name overwrites the earlier value.
					switch(elementName) {
						case "XWebResponseNum":
							// Convert.ToInt64 throws on an empty or non-numeric value, which
							// aborts the whole deserialization. The same applies to every numeric
							// case below.
							xwebresponse.XWebResponseNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "PatNum":
							xwebresponse.PatNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "ProvNum":
							xwebresponse.ProvNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "ClinicNum":
							xwebresponse.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "PaymentNum":
							xwebresponse.PaymentNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "DateTEntry":
							// ParseExact with "o" accepts only the round-trip layout Serialize
							// writes, so a date in any other layout throws FormatException.
							xwebresponse.DateTEntry=DateTime.ParseExact(reader.ReadContentAsString(),"o",null);
							break;
						case "DateTUpdate":
							xwebresponse.DateTUpdate=DateTime.ParseExact(reader.ReadContentAsString(),"o",null);
							break;
						case "TransactionStatus":
							xwebresponse.TransactionStatus=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<XWebTransactionStatus>();
							break;
						case "ResponseCode":
							xwebresponse.ResponseCode=Convert.ToInt32(reader.ReadContentAsString());
							break;
						case "XWebResponseCode":
							// The text is passed through ReplaceEscapes before Enum.Parse, which
							// throws ArgumentException when the name is not a member of
							// XWebResponseCodes.
							xwebresponse.XWebResponseCode=(XWebResponseCodes)Enum.Parse(typeof(XWebResponseCodes),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));
							break;
						case "ResponseDescription":
							// String fields get ReplaceEscapes after the reader has already
							// decoded XML entities, so any change to how Serialize escapes text
							// must be matched in these cases.
							xwebresponse.ResponseDescription=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "OTK":
							xwebresponse.OTK=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "HpfUrl":
							xwebresponse.HpfUrl=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "HpfExpiration":
							xwebresponse.HpfExpiration=DateTime.ParseExact(reader.ReadContentAsString(),"o",null);
							break;
						case "TransactionID":
							xwebresponse.TransactionID=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "TransactionType":
							xwebresponse.TransactionType=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "Alias":
							xwebresponse.Alias=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "CardType":
							xwebresponse.CardType=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "CardBrand":
							xwebresponse.CardBrand=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "CardBrandShort":
							xwebresponse.CardBrandShort=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "MaskedAcctNum":
							xwebresponse.MaskedAcctNum=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "Amount":
							// Parsed with the en-US format to match Serialize, so "12.5" yields
							// 12.5 regardless of the machine's culture.
							xwebresponse.Amount=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
						case "ApprovalCode":
							xwebresponse.ApprovalCode=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "CardCodeResponse":
							xwebresponse.CardCodeResponse=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "ReceiptID":
							xwebresponse.ReceiptID=Convert.ToInt32(reader.ReadContentAsString());
							break;
						case "ExpDate":
							xwebresponse.ExpDate=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "EntryMethod":
							xwebresponse.EntryMethod=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "ProcessorResponse":
							xwebresponse.ProcessorResponse=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "BatchNum":
							xwebresponse.BatchNum=Convert.ToInt32(reader.ReadContentAsString());
							break;
						case "BatchAmount":
							xwebresponse.BatchAmount=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
						case "AccountExpirationDate":
							xwebresponse.AccountExpirationDate=DateTime.ParseExact(reader.ReadContentAsString(),"o",null);
							break;
						case "DebugError":
							xwebresponse.DebugError=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "PayNote":
							xwebresponse.PayNote=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "CCSource":
							xwebresponse.CCSource=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<CreditCardSource>();
							break;
					}
				}
			}
			return xwebresponse;
		}

	#region Extra methods
		///<summary>Creates a List of type XWebResponse populated with information that was extracted from the passed in dataTable.</summary>
		public static List<WeldaNex.XWebResponse> FromDataTable(DataTable dataTable) {
			// Reads each row's columns by name. A row that throws during any conversion is dropped
			// by the catch below, so the list can hold fewer items than the table has rows. A
			// table that lacks any of the columns yields an empty list, and a null table throws
			// before the loop starts.
			List<WeldaNex.XWebResponse> retVal=new List<WeldaNex.XWebResponse>();
			for(int i=0;i < dataTable.Rows.Count;i++) {
				try {
					WeldaNex.XWebResponse item=new WeldaNex.XWebResponse();
					item.XWebResponseNum=Convert.ToInt64(dataTable.Rows[i]["XWebResponseNum"]);
					item.PatNum=Convert.ToInt64(dataTable.Rows[i]["PatNum"]);
					item.ProvNum=Convert.ToInt64(dataTable.Rows[i]["ProvNum"]);
					item.ClinicNum=Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
					item.PaymentNum=Convert.ToInt64(dataTable.Rows[i]["PaymentNum"]);
					// SIn.DateT is given the cell as text, so the stored value is first turned
					// into a string with Convert.ToString.
					item.DateTEntry=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTEntry"]));
					item.DateTUpdate=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTUpdate"]));
					// The cell holds an integer ordinal, matching what ListToTable writes through
					// ToOrdinalFromEnum.
					item.TransactionStatus=Convert.ToInt32(dataTable.Rows[i]["TransactionStatus"]).ToEnumFromOrdinal<XWebTransactionStatus>();
					item.ResponseCode=Convert.ToInt32(dataTable.Rows[i]["ResponseCode"]);
					// Unlike the ordinal enums, this cell holds the member name, because
					// ListToTable stores XWebResponseCode.ToString(). An unknown name makes
					// Enum.Parse throw, and the row is skipped.
					item.XWebResponseCode=(XWebResponseCodes)Enum.Parse(typeof(XWebResponseCodes),SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["XWebResponseCode"])));
					item.ResponseDescription=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ResponseDescription"]));
					item.OTK=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["OTK"]));
					item.HpfUrl=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["HpfUrl"]));
					item.HpfExpiration=SIn.DateT(Convert.ToString(dataTable.Rows[i]["HpfExpiration"]));
					item.TransactionID=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["TransactionID"]));
					item.TransactionType=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["TransactionType"]));
					item.Alias=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Alias"]));
					item.CardType=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CardType"]));
					item.CardBrand=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CardBrand"]));
					item.CardBrandShort=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CardBrandShort"]));
					item.MaskedAcctNum=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MaskedAcctNum"]));
					item.Amount=Convert.ToDouble(dataTable.Rows[i]["Amount"]);
					item.ApprovalCode=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ApprovalCode"]));
					item.CardCodeResponse=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CardCodeResponse"]));
					item.ReceiptID=Convert.ToInt32(dataTable.Rows[i]["ReceiptID"]);
					item.ExpDate=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ExpDate"]));
					item.EntryMethod=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EntryMethod"]));
					item.ProcessorResponse=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ProcessorResponse"]));
					item.BatchNum=Convert.ToInt32(dataTable.Rows[i]["BatchNum"]);
					item.BatchAmount=Convert.ToDouble(dataTable.Rows[i]["BatchAmount"]);
					item.AccountExpirationDate=SIn.DateT(Convert.ToString(dataTable.Rows[i]["AccountExpirationDate"]));
					item.DebugError=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["DebugError"]));
					item.PayNote=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PayNote"]));
					item.CCSource=Convert.ToInt32(dataTable.Rows[i]["CCSource"]).ToEnumFromOrdinal<CreditCardSource>();
					// Reached only when every column converted, so no half-filled item is ever
					// added.
					retVal.Add(item);
				}
				catch(Exception) {
					//Continue on adding the other table items even if adding an item to the list failed.
				}
			}
			return retVal;
		}

		///<summary>Creates a DataTable populated with the passed in List. Also sets the TableName of the DataTable if a value was passed in.</summary>
		public static DataTable ListToTable(List<WeldaNex.XWebResponse> listXWebResponses,string tableName="") {
			// Both null and empty fall back to the default table name "XWebResponse".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="XWebResponse";
			}
			// Columns are added without a type, so each one is a string column. Rows are added
			// positionally, so the value array below must list its 34 values in exactly this
			// column order. FromDataTable reads these same column names back.
			DataTable retVal=new DataTable(tableName);
			retVal.Columns.Add("XWebResponseNum");
			retVal.Columns.Add("PatNum");
			retVal.Columns.Add("ProvNum");
			retVal.Columns.Add("ClinicNum");
			retVal.Columns.Add("PaymentNum");
			retVal.Columns.Add("DateTEntry");
			retVal.Columns.Add("DateTUpdate");
			retVal.Columns.Add("TransactionStatus");
			retVal.Columns.Add("ResponseCode");
			retVal.Columns.Add("XWebResponseCode");
			retVal.Columns.Add("ResponseDescription");
			retVal.Columns.Add("OTK");
			retVal.Columns.Add("HpfUrl");
			retVal.Columns.Add("HpfExpiration");
			retVal.Columns.Add("TransactionID");
			retVal.Columns.Add("TransactionType");
			retVal.Columns.Add("Alias");
			retVal.Columns.Add("CardType");
			retVal.Columns.Add("CardBrand");
			retVal.Columns.Add("CardBrandShort");
			retVal.Columns.Add("MaskedAcctNum");
			retVal.Columns.Add("Amount");
			retVal.Columns.Add("ApprovalCode");
			retVal.Columns.Add("CardCodeResponse");
			retVal.Columns.Add("ReceiptID");
			retVal.Columns.Add("ExpDate");
			retVal.Columns.Add("EntryMethod");
			retVal.Columns.Add("ProcessorResponse");
			retVal.Columns.Add("BatchNum");
			retVal.Columns.Add("BatchAmount");
			retVal.Columns.Add("AccountExpirationDate");
			retVal.Columns.Add("DebugError");
			retVal.Columns.Add("PayNote");
			retVal.Columns.Add("CCSource");
			// A null list throws here. An empty list returns the table with its columns and no
			// rows.
			foreach(WeldaNex.XWebResponse xwebresponse in listXWebResponses) {
				// Integers, dates and amounts go through the SOut helpers. Enums are stored as
				// ordinals, except XWebResponseCode, which is stored by name. Free-text fields are
				// stored as they are, without the EscapeForXml step Serialize applies.
				retVal.Rows.Add(new object[] {
					SOut.Long(xwebresponse.XWebResponseNum),
					SOut.Long(xwebresponse.PatNum),
					SOut.Long(xwebresponse.ProvNum),
					SOut.Long(xwebresponse.ClinicNum),
					SOut.Long(xwebresponse.PaymentNum),
					SOut.DateT(xwebresponse.DateTEntry,false),
					SOut.DateT(xwebresponse.DateTUpdate,false),
					SOut.Int(xwebresponse.TransactionStatus.ToOrdinalFromEnum()),
					SOut.Int(xwebresponse.ResponseCode),
					xwebresponse.XWebResponseCode.ToString(),
					xwebresponse.ResponseDescription,
					xwebresponse.OTK,
					xwebresponse.HpfUrl,
					SOut.DateT(xwebresponse.HpfExpiration,false),
					xwebresponse.TransactionID,
					xwebresponse.TransactionType,
					xwebresponse.Alias,
					xwebresponse.CardType,
					xwebresponse.CardBrand,
					xwebresponse.CardBrandShort,
					xwebresponse.MaskedAcctNum,
					SOut.Double(xwebresponse.Amount,true),
					xwebresponse.ApprovalCode,
					xwebresponse.CardCodeResponse,
					SOut.Int(xwebresponse.ReceiptID),
					xwebresponse.ExpDate,
					xwebresponse.EntryMethod,
					xwebresponse.ProcessorResponse,
					SOut.Int(xwebresponse.BatchNum),
					SOut.Double(xwebresponse.BatchAmount,true),
					SOut.DateT(xwebresponse.AccountExpirationDate,false),
					xwebresponse.DebugError,
					xwebresponse.PayNote,
					SOut.Int(xwebresponse.CCSource.ToOrdinalFromEnum()),
				});
			}
			return retVal;
		}
	#endregion Extra methods
	}
}
