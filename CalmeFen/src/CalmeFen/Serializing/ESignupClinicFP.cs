/*
 * Converts ESignupClinicFP table-type objects to and from an XML text form, and to and from
 * DataTable rows. Serialize writes one child element per field: strings are escaped, enums are
 * stored as ordinals, the boolean as 1 or 0 and the float in en-US format. The nested signup list
 * and the EClipboardAuth value are handed to their own serializers. Deserialize reverses each of
 * those conversions element by element. ListToTable and FromDataTable do the same mapping through
 * DataTable columns of the same names, so a table built by ListToTable has the columns
 * FromDataTable reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using System.Text;

namespace CalmeFen.Serializing
{
public class ESignupClinicFP
{
	public ESignupClinicFP()
	{
	}

	#region SerializeJSONFP
	/// <summary>
	/// Appends every field in a fixed order. A null input yields the self-closing root element,
	/// which Deserialize turns back into null.
	/// </summary>
	public static string Serialize(CalmeFen.TableTypes.ESignupClinicFP esignupclinicfp) {
		StringBuilder strbuild=new StringBuilder();
		if(esignupclinicfp==null) {
			strbuild.Append(@"<ESignupClinicFP />");
			return strbuild.ToString();
		}
		strbuild.Append(@"<ESignupClinicFP>");
		strbuild.Append(@"
	<RegistrationKeyNum>").Append(esignupclinicfp.RegistrationKeyNum).Append(@"</RegistrationKeyNum>");
		// String fields go through EscapeForXml so markup characters in a value can't break the
		// element structure; Deserialize undoes this with ReplaceEscapes.
		strbuild.Append(@"
	<Abbr>").Append(CalmeFen.Serializing.SerializeStringEscapes.EscapeForXml(esignupclinicfp.Abbr)).Append(@"</Abbr>");
		strbuild.Append(@"
	<ClinicNum>").Append(esignupclinicfp.ClinicNum).Append(@"</ClinicNum>");
		// The list is embedded as nested markup rather than text, which is why Deserialize reads
		// this element back with ReadOuterXml instead of ReadContentAsString.
		strbuild.Append(@"
	<ListESignups>").Append(aaGeneralTypes.SerializeList(esignupclinicfp.ListESignups)).Append(@"</ListESignups>");
		// Enums are written as their ordinal numbers and read back through ToEnumFromOrdinal, so
		// the ordinal positions of ISO31661 and SMSVendor must match on both sides.
		strbuild.Append(@"
	<CountryCode>").Append(CalmeFen.Extensions.WebCoreExtensions.ToOrdinalFromEnum(esignupclinicfp.CountryCode)).Append(@"</CountryCode>");
		// The en-US number format keeps the decimal separator a period whatever the current
		// culture, so 12.5 is always written as 12.5, never 12,5; Deserialize parses with the same
		// format.
		strbuild.Append(@"
	<SmsMonthlyLimit>").Append(esignupclinicfp.SmsMonthlyLimit.ToString(System.Globalization.CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append(@"</SmsMonthlyLimit>");
		strbuild.Append(@"
	<ZipwhipPhoneNumber>").Append(CalmeFen.Serializing.SerializeStringEscapes.EscapeForXml(esignupclinicfp.ZipwhipPhoneNumber)).Append(@"</ZipwhipPhoneNumber>");
		strbuild.Append(@"
	<ZipwhipNotification>").Append(CalmeFen.Serializing.SerializeStringEscapes.EscapeForXml(esignupclinicfp.ZipwhipNotification)).Append(@"</ZipwhipNotification>");
		strbuild.Append(@"
	<TextingVendor>").Append(CalmeFen.Extensions.WebCoreExtensions.ToOrdinalFromEnum(esignupclinicfp.TextingVendor)).Append(@"</TextingVendor>");
		// The boolean is written as 1 or 0 so it parses back with the single comparison in
		// Deserialize.
		strbuild.Append(@"
	<DoAssignNewPhone>").Append(esignupclinicfp.DoAssignNewPhone?1:0).Append(@"</DoAssignNewPhone>");
		strbuild.Append(@"
	<NexmoPhoneNumber>").Append(CalmeFen.Serializing.SerializeStringEscapes.EscapeForXml(esignupclinicfp.NexmoPhoneNumber)).Append(@"</NexmoPhoneNumber>");
		strbuild.Append(@"
	<EClipboardAuth>").Append(CalmeFen.Serializing.EClipboard2FactorAuthFP.Serialize(esignupclinicfp.EClipboardAuth)).Append(@"</EClipboardAuth>");
		strbuild.Append(@"
</ESignupClinicFP>");
		return strbuild.ToString();
	}

	/// <summary>
	/// Starts from a fresh object and fills only the fields whose elements appear, so missing
	/// elements keep the constructor defaults. Element names the switch doesn't know are passed
	/// over.
	/// </summary>
	public static CalmeFen.TableTypes.ESignupClinicFP Deserialize(string xml) {
		CalmeFen.TableTypes.ESignupClinicFP esignupclinicfp=new CalmeFen.TableTypes.ESignupClinicFP();
		using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
			reader.MoveToContent();
			// Mirrors the null output of Serialize: an empty root element means the serialized
			// object was null.
			if(reader.IsEmptyElement) {
				return null;
			}
			while(reader.Read()) {
				if(reader.IsStartElement()) {
					// The name is captured before advancing because Read moves the reader off the
					// start tag and changes reader.Name.
					string readerName=reader.Name;
					// Advancing once puts the reader on the element's content, which each case
					// then reads.
					reader.Read();
					switch(readerName) {
						case @"RegistrationKeyNum":
							esignupclinicfp.RegistrationKeyNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case @"Abbr":
							esignupclinicfp.Abbr=CalmeFen.Serializing.SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case @"ClinicNum":
							esignupclinicfp.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case @"ListESignups":
							// Here the reader sits on the nested markup, so ReadOuterXml passes
							// that whole fragment to the list deserializer.
							esignupclinicfp.ListESignups=aaGeneralTypes.DeserializeList<CalmeFen.TableTypes.ESignupFP>(reader.ReadOuterXml());
							break;
						case @"CountryCode":
							// Convert.ToInt32 throws on non-numeric text, and that exception
							// propagates out of Deserialize.
							esignupclinicfp.CountryCode=CalmeFen.Extensions.WebCoreExtensions.ToEnumFromOrdinal<ISO31661>(Convert.ToInt32(reader.ReadContentAsString()));
							break;
						case @"SmsMonthlyLimit":
							esignupclinicfp.SmsMonthlyLimit=Convert.ToSingle(reader.ReadContentAsString(),System.Globalization.CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
						case @"ZipwhipPhoneNumber":
							esignupclinicfp.ZipwhipPhoneNumber=CalmeFen.Serializing.SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case @"ZipwhipNotification":
							esignupclinicfp.ZipwhipNotification=CalmeFen.Serializing.SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case @"TextingVendor":
							esignupclinicfp.TextingVendor=CalmeFen.Extensions.WebCoreExtensions.ToEnumFromOrdinal<SMSVendor>(Convert.ToInt32(reader.ReadContentAsString()));
							break;
						case @"DoAssignNewPhone":
							// Only the exact text 0 reads as false; 1, and any other text, reads
							// as true.
							esignupclinicfp.DoAssignNewPhone=reader.ReadContentAsString()!=@"0";
							break;
						case @"NexmoPhoneNumber":
							esignupclinicfp.NexmoPhoneNumber=CalmeFen.Serializing.SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case @"EClipboardAuth":
							esignupclinicfp.EClipboardAuth=CalmeFen.Serializing.EClipboard2FactorAuthFP.Deserialize(reader.ReadOuterXml());
							break;
					}
				}
			}
		}
		return esignupclinicfp;
	}
	#endregion SerializeJSONFP

	#region DataTableFP
	///<summary>Creates a List of ESignupClinicFP from a given DataTable. Returns an empty list if given an empty DataTable.</summary>
	public static List<CalmeFen.TableTypes.ESignupClinicFP> FromDataTable(DataTable dataTable) {
		// Each row is mapped on its own. A row whose conversion throws is dropped by the catch, so
		// the result can hold fewer items than the table has rows, with the kept rows in their
		// original order.
		List<CalmeFen.TableTypes.ESignupClinicFP> retVal=new List<CalmeFen.TableTypes.ESignupClinicFP>();
		for(int i = 0;i<dataTable.Rows.Count;i++) {
			try {
				CalmeFen.TableTypes.ESignupClinicFP esignupclinicfp=new CalmeFen.TableTypes.ESignupClinicFP();
				esignupclinicfp.RegistrationKeyNum=Convert.ToInt64(dataTable.Rows[i]["RegistrationKeyNum"]);
				esignupclinicfp.Abbr=CalmeFen.Serializing.SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Abbr"]));
				esignupclinicfp.ClinicNum=Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
				esignupclinicfp.ListESignups=aaGeneralTypes.DeserializeList<CalmeFen.TableTypes.ESignupFP>(dataTable.Rows[i]["ListESignups"].ToString());
				esignupclinicfp.CountryCode=CalmeFen.Extensions.WebCoreExtensions.ToEnumFromOrdinal<ISO31661>(Convert.ToInt32(dataTable.Rows[i]["CountryCode"]));
				esignupclinicfp.SmsMonthlyLimit=Convert.ToSingle(dataTable.Rows[i]["SmsMonthlyLimit"]);
				esignupclinicfp.ZipwhipPhoneNumber=CalmeFen.Serializing.SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ZipwhipPhoneNumber"]));
				esignupclinicfp.ZipwhipNotification=CalmeFen.Serializing.SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ZipwhipNotification"]));
				esignupclinicfp.TextingVendor=CalmeFen.Extensions.WebCoreExtensions.ToEnumFromOrdinal<SMSVendor>(Convert.ToInt32(dataTable.Rows[i]["TextingVendor"]));
				// The column value is first converted to a 16-bit integer, so a stored 1 becomes
				// true and 0 becomes false; any nonzero number gives true.
				esignupclinicfp.DoAssignNewPhone=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["DoAssignNewPhone"]));
				esignupclinicfp.NexmoPhoneNumber=CalmeFen.Serializing.SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["NexmoPhoneNumber"]));
				esignupclinicfp.EClipboardAuth=CalmeFen.Serializing.EClipboard2FactorAuthFP.Deserialize(dataTable.Rows[i]["EClipboardAuth"].ToString());
				retVal.Add(esignupclinicfp);
			}
			catch {
				//Invalid format, the row is skipped.
			}
		}
		return retVal;
	}

	/// <summary>
	/// Builds a table with the column names FromDataTable reads. A null or empty tableName falls
	/// back to ESignupClinicFP.
	/// </summary>
	public static DataTable ListToTable(List<CalmeFen.TableTypes.ESignupClinicFP> listESignupClinicFPs,string tableName="") {
		if(string.IsNullOrEmpty(tableName)) {
			tableName="ESignupClinicFP";
		}
		DataTable table=new DataTable(tableName);
		// Columns are added without a type, so each holds the DataColumn default type, string.
		table.Columns.Add("RegistrationKeyNum");
		table.Columns.Add("Abbr");
		table.Columns.Add("ClinicNum");
		table.Columns.Add("ListESignups");
		table.Columns.Add("CountryCode");
		table.Columns.Add("SmsMonthlyLimit");
		table.Columns.Add("ZipwhipPhoneNumber");
		table.Columns.Add("ZipwhipNotification");
		table.Columns.Add("TextingVendor");
		table.Columns.Add("DoAssignNewPhone");
		table.Columns.Add("NexmoPhoneNumber");
		table.Columns.Add("EClipboardAuth");
		foreach(CalmeFen.TableTypes.ESignupClinicFP esignupclinicfp in listESignupClinicFPs) {
			// Rows.Add assigns the array by position, so the values must stay in the same order as
			// the columns added above. The list and EClipboardAuth are stored as serialized XML
			// text, which FromDataTable deserializes again.
			table.Rows.Add(new object[]{ DataConnectionBase.SOut.Long(esignupclinicfp.RegistrationKeyNum),esignupclinicfp.Abbr,DataConnectionBase.SOut.Long(esignupclinicfp.ClinicNum),aaGeneralTypes.SerializeList(esignupclinicfp.ListESignups),DataConnectionBase.SOut.Int(CalmeFen.Extensions.WebCoreExtensions.ToOrdinalFromEnum(esignupclinicfp.CountryCode)),DataConnectionBase.SOut.Float(esignupclinicfp.SmsMonthlyLimit),esignupclinicfp.ZipwhipPhoneNumber,esignupclinicfp.ZipwhipNotification,DataConnectionBase.SOut.Int(CalmeFen.Extensions.WebCoreExtensions.ToOrdinalFromEnum(esignupclinicfp.TextingVendor)),DataConnectionBase.SOut.Bool(esignupclinicfp.DoAssignNewPhone),esignupclinicfp.NexmoPhoneNumber,EClipboard2FactorAuthFP.Serialize(esignupclinicfp.EClipboardAuth) });
		}
		return table;
	}
	#endregion DataTableFP

}
}
