/*
 * Converts WeldaNex.Procedure objects between two other forms: a flat XML string with one child
 * element per property, and DataTable rows with one column per property. Serialize and Deserialize
 * are one pair and match properties by element name. ListToTable and FromDataTable are the other
 * pair and match by column name. A null procedure is written as a self-closing root element, and
 * Deserialize turns that back into null. XML strings go through SerializeStringEscapes in both
 * directions, table strings only when FromDataTable reads them, and enum values use the
 * ToOrdinalFromEnum/ToEnumFromOrdinal pair in every method. All methods are static and keep no
 * state between calls.
 */
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using CalmeFen.Extensions;

namespace CalmeFen.Serializing {
	/// <summary>
	/// Maps WeldaNex.Procedure to and from a tagged XML string and a DataTable. Tag names,
	/// column names and field order are shared between the Serialize, Deserialize, FromDataTable
	/// and ListToTable methods, so a field added or renamed in one must be matched in the others.
	/// </summary>
	public class Procedure {

		#region Serialization

		#region Serialize

		///<summary>Serializes this instance of Procedure to an xml string.</summary>
		public static string Serialize(WeldaNex.Procedure procedure) {
			StringBuilder stringBuilder = new StringBuilder();
			// A null procedure becomes a self-closing root, which Deserialize detects through
			// IsEmptyElement and maps back to null, so null survives a round trip. Deserialize
			// never inspects the isNull attribute itself, so any self-closing root, with or
			// without it, is read as null.
			if(procedure==null) { return stringBuilder.Append("<Procedure isNull=\"true\"/>").ToString(); }
			// Every property becomes one child element. The
			// isNull/isString/isDateTime/isDouble/isFloat/isBool attributes go into the text, but
			// Deserialize chooses what to do by element name alone and ignores them.
			stringBuilder.Append("<Procedure>");
			// Whole-number ids are appended as plain digits and read back with Convert.ToInt64, so
			// a ProcNum of 4521 is written as the text 4521 and read back as 4521.
			stringBuilder.Append("<ProcNum isNull=\"false\">").Append(procedure.ProcNum).Append("</ProcNum>");
			stringBuilder.Append("<PatNum isNull=\"false\">").Append(procedure.PatNum).Append("</PatNum>");
			stringBuilder.Append("<AptNum isNull=\"false\">").Append(procedure.AptNum).Append("</AptNum>");
			// Each string property passes through SerializeStringEscapes.EscapeForXml here and
			// through SerializeStringEscapes.ReplaceEscapes in Deserialize. The two calls must
			// stay paired for every string element, or the text will not come back as it went in.
			stringBuilder.Append("<OldCode isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.OldCode)).Append("</OldCode>");
			// Dates use a 12-hour clock with an AM/PM marker and no fraction of a second, under
			// the invariant culture. A time of 14:07:09.500 is written as 02:07:09 PM and read
			// back by the identical ParseExact pattern as 14:07:09, so the milliseconds are
			// dropped.
			stringBuilder.Append("<ProcDate isDateTime=\"true\">").Append(procedure.ProcDate.ToString("yyyyMMdd hh:mm:ss tt",CultureInfo.InvariantCulture)).Append("</ProcDate>");
			// Doubles are formatted with en-US number rules, so the decimal separator is a period:
			// 125.5 is written as 125.5 even when the thread culture would write 125,5.
			// Deserialize parses with the same format provider.
			stringBuilder.Append("<ProcFee isDouble=\"true\">").Append(procedure.ProcFee.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</ProcFee>");
			stringBuilder.Append("<Surf isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.Surf)).Append("</Surf>");
			stringBuilder.Append("<ToothNum isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.ToothNum)).Append("</ToothNum>");
			stringBuilder.Append("<ToothRange isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.ToothRange)).Append("</ToothRange>");
			stringBuilder.Append("<Priority isNull=\"false\">").Append(procedure.Priority).Append("</Priority>");
			// Enums are written through ToOrdinalFromEnum and read back through ToEnumFromOrdinal,
			// both here and in the table methods. ProcStatus, PlaceService, DrugUnit and
			// UnitQtyType must keep that same pair on both sides.
			stringBuilder.Append("<ProcStatus isNull=\"false\">").Append(procedure.ProcStatus.ToOrdinalFromEnum()).Append("</ProcStatus>");
			stringBuilder.Append("<ProvNum isNull=\"false\">").Append(procedure.ProvNum).Append("</ProvNum>");
			stringBuilder.Append("<Dx isNull=\"false\">").Append(procedure.Dx).Append("</Dx>");
			stringBuilder.Append("<PlannedAptNum isNull=\"false\">").Append(procedure.PlannedAptNum).Append("</PlannedAptNum>");
			stringBuilder.Append("<PlaceService isNull=\"false\">").Append(procedure.PlaceService.ToOrdinalFromEnum()).Append("</PlaceService>");
			stringBuilder.Append("<Prosthesis isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.Prosthesis)).Append("</Prosthesis>");
			stringBuilder.Append("<DateOriginalProsth isDateTime=\"true\">").Append(procedure.DateOriginalProsth.ToString("yyyyMMdd hh:mm:ss tt",CultureInfo.InvariantCulture)).Append("</DateOriginalProsth>");
			stringBuilder.Append("<ClaimNote isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.ClaimNote)).Append("</ClaimNote>");
			stringBuilder.Append("<DateEntryC isDateTime=\"true\">").Append(procedure.DateEntryC.ToString("yyyyMMdd hh:mm:ss tt",CultureInfo.InvariantCulture)).Append("</DateEntryC>");
			stringBuilder.Append("<ClinicNum isNull=\"false\">").Append(procedure.ClinicNum).Append("</ClinicNum>");
			stringBuilder.Append("<MedicalCode isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.MedicalCode)).Append("</MedicalCode>");
			stringBuilder.Append("<DiagnosticCode isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.DiagnosticCode)).Append("</DiagnosticCode>");
			// Booleans are written as 1 or 0. Deserialize treats any text other than "0" as true.
			stringBuilder.Append("<IsPrincDiag isBool=\"true\">").Append((procedure.IsPrincDiag?1:0)).Append("</IsPrincDiag>");
			stringBuilder.Append("<ProcNumLab isNull=\"false\">").Append(procedure.ProcNumLab).Append("</ProcNumLab>");
			stringBuilder.Append("<BillingTypeOne isNull=\"false\">").Append(procedure.BillingTypeOne).Append("</BillingTypeOne>");
			stringBuilder.Append("<BillingTypeTwo isNull=\"false\">").Append(procedure.BillingTypeTwo).Append("</BillingTypeTwo>");
			stringBuilder.Append("<CodeNum isNull=\"false\">").Append(procedure.CodeNum).Append("</CodeNum>");
			stringBuilder.Append("<CodeMod1 isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.CodeMod1)).Append("</CodeMod1>");
			stringBuilder.Append("<CodeMod2 isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.CodeMod2)).Append("</CodeMod2>");
			stringBuilder.Append("<CodeMod3 isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.CodeMod3)).Append("</CodeMod3>");
			stringBuilder.Append("<CodeMod4 isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.CodeMod4)).Append("</CodeMod4>");
			stringBuilder.Append("<RevCode isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.RevCode)).Append("</RevCode>");
			stringBuilder.Append("<UnitQty isNull=\"false\">").Append(procedure.UnitQty).Append("</UnitQty>");
			stringBuilder.Append("<BaseUnits isNull=\"false\">").Append(procedure.BaseUnits).Append("</BaseUnits>");
			stringBuilder.Append("<StartTime isNull=\"false\">").Append(procedure.StartTime).Append("</StartTime>");
			stringBuilder.Append("<StopTime isNull=\"false\">").Append(procedure.StopTime).Append("</StopTime>");
			stringBuilder.Append("<DateTP isDateTime=\"true\">").Append(procedure.DateTP.ToString("yyyyMMdd hh:mm:ss tt",CultureInfo.InvariantCulture)).Append("</DateTP>");
			stringBuilder.Append("<SiteNum isNull=\"false\">").Append(procedure.SiteNum).Append("</SiteNum>");
			stringBuilder.Append("<HideGraphics isBool=\"true\">").Append((procedure.HideGraphics?1:0)).Append("</HideGraphics>");
			stringBuilder.Append("<CanadianTypeCodes isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.CanadianTypeCodes)).Append("</CanadianTypeCodes>");
			// TimeSpan.ToString() with no format gives the constant, culture-independent form,
			// such as 01:30:00. It is appended without EscapeForXml; that form holds only digits,
			// colons, periods and a leading minus.
			stringBuilder.Append("<ProcTime isString=\"true\">").Append(procedure.ProcTime.ToString()).Append("</ProcTime>");
			stringBuilder.Append("<ProcTimeEnd isString=\"true\">").Append(procedure.ProcTimeEnd.ToString()).Append("</ProcTimeEnd>");
			stringBuilder.Append("<DateTStamp isDateTime=\"true\">").Append(procedure.DateTStamp.ToString("yyyyMMdd hh:mm:ss tt",CultureInfo.InvariantCulture)).Append("</DateTStamp>");
			stringBuilder.Append("<Prognosis isNull=\"false\">").Append(procedure.Prognosis).Append("</Prognosis>");
			stringBuilder.Append("<DrugUnit isNull=\"false\">").Append(procedure.DrugUnit.ToOrdinalFromEnum()).Append("</DrugUnit>");
			// DrugQty is a float. Like the doubles it is formatted with en-US rules, and it is
			// read back with Convert.ToSingle using the same provider.
			stringBuilder.Append("<DrugQty isFloat=\"true\">").Append(procedure.DrugQty.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</DrugQty>");
			stringBuilder.Append("<UnitQtyType isNull=\"false\">").Append(procedure.UnitQtyType.ToOrdinalFromEnum()).Append("</UnitQtyType>");
			stringBuilder.Append("<StatementNum isNull=\"false\">").Append(procedure.StatementNum).Append("</StatementNum>");
			stringBuilder.Append("<IsLocked isBool=\"true\">").Append((procedure.IsLocked?1:0)).Append("</IsLocked>");
			stringBuilder.Append("<BillingNote isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.BillingNote)).Append("</BillingNote>");
			stringBuilder.Append("<RepeatChargeNum isNull=\"false\">").Append(procedure.RepeatChargeNum).Append("</RepeatChargeNum>");
			stringBuilder.Append("<DiagnosticCode2 isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.DiagnosticCode2)).Append("</DiagnosticCode2>");
			stringBuilder.Append("<DiagnosticCode3 isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.DiagnosticCode3)).Append("</DiagnosticCode3>");
			stringBuilder.Append("<DiagnosticCode4 isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.DiagnosticCode4)).Append("</DiagnosticCode4>");
			stringBuilder.Append("<Discount isDouble=\"true\">").Append(procedure.Discount.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</Discount>");
			stringBuilder.Append("<SnomedBodySite isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.SnomedBodySite)).Append("</SnomedBodySite>");
			stringBuilder.Append("<ProvOrderOverride isNull=\"false\">").Append(procedure.ProvOrderOverride).Append("</ProvOrderOverride>");
			stringBuilder.Append("<IsDateProsthEst isBool=\"true\">").Append((procedure.IsDateProsthEst?1:0)).Append("</IsDateProsthEst>");
			// IcdVersion is a byte, so the text is always a number from 0 to 255.
			stringBuilder.Append("<IcdVersion isNull=\"false\">").Append(procedure.IcdVersion).Append("</IcdVersion>");
			stringBuilder.Append("<IsCpoe isBool=\"true\">").Append((procedure.IsCpoe?1:0)).Append("</IsCpoe>");
			stringBuilder.Append("<SecUserNumEntry isNull=\"false\">").Append(procedure.SecUserNumEntry).Append("</SecUserNumEntry>");
			stringBuilder.Append("<SecDateEntry isDateTime=\"true\">").Append(procedure.SecDateEntry.ToString("yyyyMMdd hh:mm:ss tt",CultureInfo.InvariantCulture)).Append("</SecDateEntry>");
			stringBuilder.Append("<DateComplete isDateTime=\"true\">").Append(procedure.DateComplete.ToString("yyyyMMdd hh:mm:ss tt",CultureInfo.InvariantCulture)).Append("</DateComplete>");
			stringBuilder.Append("<OrderingReferralNum isNull=\"false\">").Append(procedure.OrderingReferralNum).Append("</OrderingReferralNum>");
			stringBuilder.Append("<Note isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.Note)).Append("</Note>");
			stringBuilder.Append("<UserNum isNull=\"false\">").Append(procedure.UserNum).Append("</UserNum>");
			stringBuilder.Append("<Signature isString=\"true\">").Append(SerializeStringEscapes.EscapeForXml(procedure.Signature)).Append("</Signature>");
			stringBuilder.Append("<SigIsTopaz isBool=\"true\">").Append((procedure.SigIsTopaz?1:0)).Append("</SigIsTopaz>");
			stringBuilder.Append("<IsAdditional isBool=\"true\">").Append((procedure.IsAdditional?1:0)).Append("</IsAdditional>");
			stringBuilder.Append("<TaxAmt isDouble=\"true\">").Append(procedure.TaxAmt.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</TaxAmt>");
			stringBuilder.Append("</Procedure>");
			return stringBuilder.ToString();
		}

		#endregion //Serialize

		#region Deserialize

		///<summary>Deserializes Procedure from an xml string.</summary>
		public static WeldaNex.Procedure Deserialize(string xml) {
			// Any property whose element is absent from the XML keeps the value a new
			// WeldaNex.Procedure starts with, so partial XML still yields an object.
			WeldaNex.Procedure procClass=new WeldaNex.Procedure();
			// Passing null xml makes the StringReader constructor throw ArgumentNullException.
			// Malformed XML throws XmlException while reading. Neither is caught here.
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// MoveToContent skips the XML declaration, whitespace and comments and stops on
				// the root element, so the IsEmptyElement test below applies to the root.
				reader.MoveToContent();
				if(reader.IsEmptyElement) {//<Procedure isNull="true"/>
					// Returning here reads no fields. A root that has child elements goes on to
					// the loop, whatever attributes it carries.
					return null;
				}
				// Each Read advances one node, and the loop ends at the end of input, so the
				// closing Procedure tag needs no special handling.
				while(reader.Read()) {
					// End tags, text and other non-start nodes are passed over. IsStartElement
					// itself calls MoveToContent, which can move past whitespace before testing.
					if(!reader.IsStartElement() //only interested in begin tags
						|| reader.Name == "Procedure") //also not interested in outer element
					{
						// Any start tag named Procedure is skipped here, so it never reaches the
						// switch as if it were a property.
						continue;
					}
					// The name must be captured before Read moves the reader off the start tag
					// onto its text node, which ReadContentAsString then consumes.
					string elementName=reader.Name;
					reader.Read();
					// Element names without a case fall through with no effect, so extra elements
					// are ignored. Element order does not matter, because each case sets only its
					// own property.
					switch(elementName) {
						case "ProcNum":
							// Convert.ToInt64 throws FormatException on non-numeric text and
							// OverflowException beyond the long range. Either exception leaves
							// Deserialize uncaught and no object is returned.
							procClass.ProcNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "PatNum":
							procClass.PatNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "AptNum":
							procClass.AptNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "OldCode":
							procClass.OldCode=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "ProcDate":
							// ParseExact requires exactly the pattern Serialize writes. Any other
							// date layout, including a 24-hour time without AM/PM, throws
							// FormatException.
							procClass.ProcDate=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMdd hh:mm:ss tt",CultureInfo.InvariantCulture);
							break;
						case "ProcFee":
							// ProcFee, Discount and TaxAmt are all parsed with the en-US provider,
							// so the period is the decimal separator regardless of the thread
							// culture.
							procClass.ProcFee=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
						case "Surf":
							procClass.Surf=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "ToothNum":
							procClass.ToothNum=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "ToothRange":
							procClass.ToothRange=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "Priority":
							procClass.Priority=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "ProcStatus":
							// The text is converted to int first and handed to ToEnumFromOrdinal.
							// The cast then gives the declared enum type for the property.
							procClass.ProcStatus=(WeldaNex.ProcStat)Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.ProcStat>();
							break;
						case "ProvNum":
							procClass.ProvNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "Dx":
							procClass.Dx=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "PlannedAptNum":
							procClass.PlannedAptNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "PlaceService":
							procClass.PlaceService=(WeldaNex.PlaceOfService)Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.PlaceOfService>();
							break;
						case "Prosthesis":
							procClass.Prosthesis=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "DateOriginalProsth":
							procClass.DateOriginalProsth=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMdd hh:mm:ss tt",CultureInfo.InvariantCulture);
							break;
						case "ClaimNote":
							procClass.ClaimNote=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "DateEntryC":
							procClass.DateEntryC=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMdd hh:mm:ss tt",CultureInfo.InvariantCulture);
							break;
						case "ClinicNum":
							procClass.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "MedicalCode":
							procClass.MedicalCode=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "DiagnosticCode":
							procClass.DiagnosticCode=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "IsPrincDiag":
							// Only the exact text "0" gives false. "1", "true" or any other value
							// sets the flag.
							procClass.IsPrincDiag=(reader.ReadContentAsString()!="0");
							break;
						case "ProcNumLab":
							procClass.ProcNumLab=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "BillingTypeOne":
							procClass.BillingTypeOne=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "BillingTypeTwo":
							procClass.BillingTypeTwo=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "CodeNum":
							procClass.CodeNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "CodeMod1":
							procClass.CodeMod1=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "CodeMod2":
							procClass.CodeMod2=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "CodeMod3":
							procClass.CodeMod3=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "CodeMod4":
							procClass.CodeMod4=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "RevCode":
							procClass.RevCode=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "UnitQty":
							// UnitQty, BaseUnits, StartTime and StopTime are ints, so a number
							// above Int32.MaxValue throws OverflowException here.
							procClass.UnitQty=Convert.ToInt32(reader.ReadContentAsString());
							break;
						case "BaseUnits":
							procClass.BaseUnits=Convert.ToInt32(reader.ReadContentAsString());
							break;
						case "StartTime":
							procClass.StartTime=Convert.ToInt32(reader.ReadContentAsString());
							break;
						case "StopTime":
							procClass.StopTime=Convert.ToInt32(reader.ReadContentAsString());
							break;
						case "DateTP":
							procClass.DateTP=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMdd hh:mm:ss tt",CultureInfo.InvariantCulture);
							break;
						case "SiteNum":
							procClass.SiteNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "HideGraphics":
							procClass.HideGraphics=(reader.ReadContentAsString()!="0");
							break;
						case "CanadianTypeCodes":
							procClass.CanadianTypeCodes=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "ProcTime":
							// TryParse never throws. On text it cannot parse it sets procTime to
							// TimeSpan.Zero, so a bad value quietly becomes zero instead of
							// stopping the read.
							TimeSpan.TryParse(reader.ReadContentAsString(),out TimeSpan procTime);
							procClass.ProcTime=procTime;
							break;
						case "ProcTimeEnd":
							// Same fallback as ProcTime: text that does not parse leaves
							// ProcTimeEnd at TimeSpan.Zero.
							TimeSpan.TryParse(reader.ReadContentAsString(),out TimeSpan procTimeEnd);
							procClass.ProcTimeEnd=procTimeEnd;
							break;
						case "DateTStamp":
							procClass.DateTStamp=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMdd hh:mm:ss tt",CultureInfo.InvariantCulture);
							break;
						case "Prognosis":
							procClass.Prognosis=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "DrugUnit":
							procClass.DrugUnit=(WeldaNex.EnumProcDrugUnit)Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.EnumProcDrugUnit>();
							break;
						case "DrugQty":
							// Convert.ToSingle with the en-US provider mirrors how Serialize
							// formatted DrugQty.
							procClass.DrugQty=Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
						case "UnitQtyType":
							procClass.UnitQtyType=(WeldaNex.ProcUnitQtyType)Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.ProcUnitQtyType>();
							break;
						case "StatementNum":
							procClass.StatementNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "IsLocked":
							procClass.IsLocked=(reader.ReadContentAsString()!="0");
							break;
						case "BillingNote":
							procClass.BillingNote=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "RepeatChargeNum":
							procClass.RepeatChargeNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "DiagnosticCode2":
							procClass.DiagnosticCode2=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "DiagnosticCode3":
							procClass.DiagnosticCode3=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "DiagnosticCode4":
							procClass.DiagnosticCode4=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "Discount":
							procClass.Discount=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
						case "SnomedBodySite":
							procClass.SnomedBodySite=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "ProvOrderOverride":
							procClass.ProvOrderOverride=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "IsDateProsthEst":
							procClass.IsDateProsthEst=(reader.ReadContentAsString()!="0");
							break;
						case "IcdVersion":
							// Convert.ToByte accepts 0 through 255. A larger or negative number
							// throws OverflowException.
							procClass.IcdVersion=Convert.ToByte(reader.ReadContentAsString());
							break;
						case "IsCpoe":
							procClass.IsCpoe=(reader.ReadContentAsString()!="0");
							break;
						case "SecUserNumEntry":
							procClass.SecUserNumEntry=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "SecDateEntry":
							procClass.SecDateEntry=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMdd hh:mm:ss tt",CultureInfo.InvariantCulture);
							break;
						case "DateComplete":
							procClass.DateComplete=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMdd hh:mm:ss tt",CultureInfo.InvariantCulture);
							break;
						case "OrderingReferralNum":
							procClass.OrderingReferralNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "Note":
							procClass.Note=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "UserNum":
							procClass.UserNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "Signature":
							procClass.Signature=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "SigIsTopaz":
							procClass.SigIsTopaz=(reader.ReadContentAsString()!="0");
							break;
						case "IsAdditional":
							procClass.IsAdditional=(reader.ReadContentAsString()!="0");
							break;
						case "TaxAmt":
							procClass.TaxAmt=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
					}
				}
			}
			// Returned even when no child element matched; in that case every property keeps its
			// initial value.
			return procClass;
		}
		#endregion //Deserialize
		#endregion Serialization

		#region DataTable

		///<summary>Used to translate result sets in the form of a DataTable to a list of Procedures. Typically used for query optimization. Assumes that all columns specified in the query were selected. The field names of the objects and the column names in the DataTable must be the same.</summary>
		///<param name="dataTable">Expects a DataTable that was generated by executing a query. If passing in a DataTable that was not generated by executing a query, the field names of the DataTable and the object must be the same.</param>
		public static List<WeldaNex.Procedure> FromDataTable(System.Data.DataTable dataTable) {
			// Rows are converted in index order, and the list keeps that order, minus any rows
			// that failed.
			List<WeldaNex.Procedure> listProcedures=new List<WeldaNex.Procedure>();
			// A null dataTable throws NullReferenceException here, before any row is read. An
			// empty table gives an empty list.
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// Each row is converted inside its own try, so one bad row is dropped while the
				// rest still load. Nothing reports which rows were left out. For example, a 10-row
				// table whose fourth row holds DBNull in PatNum returns 9 procedures.
				try {
					WeldaNex.Procedure procClass=new WeldaNex.Procedure();
					// Convert.ToInt64 on DBNull throws InvalidCastException, which the catch turns
					// into a skipped row. A string cell such as "4521", as ListToTable stores it,
					// is parsed to 4521.
					procClass.ProcNum=Convert.ToInt64(dataTable.Rows[i]["ProcNum"]);
					procClass.PatNum=Convert.ToInt64(dataTable.Rows[i]["PatNum"]);
					procClass.AptNum=Convert.ToInt64(dataTable.Rows[i]["AptNum"]);
					// Convert.ToString returns an empty string for DBNull, so a null string column
					// becomes "" and does not drop the row. The text then passes through
					// ReplaceEscapes.
					procClass.OldCode = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["OldCode"]));
					// Dates are read by handing the cell's text to DataConnectionBase.SIn.DateT.
					// In this class that call is paired with SOut.DateT in ListToTable.
					procClass.ProcDate=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["ProcDate"]));
					procClass.ProcFee=Convert.ToDouble(dataTable.Rows[i]["ProcFee"]);
					procClass.Surf = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Surf"]));
					procClass.ToothNum = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ToothNum"]));
					procClass.ToothRange = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ToothRange"]));
					procClass.Priority=Convert.ToInt64(dataTable.Rows[i]["Priority"]);
					// The int ordinal is turned into the enum with ToEnumFromOrdinal. This matches
					// ListToTable, which writes SOut.Int of ToOrdinalFromEnum.
					procClass.ProcStatus=Convert.ToInt32(dataTable.Rows[i]["ProcStatus"]).ToEnumFromOrdinal<WeldaNex.ProcStat>();
					procClass.ProvNum=Convert.ToInt64(dataTable.Rows[i]["ProvNum"]);
					procClass.Dx=Convert.ToInt64(dataTable.Rows[i]["Dx"]);
					procClass.PlannedAptNum=Convert.ToInt64(dataTable.Rows[i]["PlannedAptNum"]);
					procClass.PlaceService=Convert.ToInt32(dataTable.Rows[i]["PlaceService"]).ToEnumFromOrdinal<WeldaNex.PlaceOfService>();
					procClass.Prosthesis = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Prosthesis"]));
					procClass.DateOriginalProsth=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateOriginalProsth"]));
					procClass.ClaimNote = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ClaimNote"]));
					procClass.DateEntryC=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateEntryC"]));
					procClass.ClinicNum=Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
					procClass.MedicalCode = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MedicalCode"]));
					procClass.DiagnosticCode = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["DiagnosticCode"]));
					// Booleans go through Convert.ToInt16 first, so the cell must hold a number:
					// 1, or any other nonzero value, gives true, and 0 gives false. Non-numeric
					// text such as "True" throws and drops the row.
					procClass.IsPrincDiag=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsPrincDiag"]));
					procClass.ProcNumLab=Convert.ToInt64(dataTable.Rows[i]["ProcNumLab"]);
					procClass.BillingTypeOne=Convert.ToInt64(dataTable.Rows[i]["BillingTypeOne"]);
					procClass.BillingTypeTwo=Convert.ToInt64(dataTable.Rows[i]["BillingTypeTwo"]);
					procClass.CodeNum=Convert.ToInt64(dataTable.Rows[i]["CodeNum"]);
					procClass.CodeMod1 = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CodeMod1"]));
					procClass.CodeMod2 = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CodeMod2"]));
					procClass.CodeMod3 = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CodeMod3"]));
					procClass.CodeMod4 = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CodeMod4"]));
					procClass.RevCode = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["RevCode"]));
					procClass.UnitQty=Convert.ToInt32(dataTable.Rows[i]["UnitQty"]);
					procClass.BaseUnits=Convert.ToInt32(dataTable.Rows[i]["BaseUnits"]);
					procClass.StartTime=Convert.ToInt32(dataTable.Rows[i]["StartTime"]);
					procClass.StopTime=Convert.ToInt32(dataTable.Rows[i]["StopTime"]);
					procClass.DateTP=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTP"]));
					procClass.SiteNum=Convert.ToInt64(dataTable.Rows[i]["SiteNum"]);
					procClass.HideGraphics=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["HideGraphics"]));
					procClass.CanadianTypeCodes = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CanadianTypeCodes"]));
					// TimeSpan.Parse throws on bad or empty text, including the empty string
					// Convert.ToString gives for DBNull, so a null ProcTime drops the whole row.
					// Deserialize falls back to zero instead.
					procClass.ProcTime=TimeSpan.Parse(Convert.ToString(dataTable.Rows[i]["ProcTime"]));
					procClass.ProcTimeEnd=TimeSpan.Parse(Convert.ToString(dataTable.Rows[i]["ProcTimeEnd"]));
					procClass.DateTStamp=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTStamp"]));
					procClass.Prognosis=Convert.ToInt64(dataTable.Rows[i]["Prognosis"]);
					procClass.DrugUnit=Convert.ToInt32(dataTable.Rows[i]["DrugUnit"]).ToEnumFromOrdinal<WeldaNex.EnumProcDrugUnit>();
					// Like ProcFee, Convert.ToSingle on a string cell uses the current culture,
					// since no provider is passed.
					procClass.DrugQty=Convert.ToSingle(dataTable.Rows[i]["DrugQty"]);
					procClass.UnitQtyType = Convert.ToInt32(dataTable.Rows[i]["UnitQtyType"]).ToEnumFromOrdinal<WeldaNex.ProcUnitQtyType>();
					procClass.StatementNum=Convert.ToInt64(dataTable.Rows[i]["StatementNum"]);
					procClass.IsLocked=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsLocked"]));
					procClass.BillingNote = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["BillingNote"]));
					procClass.RepeatChargeNum=Convert.ToInt64(dataTable.Rows[i]["RepeatChargeNum"]);
					procClass.DiagnosticCode2 = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["DiagnosticCode2"]));
					procClass.DiagnosticCode3 = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["DiagnosticCode3"]));
					procClass.DiagnosticCode4 = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["DiagnosticCode4"]));
					procClass.Discount=Convert.ToDouble(dataTable.Rows[i]["Discount"]);
					procClass.SnomedBodySite = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["SnomedBodySite"]));
					procClass.ProvOrderOverride=Convert.ToInt64(dataTable.Rows[i]["ProvOrderOverride"]);
					procClass.IsDateProsthEst=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsDateProsthEst"]));
					// Convert.ToByte throws OverflowException for values above 255, which drops
					// the row through the catch.
					procClass.IcdVersion=Convert.ToByte(dataTable.Rows[i]["IcdVersion"]);
					procClass.IsCpoe=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsCpoe"]));
					procClass.SecUserNumEntry=Convert.ToInt64(dataTable.Rows[i]["SecUserNumEntry"]);
					procClass.SecDateEntry=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["SecDateEntry"]));
					procClass.DateComplete=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateComplete"]));
					procClass.OrderingReferralNum=Convert.ToInt64(dataTable.Rows[i]["OrderingReferralNum"]);
					procClass.TaxAmt=Convert.ToDouble(dataTable.Rows[i]["TaxAmt"]);
					// The procedure is added only after every assignment has succeeded, so a
					// partly filled Procedure never reaches the list.
					listProcedures.Add(procClass);
				}
				catch{}
			}
			return listProcedures;
		}

		///<summary>Used to translate a List of Procedures to a DataTable. Typically used for query optimization. The field names of the objects and the column names in the datatable will be the same. Specify the name of the DataTable, otherwise it will be named Procedure.</summary>
		public static System.Data.DataTable ListToTable(List<WeldaNex.Procedure> listProcedures,string tableName="") {
			// A null or empty tableName both fall back to "Procedure".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="Procedure";
			}
			// Columns.Add with only a name creates string-typed columns, so every value below is
			// stored as text. FromDataTable's Convert calls parse that text back.
			System.Data.DataTable dataTable=new System.Data.DataTable(tableName);
			// Column order here must match the order of values in each row's object array, because
			// Rows.Add assigns by position. ProcStatus, for example, is the eleventh column and
			// the eleventh array entry, at index 10.
			dataTable.Columns.Add("ProcNum");
			dataTable.Columns.Add("PatNum");
			dataTable.Columns.Add("AptNum");
			dataTable.Columns.Add("OldCode");
			dataTable.Columns.Add("ProcDate");
			dataTable.Columns.Add("ProcFee");
			dataTable.Columns.Add("Surf");
			dataTable.Columns.Add("ToothNum");
			dataTable.Columns.Add("ToothRange");
			dataTable.Columns.Add("Priority");
			dataTable.Columns.Add("ProcStatus");
			dataTable.Columns.Add("ProvNum");
			dataTable.Columns.Add("Dx");
			dataTable.Columns.Add("PlannedAptNum");
			dataTable.Columns.Add("PlaceService");
			dataTable.Columns.Add("Prosthesis");
			dataTable.Columns.Add("DateOriginalProsth");
			dataTable.Columns.Add("ClaimNote");
			dataTable.Columns.Add("DateEntryC");
			dataTable.Columns.Add("ClinicNum");
			dataTable.Columns.Add("MedicalCode");
			dataTable.Columns.Add("DiagnosticCode");
			dataTable.Columns.Add("IsPrincDiag");
			dataTable.Columns.Add("ProcNumLab");
			dataTable.Columns.Add("BillingTypeOne");
			dataTable.Columns.Add("BillingTypeTwo");
			dataTable.Columns.Add("CodeNum");
			dataTable.Columns.Add("CodeMod1");
			dataTable.Columns.Add("CodeMod2");
			dataTable.Columns.Add("CodeMod3");
			dataTable.Columns.Add("CodeMod4");
			dataTable.Columns.Add("RevCode");
			dataTable.Columns.Add("UnitQty");
			dataTable.Columns.Add("BaseUnits");
			dataTable.Columns.Add("StartTime");
			dataTable.Columns.Add("StopTime");
			dataTable.Columns.Add("DateTP");
			dataTable.Columns.Add("SiteNum");
			dataTable.Columns.Add("HideGraphics");
			dataTable.Columns.Add("CanadianTypeCodes");
			dataTable.Columns.Add("ProcTime");
			dataTable.Columns.Add("ProcTimeEnd");
			dataTable.Columns.Add("DateTStamp");
			dataTable.Columns.Add("Prognosis");
			dataTable.Columns.Add("DrugUnit");
			dataTable.Columns.Add("DrugQty");
			dataTable.Columns.Add("UnitQtyType");
			dataTable.Columns.Add("StatementNum");
			dataTable.Columns.Add("IsLocked");
			dataTable.Columns.Add("BillingNote");
			dataTable.Columns.Add("RepeatChargeNum");
			dataTable.Columns.Add("DiagnosticCode2");
			dataTable.Columns.Add("DiagnosticCode3");
			dataTable.Columns.Add("DiagnosticCode4");
			dataTable.Columns.Add("Discount");
			dataTable.Columns.Add("SnomedBodySite");
			dataTable.Columns.Add("ProvOrderOverride");
			dataTable.Columns.Add("IsDateProsthEst");
			dataTable.Columns.Add("IcdVersion");
			dataTable.Columns.Add("IsCpoe");
			dataTable.Columns.Add("SecUserNumEntry");
			dataTable.Columns.Add("SecDateEntry");
			dataTable.Columns.Add("DateComplete");
			dataTable.Columns.Add("OrderingReferralNum");
			dataTable.Columns.Add("TaxAmt");
			// Procedures are appended in list order. A null list makes the foreach throw
			// NullReferenceException, a null element throws on its first property read, and an
			// empty list returns a table with columns but no rows.
			foreach(WeldaNex.Procedure procClass in listProcedures) {
				// String properties are stored as they are, without EscapeForXml, while
				// FromDataTable applies ReplaceEscapes when reading them back. Numbers, dates,
				// times, booleans and enum ordinals go through the DataConnectionBase.SOut
				// helpers.
				dataTable.Rows.Add(new object[] {
					DataConnectionBase.SOut.Long(procClass.ProcNum),
					DataConnectionBase.SOut.Long(procClass.PatNum),
					DataConnectionBase.SOut.Long(procClass.AptNum),
					procClass.OldCode,
					DataConnectionBase.SOut.DateT(procClass.ProcDate,false),
					DataConnectionBase.SOut.Double(procClass.ProcFee,true),
					procClass.Surf,
					procClass.ToothNum,
					procClass.ToothRange,
					DataConnectionBase.SOut.Long(procClass.Priority),
					DataConnectionBase.SOut.Int(procClass.ProcStatus.ToOrdinalFromEnum()),
					DataConnectionBase.SOut.Long(procClass.ProvNum),
					DataConnectionBase.SOut.Long(procClass.Dx),
					DataConnectionBase.SOut.Long(procClass.PlannedAptNum),
					DataConnectionBase.SOut.Int(procClass.PlaceService.ToOrdinalFromEnum()),
					procClass.Prosthesis,
					DataConnectionBase.SOut.DateT(procClass.DateOriginalProsth,false),
					procClass.ClaimNote,
					DataConnectionBase.SOut.DateT(procClass.DateEntryC,false),
					DataConnectionBase.SOut.Long(procClass.ClinicNum),
					procClass.MedicalCode,
					procClass.DiagnosticCode,
					DataConnectionBase.SOut.Bool(procClass.IsPrincDiag),
					DataConnectionBase.SOut.Long(procClass.ProcNumLab),
					DataConnectionBase.SOut.Long(procClass.BillingTypeOne),
					DataConnectionBase.SOut.Long(procClass.BillingTypeTwo),
					DataConnectionBase.SOut.Long(procClass.CodeNum),
					procClass.CodeMod1,
					procClass.CodeMod2,
					procClass.CodeMod3,
					procClass.CodeMod4,
					procClass.RevCode,
					DataConnectionBase.SOut.Int(procClass.UnitQty),
					DataConnectionBase.SOut.Int(procClass.BaseUnits),
					DataConnectionBase.SOut.Int(procClass.StartTime),
					DataConnectionBase.SOut.Int(procClass.StopTime),
					DataConnectionBase.SOut.DateT(procClass.DateTP,false),
					DataConnectionBase.SOut.Long(procClass.SiteNum),
					DataConnectionBase.SOut.Bool(procClass.HideGraphics),
					procClass.CanadianTypeCodes,
					DataConnectionBase.SOut.Time(procClass.ProcTime),
					DataConnectionBase.SOut.Time(procClass.ProcTimeEnd),
					DataConnectionBase.SOut.DateT(procClass.DateTStamp,false),
					DataConnectionBase.SOut.Long(procClass.Prognosis),
					DataConnectionBase.SOut.Int(procClass.DrugUnit.ToOrdinalFromEnum()),
					DataConnectionBase.SOut.Float(procClass.DrugQty),
					DataConnectionBase.SOut.Int(procClass.UnitQtyType.ToOrdinalFromEnum()),
					DataConnectionBase.SOut.Long(procClass.StatementNum),
					DataConnectionBase.SOut.Bool(procClass.IsLocked),
					procClass.BillingNote,
					DataConnectionBase.SOut.Long(procClass.RepeatChargeNum),
					procClass.DiagnosticCode2,
					procClass.DiagnosticCode3,
					procClass.DiagnosticCode4,
					DataConnectionBase.SOut.Double(procClass.Discount,true),
					procClass.SnomedBodySite,
					DataConnectionBase.SOut.Long(procClass.ProvOrderOverride),
					DataConnectionBase.SOut.Bool(procClass.IsDateProsthEst),
					DataConnectionBase.SOut.Byte(procClass.IcdVersion),
					DataConnectionBase.SOut.Bool(procClass.IsCpoe),
					DataConnectionBase.SOut.Long(procClass.SecUserNumEntry),
					DataConnectionBase.SOut.DateT(procClass.SecDateEntry,false),
					DataConnectionBase.SOut.DateT(procClass.DateComplete,false),
					DataConnectionBase.SOut.Long(procClass.OrderingReferralNum),
					DataConnectionBase.SOut.Double(procClass.TaxAmt,true)});
			}
			// AcceptChanges is not called, so every row added above is still in the Added state
			// when the table is returned.
			return dataTable;
		}
		#endregion //DataTable
	}
}
