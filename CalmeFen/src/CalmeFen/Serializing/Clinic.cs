/*
 * Converts clinic records between three forms: an XML string, DataTable rows, and WeldaNex.Clinic
 * objects. Serialize writes one child element per field in a fixed order, passing strings through
 * SerializeStringEscapes.EscapeForXml, writing booleans as "1" or "0", the enum through
 * ToOrdinalFromEnum and the date in one fixed pattern. Deserialize reads those element names back
 * with the matching inverse conversions. FromDataTable builds clinics from rows and quietly drops
 * any row that fails to convert, and ListToTable goes the other way, formatting values through
 * DataConnectionBase.SOut. Element names, column names and formats must stay matched between each
 * pair of methods for round trips to work.
 */
using CodeBase;
using WeldaNex;
using CalmeFen.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace CalmeFen.Serializing {
	/// <summary>
	/// Stateless set of static conversions, so the methods can be called in any order and from
	/// several threads without shared data.
	/// </summary>
	public class Clinic {
		/// <summary>
		/// Builds the XML by hand with a StringBuilder instead of an XML writer, so every element
		/// name here must be spelled exactly like the matching case label in Deserialize.
		/// </summary>
		public static string Serialize(WeldaNex.Clinic clinic) {
			StringBuilder builder=new StringBuilder();
			// A null clinic becomes the self-closing root "<Clinic />", which Deserialize detects
			// through IsEmptyElement and turns back into null.
			if(clinic==null) {
				builder.Append(@"<Clinic />");
				return builder.ToString();
			}
			builder.Append(@"<Clinic>");
			// Numeric fields are appended without escaping, since their text holds only digits and
			// a possible sign; Deserialize reads them back with Convert.ToInt64.
			builder.Append(@"<ClinicNum>").Append(clinic.ClinicNum).Append(@"</ClinicNum>");
			// Each string field is escaped before it goes between tags, and Deserialize applies
			// SerializeStringEscapes.ReplaceEscapes to the same fields, so the two helpers must
			// stay inverse to each other.
			builder.Append(@"<Description>").Append(SerializeStringEscapes.EscapeForXml(clinic.Description)).Append(@"</Description>");
			builder.Append(@"<Address>").Append(SerializeStringEscapes.EscapeForXml(clinic.Address)).Append(@"</Address>");
			builder.Append(@"<Address2>").Append(SerializeStringEscapes.EscapeForXml(clinic.Address2)).Append(@"</Address2>");
			builder.Append(@"<City>").Append(SerializeStringEscapes.EscapeForXml(clinic.City)).Append(@"</City>");
			builder.Append(@"<State>").Append(SerializeStringEscapes.EscapeForXml(clinic.State)).Append(@"</State>");
			builder.Append(@"<Zip>").Append(SerializeStringEscapes.EscapeForXml(clinic.Zip)).Append(@"</Zip>");
			builder.Append(@"<BillingAddress>").Append(SerializeStringEscapes.EscapeForXml(clinic.BillingAddress)).Append(@"</BillingAddress>");
			builder.Append(@"<BillingAddress2>").Append(SerializeStringEscapes.EscapeForXml(clinic.BillingAddress2)).Append(@"</BillingAddress2>");
			builder.Append(@"<BillingCity>").Append(SerializeStringEscapes.EscapeForXml(clinic.BillingCity)).Append(@"</BillingCity>");
			builder.Append(@"<BillingState>").Append(SerializeStringEscapes.EscapeForXml(clinic.BillingState)).Append(@"</BillingState>");
			builder.Append(@"<BillingZip>").Append(SerializeStringEscapes.EscapeForXml(clinic.BillingZip)).Append(@"</BillingZip>");
			builder.Append(@"<PayToAddress>").Append(SerializeStringEscapes.EscapeForXml(clinic.PayToAddress)).Append(@"</PayToAddress>");
			builder.Append(@"<PayToAddress2>").Append(SerializeStringEscapes.EscapeForXml(clinic.PayToAddress2)).Append(@"</PayToAddress2>");
			builder.Append(@"<PayToCity>").Append(SerializeStringEscapes.EscapeForXml(clinic.PayToCity)).Append(@"</PayToCity>");
			builder.Append(@"<PayToState>").Append(SerializeStringEscapes.EscapeForXml(clinic.PayToState)).Append(@"</PayToState>");
			builder.Append(@"<PayToZip>").Append(SerializeStringEscapes.EscapeForXml(clinic.PayToZip)).Append(@"</PayToZip>");
			builder.Append(@"<Phone>").Append(SerializeStringEscapes.EscapeForXml(clinic.Phone)).Append(@"</Phone>");
			builder.Append(@"<BankNumber>").Append(SerializeStringEscapes.EscapeForXml(clinic.BankNumber)).Append(@"</BankNumber>");
			// The enum is written as the number ToOrdinalFromEnum returns; Deserialize and
			// FromDataTable turn it back with ToEnumFromOrdinal<PlaceOfService>, so those two
			// extension methods must agree on the mapping.
			builder.Append(@"<DefaultPlaceService>").Append(clinic.DefaultPlaceService.ToOrdinalFromEnum()).Append(@"</DefaultPlaceService>");
			builder.Append(@"<InsBillingProv>").Append(clinic.InsBillingProv).Append(@"</InsBillingProv>");
			builder.Append(@"<Fax>").Append(SerializeStringEscapes.EscapeForXml(clinic.Fax)).Append(@"</Fax>");
			builder.Append(@"<EmailAddressNum>").Append(clinic.EmailAddressNum).Append(@"</EmailAddressNum>");
			builder.Append(@"<DefaultProv>").Append(clinic.DefaultProv).Append(@"</DefaultProv>");
			// The pattern keeps six fractional second digits, and Deserialize calls ParseExact
			// with this same literal pattern, so changing one string without the other makes every
			// stored date fail to parse.
			builder.Append(@"<SmsContractDate>").Append(clinic.SmsContractDate.ToString(@"yyyy-MM-dd HH:mm:ss.ffffff")).Append(@"</SmsContractDate>");
			// The en-US number format forces a period as the decimal separator whatever the
			// machine culture, so 2.5 is written "2.5" and never "2,5"; Deserialize parses with
			// the same format.
			builder.Append(@"<SmsMonthlyLimit>").Append(clinic.SmsMonthlyLimit.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append(@"</SmsMonthlyLimit>");
			// Booleans become "1" or "0"; Deserialize treats any text other than "0" as true.
			builder.Append(@"<IsMedicalOnly>").Append((clinic.IsMedicalOnly ? "1" : "0")).Append(@"</IsMedicalOnly>");
			builder.Append(@"<UseBillAddrOnClaims>").Append((clinic.UseBillAddrOnClaims ? "1" : "0")).Append(@"</UseBillAddrOnClaims>");
			builder.Append(@"<Region>").Append(clinic.Region).Append(@"</Region>");
			builder.Append(@"<ItemOrder>").Append(clinic.ItemOrder).Append(@"</ItemOrder>");
			builder.Append(@"<IsInsVerifyExcluded>").Append((clinic.IsInsVerifyExcluded ? "1" : "0")).Append(@"</IsInsVerifyExcluded>");
			builder.Append(@"<Abbr>").Append(SerializeStringEscapes.EscapeForXml(clinic.Abbr)).Append(@"</Abbr>");
			builder.Append(@"<MedLabAccountNum>").Append(SerializeStringEscapes.EscapeForXml(clinic.MedLabAccountNum)).Append(@"</MedLabAccountNum>");
			builder.Append(@"<IsConfirmEnabled>").Append((clinic.IsConfirmEnabled ? "1" : "0")).Append(@"</IsConfirmEnabled>");
			builder.Append(@"<IsConfirmDefault>").Append((clinic.IsConfirmDefault ? "1" : "0")).Append(@"</IsConfirmDefault>");
			builder.Append(@"<IsNewPatApptExcluded>").Append((clinic.IsNewPatApptExcluded ? "1" : "0")).Append(@"</IsNewPatApptExcluded>");
			builder.Append(@"<IsHidden>").Append((clinic.IsHidden ? "1" : "0")).Append(@"</IsHidden>");
			// ExternalID is a number, read back with Convert.ToInt64, so it needs no escaping.
			builder.Append(@"<ExternalID>").Append(clinic.ExternalID).Append(@"</ExternalID>");
			builder.Append(@"<SchedNote>").Append(SerializeStringEscapes.EscapeForXml(clinic.SchedNote)).Append(@"</SchedNote>");
			builder.Append(@"<HasProcOnRx>").Append((clinic.HasProcOnRx ? "1" : "0")).Append(@"</HasProcOnRx>");
			// The closing root tag ends the document that Deserialize walks until the reader runs
			// out of nodes.
			builder.Append(@"</Clinic>");
			return builder.ToString();
		}

		/// <summary>
		/// Starts from a new Clinic and fills in only the fields whose elements it finds, so
		/// missing elements keep the constructor's values and unknown element names fall through
		/// the switch and are skipped. Conversion errors are not caught here and propagate to the
		/// caller.
		/// </summary>
		public static WeldaNex.Clinic Deserialize(string xml) {
			WeldaNex.Clinic clinic=new WeldaNex.Clinic();
			// The reader reads from an in-memory StringReader and is disposed by the using block,
			// even on the early null return; a null xml string makes the StringReader constructor
			// throw.
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))){
				// MoveToContent skips any declaration, comments or whitespace and stops on the
				// root element, so the empty-element check below looks at the root itself.
				reader.MoveToContent();
				// A self-closing root, as Serialize writes for a null clinic, means there is no
				// record to build.
				if(reader.IsEmptyElement) {
					return null;
				}
				// Read walks every node in document order; only start elements are acted on, and
				// text and end tags left over after each field are simply passed by.
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						// The element name must be captured before the next Read, which moves the
						// reader off the start tag onto its text.
						string name=reader.Name;
						// Steps into the element's content so that ReadContentAsString below
						// returns the text between the tags.
						reader.Read();
						switch(name) {
							case "ClinicNum":
								// Convert.ToInt64 throws on text that is not a whole number, and
								// since nothing here catches it, one bad numeric element aborts
								// the whole call.
								clinic.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "Description":
								clinic.Description=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "Address":
								clinic.Address=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "Address2":
								clinic.Address2=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "City":
								clinic.City=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "State":
								clinic.State=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "Zip":
								clinic.Zip=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "BillingAddress":
								clinic.BillingAddress=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "BillingAddress2":
								clinic.BillingAddress2=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "BillingCity":
								clinic.BillingCity=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "BillingState":
								clinic.BillingState=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "BillingZip":
								clinic.BillingZip=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "PayToAddress":
								clinic.PayToAddress=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "PayToAddress2":
								clinic.PayToAddress2=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "PayToCity":
								clinic.PayToCity=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "PayToState":
								clinic.PayToState=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "PayToZip":
								clinic.PayToZip=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "Phone":
								clinic.Phone=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "BankNumber":
								clinic.BankNumber=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "DefaultPlaceService":
								// The text is parsed to an int first and then mapped back to the
								// enum, reversing the ToOrdinalFromEnum call in Serialize.
								clinic.DefaultPlaceService=WebCoreExtensions.ToEnumFromOrdinal<PlaceOfService>(Convert.ToInt32(reader.ReadContentAsString()));
								break;
							case "InsBillingProv":
								clinic.InsBillingProv=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "Fax":
								clinic.Fax=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "EmailAddressNum":
								clinic.EmailAddressNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "DefaultProv":
								clinic.DefaultProv=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "SmsContractDate":
								// The pattern must match Serialize's exactly, including all six
								// fraction digits; any other layout throws a FormatException.
								clinic.SmsContractDate=DateTime.ParseExact(reader.ReadContentAsString(),@"yyyy-MM-dd HH:mm:ss.ffffff",null);
								break;
							case "SmsMonthlyLimit":
								// Parsing with the en-US format mirrors Serialize, so "2.5" reads
								// as two and a half on any machine culture.
								clinic.SmsMonthlyLimit=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								break;
							case "IsMedicalOnly":
								// Only the exact text "0" gives false, so "1", "true" or even an
								// empty string all give true.
								clinic.IsMedicalOnly=(reader.ReadContentAsString()!="0");
								break;
							case "UseBillAddrOnClaims":
								clinic.UseBillAddrOnClaims=(reader.ReadContentAsString()!="0");
								break;
							case "Region":
								clinic.Region=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "ItemOrder":
								clinic.ItemOrder=Convert.ToInt32(reader.ReadContentAsString());
								break;
							case "IsInsVerifyExcluded":
								clinic.IsInsVerifyExcluded=(reader.ReadContentAsString()!="0");
								break;
							case "Abbr":
								clinic.Abbr=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "MedLabAccountNum":
								clinic.MedLabAccountNum=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "IsConfirmEnabled":
								clinic.IsConfirmEnabled=(reader.ReadContentAsString()!="0");
								break;
							case "IsConfirmDefault":
								clinic.IsConfirmDefault=(reader.ReadContentAsString()!="0");
								break;
							case "IsNewPatApptExcluded":
								clinic.IsNewPatApptExcluded=(reader.ReadContentAsString()!="0");
								break;
							case "IsHidden":
								clinic.IsHidden=(reader.ReadContentAsString()!="0");
								break;
							case "ExternalID":
								clinic.ExternalID=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "SchedNote":
								clinic.SchedNote=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "HasProcOnRx":
								clinic.HasProcOnRx=(reader.ReadContentAsString()!="0");
								break;
						}
					}
				}
			}
			// Returns the filled clinic; fields whose elements were absent keep the values from
			// the constructor.
			return clinic;
		}

		/// <summary>
		/// Looks up every column by name, so a table lacking any one of these columns makes each
		/// row throw and the result is an empty list rather than an error.
		/// </summary>
		public static List<WeldaNex.Clinic> FromDataTable(DataTable dataTable) {
			List<WeldaNex.Clinic> listClinics=new List<WeldaNex.Clinic>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// Each row is converted inside its own try, so one bad value drops only that row
				// and the loop goes on with the next.
				try {
					WeldaNex.Clinic clinic=new WeldaNex.Clinic();
					// A DBNull value in a numeric column makes Convert.ToInt64 throw, which drops
					// the row, whereas Convert.ToString turns DBNull in a string column into an
					// empty string.
					clinic.ClinicNum=Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
					// String columns pass through ReplaceEscapes, the same step Deserialize
					// applies to XML text.
					clinic.Description=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Description"]));
					clinic.Address=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Address"]));
					clinic.Address2=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Address2"]));
					clinic.City=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["City"]));
					clinic.State=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["State"]));
					clinic.Zip=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Zip"]));
					clinic.BillingAddress=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["BillingAddress"]));
					clinic.BillingAddress2=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["BillingAddress2"]));
					clinic.BillingCity=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["BillingCity"]));
					clinic.BillingState=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["BillingState"]));
					clinic.BillingZip=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["BillingZip"]));
					clinic.PayToAddress=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PayToAddress"]));
					clinic.PayToAddress2=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PayToAddress2"]));
					clinic.PayToCity=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PayToCity"]));
					clinic.PayToState=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PayToState"]));
					clinic.PayToZip=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PayToZip"]));
					clinic.Phone=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Phone"]));
					clinic.BankNumber=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["BankNumber"]));
					// The stored number is read as an int and mapped back to the enum the same way
					// Deserialize does.
					clinic.DefaultPlaceService=WebCoreExtensions.ToEnumFromOrdinal<PlaceOfService>(Convert.ToInt32(dataTable.Rows[i]["DefaultPlaceService"]));
					clinic.InsBillingProv=Convert.ToInt64(dataTable.Rows[i]["InsBillingProv"]);
					clinic.Fax=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Fax"]));
					clinic.EmailAddressNum=Convert.ToInt64(dataTable.Rows[i]["EmailAddressNum"]);
					clinic.DefaultProv=Convert.ToInt64(dataTable.Rows[i]["DefaultProv"]);
					// The date column is read as text and handed to DataConnectionBase.SIn.DateT
					// instead of the fixed ParseExact pattern used by Deserialize, so its format
					// is whatever that method accepts.
					clinic.SmsContractDate=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["SmsContractDate"]));
					clinic.SmsMonthlyLimit=Convert.ToDouble(dataTable.Rows[i]["SmsMonthlyLimit"]);
					// Boolean columns go through Int16 first, so "0" gives false and any other
					// whole number gives true, while text such as "true" fails the Int16
					// conversion and drops the row.
					clinic.IsMedicalOnly=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsMedicalOnly"]));
					clinic.UseBillAddrOnClaims=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["UseBillAddrOnClaims"]));
					clinic.Region=Convert.ToInt64(dataTable.Rows[i]["Region"]);
					clinic.ItemOrder=Convert.ToInt32(dataTable.Rows[i]["ItemOrder"]);
					clinic.IsInsVerifyExcluded=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsInsVerifyExcluded"]));
					clinic.Abbr=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Abbr"]));
					clinic.MedLabAccountNum=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MedLabAccountNum"]));
					clinic.IsConfirmEnabled=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsConfirmEnabled"]));
					clinic.IsConfirmDefault=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsConfirmDefault"]));
					clinic.IsNewPatApptExcluded=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsNewPatApptExcluded"]));
					clinic.IsHidden=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsHidden"]));
					clinic.ExternalID=Convert.ToInt64(dataTable.Rows[i]["ExternalID"]);
					clinic.SchedNote=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["SchedNote"]));
					clinic.HasProcOnRx=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["HasProcOnRx"]));
					// The clinic is added only after every field has converted, so the list never
					// holds a partly filled record.
					listClinics.Add(clinic);
				}
				catch {
					//do nothing
				}
			}
			// The list keeps table order but may be shorter than the table when rows were dropped.
			return listClinics;
		}

		/// <summary>
		/// Builds one row per clinic with columns in the same order and names that FromDataTable
		/// reads; a null or empty tableName falls back to "labCase".
		/// </summary>
		public static DataTable ListToTable(List<WeldaNex.Clinic> listClinics,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="labCase";
			}
			DataTable dataTable=new DataTable(tableName);
			// Columns are added without a type, so each is a string column and every value below
			// is stored as text.
			dataTable.Columns.Add(@"ClinicNum");
			dataTable.Columns.Add(@"Description");
			dataTable.Columns.Add(@"Address");
			dataTable.Columns.Add(@"Address2");
			dataTable.Columns.Add(@"City");
			dataTable.Columns.Add(@"State");
			dataTable.Columns.Add(@"Zip");
			dataTable.Columns.Add(@"BillingAddress");
			dataTable.Columns.Add(@"BillingAddress2");
			dataTable.Columns.Add(@"BillingCity");
			dataTable.Columns.Add(@"BillingState");
			dataTable.Columns.Add(@"BillingZip");
			dataTable.Columns.Add(@"PayToAddress");
			dataTable.Columns.Add(@"PayToAddress2");
			dataTable.Columns.Add(@"PayToCity");
			dataTable.Columns.Add(@"PayToState");
			dataTable.Columns.Add(@"PayToZip");
			dataTable.Columns.Add(@"Phone");
			dataTable.Columns.Add(@"BankNumber");
			dataTable.Columns.Add(@"DefaultPlaceService");
			dataTable.Columns.Add(@"InsBillingProv");
			dataTable.Columns.Add(@"Fax");
			dataTable.Columns.Add(@"EmailAddressNum");
			dataTable.Columns.Add(@"DefaultProv");
			dataTable.Columns.Add(@"SmsContractDate");
			dataTable.Columns.Add(@"SmsMonthlyLimit");
			dataTable.Columns.Add(@"IsMedicalOnly");
			dataTable.Columns.Add(@"UseBillAddrOnClaims");
			dataTable.Columns.Add(@"Region");
			dataTable.Columns.Add(@"ItemOrder");
			dataTable.Columns.Add(@"IsInsVerifyExcluded");
			dataTable.Columns.Add(@"Abbr");
			dataTable.Columns.Add(@"MedLabAccountNum");
			dataTable.Columns.Add(@"IsConfirmEnabled");
			dataTable.Columns.Add(@"IsConfirmDefault");
			dataTable.Columns.Add(@"IsNewPatApptExcluded");
			dataTable.Columns.Add(@"IsHidden");
			dataTable.Columns.Add(@"ExternalID");
			dataTable.Columns.Add(@"SchedNote");
			dataTable.Columns.Add(@"HasProcOnRx");
			// The values passed to Rows.Add must follow the column order exactly, because Rows.Add
			// places them by position, not by name.
			foreach(WeldaNex.Clinic clinic in listClinics) {
				// Numeric, boolean, date and enum fields are formatted through
				// DataConnectionBase.SOut, while string fields are added as they are, without the
				// XML escaping that Serialize applies.
				dataTable.Rows.Add(DataConnectionBase.SOut.Long(clinic.ClinicNum),
							clinic.Description,
							clinic.Address,
							clinic.Address2,
							clinic.City,
							clinic.State,
							clinic.Zip,
							clinic.BillingAddress,
							clinic.BillingAddress2,
							clinic.BillingCity,
							clinic.BillingState,
							clinic.BillingZip,
							clinic.PayToAddress,
							clinic.PayToAddress2,
							clinic.PayToCity,
							clinic.PayToState,
							clinic.PayToZip,
							clinic.Phone,
							clinic.BankNumber,
							DataConnectionBase.SOut.Int(clinic.DefaultPlaceService.ToOrdinalFromEnum()),
							DataConnectionBase.SOut.Long(clinic.InsBillingProv),
							clinic.Fax,
							DataConnectionBase.SOut.Long(clinic.EmailAddressNum),
							DataConnectionBase.SOut.Long(clinic.DefaultProv),
							DataConnectionBase.SOut.DateT(clinic.SmsContractDate,false),
							DataConnectionBase.SOut.Double(clinic.SmsMonthlyLimit,true),
							DataConnectionBase.SOut.Bool(clinic.IsMedicalOnly),
							DataConnectionBase.SOut.Bool(clinic.UseBillAddrOnClaims),
							DataConnectionBase.SOut.Long(clinic.Region),
							DataConnectionBase.SOut.Int(clinic.ItemOrder),
							DataConnectionBase.SOut.Bool(clinic.IsInsVerifyExcluded),
							clinic.Abbr,
							clinic.MedLabAccountNum,
							DataConnectionBase.SOut.Bool(clinic.IsConfirmEnabled),
							DataConnectionBase.SOut.Bool(clinic.IsConfirmDefault),
							DataConnectionBase.SOut.Bool(clinic.IsNewPatApptExcluded),
							DataConnectionBase.SOut.Bool(clinic.IsHidden),
							DataConnectionBase.SOut.Long(clinic.ExternalID),
							clinic.SchedNote,
							DataConnectionBase.SOut.Bool(clinic.HasProcOnRx));
			}
			// Returns the table even when listClinics is empty, in which case it has all the
			// columns and no rows.
			return dataTable;
		}
	}
}
