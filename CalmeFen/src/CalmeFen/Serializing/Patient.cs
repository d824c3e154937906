/*
 * Converts Patient objects to and from an XML fragment and to and from a DataTable. Serialize and
 * Deserialize form one pair: the element names, the yyyyMMdd date form, en-US doubles, 1 or 0
 * booleans and enum ordinals that one writes are what the other reads, and a nil, self-closing
 * root stands for a null patient. ListToTable and FromDataTable form a second pair keyed by column
 * name: ListToTable turns values into text through SOut, and FromDataTable parses them back with
 * Convert and SIn. The class has no fields, so the static methods share no state and can be called
 * in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using CalmeFen.Extensions;
using DataConnectionBase;

namespace CalmeFen.Serializing {
	///<summary>This entire file is a generated file.</summary>
	public class Patient {
		/// <summary>
		/// The class keeps no instance state and every other member is static, so this constructor
		/// does nothing.
		/// </summary>
		public Patient() {
		}

		/// <summary>
		/// Writes the patient as one Patient element with a child element per field, in a fixed
		/// order. Text fields are escaped for xml and numbers, dates and booleans are written in
		/// fixed formats so Deserialize can read them back.
		/// </summary>
		public static string Serialize(WeldaNex.Patient patient) {
			// The fragment is built by plain string appends rather than an XmlWriter, so a text
			// field is made XML-safe only by its own EscapeForXml call.
			StringBuilder strbuild=new StringBuilder();
			// A null patient becomes a self-closing element marked nil, which Deserialize turns
			// back into null.
			if(patient==null){
				// The xsi prefix is declared on the element itself, using the XML Schema instance
				// namespace, because an undeclared prefix would make XmlReader reject the
				// fragment. The trailing slash is what Deserialize detects through IsEmptyElement.
				strbuild.Append("<Patient xmlns:xsi=\"").Append(System.Xml.Schema.XmlSchema.InstanceNamespace).Append("\" xsi:nil=\"true\" />");//Prevents errors when trying to deserialize.
				return strbuild.ToString();
			}
			// Child elements follow in a fixed order, but Deserialize matches them by name, so
			// reordering these lines does not change what is read back.
			strbuild.Append("<Patient>");
			// Long values are appended as plain digits with no escaping, and Deserialize reads
			// them back with Convert.ToInt64.
			strbuild.Append("<PatNum>").Append(patient.PatNum).Append("</PatNum>");
			// Each EscapeForXml call on the way out is paired with a ReplaceEscapes call on the
			// same field in Deserialize. A new text field needs both, or the value will not come
			// back as it went in.
			strbuild.Append("<LName>").Append(SerializeStringEscapes.EscapeForXml(patient.LName)).Append("</LName>");
			strbuild.Append("<FName>").Append(SerializeStringEscapes.EscapeForXml(patient.FName)).Append("</FName>");
			strbuild.Append("<MiddleI>").Append(SerializeStringEscapes.EscapeForXml(patient.MiddleI)).Append("</MiddleI>");
			strbuild.Append("<Preferred>").Append(SerializeStringEscapes.EscapeForXml(patient.Preferred)).Append("</Preferred>");
			// Enums are written as their ordinal number, not their name.
			strbuild.Append("<PatStatus>").Append(patient.PatStatus.ToOrdinalFromEnum()).Append("</PatStatus>");
			strbuild.Append("<Gender>").Append(patient.Gender.ToOrdinalFromEnum()).Append("</Gender>");
			strbuild.Append("<Position>").Append(patient.Position.ToOrdinalFromEnum()).Append("</Position>");
			// Dates are written as eight digits with no time part, so any time of day is lost. For
			// example a value on the fifteenth of March 2024 is written as "20240315".
			strbuild.Append("<Birthdate>").Append(patient.Birthdate.ToString("yyyyMMdd")).Append("</Birthdate>");
			// Like the other text fields, this is stored as escaped text, so Deserialize restores
			// it without any format rules.
			strbuild.Append("<SSN>").Append(SerializeStringEscapes.EscapeForXml(patient.SSN)).Append("</SSN>");
			strbuild.Append("<Address>").Append(SerializeStringEscapes.EscapeForXml(patient.Address)).Append("</Address>");
			strbuild.Append("<Address2>").Append(SerializeStringEscapes.EscapeForXml(patient.Address2)).Append("</Address2>");
			strbuild.Append("<City>").Append(SerializeStringEscapes.EscapeForXml(patient.City)).Append("</City>");
			strbuild.Append("<State>").Append(SerializeStringEscapes.EscapeForXml(patient.State)).Append("</State>");
			strbuild.Append("<Zip>").Append(SerializeStringEscapes.EscapeForXml(patient.Zip)).Append("</Zip>");
			strbuild.Append("<HmPhone>").Append(SerializeStringEscapes.EscapeForXml(patient.HmPhone)).Append("</HmPhone>");
			strbuild.Append("<WkPhone>").Append(SerializeStringEscapes.EscapeForXml(patient.WkPhone)).Append("</WkPhone>");
			strbuild.Append("<WirelessPhone>").Append(SerializeStringEscapes.EscapeForXml(patient.WirelessPhone)).Append("</WirelessPhone>");
			// Guarantor is a long, written raw like PatNum.
			strbuild.Append("<Guarantor>").Append(patient.Guarantor).Append("</Guarantor>");
			strbuild.Append("<CreditType>").Append(SerializeStringEscapes.EscapeForXml(patient.CreditType)).Append("</CreditType>");
			strbuild.Append("<Email>").Append(SerializeStringEscapes.EscapeForXml(patient.Email)).Append("</Email>");
			strbuild.Append("<Salutation>").Append(SerializeStringEscapes.EscapeForXml(patient.Salutation)).Append("</Salutation>");
			// Doubles are written with the en-US number format so the decimal separator is always
			// a period, whatever the culture of the machine.
			strbuild.Append("<EstBalance>").Append(patient.EstBalance.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</EstBalance>");
			// These four long fields are written raw, one after another, and each has its own
			// Convert.ToInt64 case in Deserialize.
			strbuild.Append("<PriProv>").Append(patient.PriProv).Append("</PriProv>");
			strbuild.Append("<SecProv>").Append(patient.SecProv).Append("</SecProv>");
			strbuild.Append("<FeeSched>").Append(patient.FeeSched).Append("</FeeSched>");
			strbuild.Append("<BillingType>").Append(patient.BillingType).Append("</BillingType>");
			strbuild.Append("<ImageFolder>").Append(SerializeStringEscapes.EscapeForXml(patient.ImageFolder)).Append("</ImageFolder>");
			strbuild.Append("<AddrNote>").Append(SerializeStringEscapes.EscapeForXml(patient.AddrNote)).Append("</AddrNote>");
			strbuild.Append("<FamFinUrgNote>").Append(SerializeStringEscapes.EscapeForXml(patient.FamFinUrgNote)).Append("</FamFinUrgNote>");
			strbuild.Append("<MedUrgNote>").Append(SerializeStringEscapes.EscapeForXml(patient.MedUrgNote)).Append("</MedUrgNote>");
			strbuild.Append("<ApptModNote>").Append(SerializeStringEscapes.EscapeForXml(patient.ApptModNote)).Append("</ApptModNote>");
			strbuild.Append("<StudentStatus>").Append(SerializeStringEscapes.EscapeForXml(patient.StudentStatus)).Append("</StudentStatus>");
			strbuild.Append("<SchoolName>").Append(SerializeStringEscapes.EscapeForXml(patient.SchoolName)).Append("</SchoolName>");
			strbuild.Append("<ChartNumber>").Append(SerializeStringEscapes.EscapeForXml(patient.ChartNumber)).Append("</ChartNumber>");
			strbuild.Append("<MedicaidID>").Append(SerializeStringEscapes.EscapeForXml(patient.MedicaidID)).Append("</MedicaidID>");
			// The aging balances use the same en-US format as EstBalance. For example a balance of
			// 12.5 is written as "12.5" even on a machine whose culture writes "12,5".
			strbuild.Append("<Bal_0_30>").Append(patient.Bal_0_30.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</Bal_0_30>");
			strbuild.Append("<Bal_31_60>").Append(patient.Bal_31_60.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</Bal_31_60>");
			strbuild.Append("<Bal_61_90>").Append(patient.Bal_61_90.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</Bal_61_90>");
			strbuild.Append("<BalOver90>").Append(patient.BalOver90.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</BalOver90>");
			strbuild.Append("<InsEst>").Append(patient.InsEst.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</InsEst>");
			strbuild.Append("<BalTotal>").Append(patient.BalTotal.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</BalTotal>");
			// EmployerNum is a long, written raw.
			strbuild.Append("<EmployerNum>").Append(patient.EmployerNum).Append("</EmployerNum>");
			strbuild.Append("<EmploymentNote>").Append(SerializeStringEscapes.EscapeForXml(patient.EmploymentNote)).Append("</EmploymentNote>");
			strbuild.Append("<County>").Append(SerializeStringEscapes.EscapeForXml(patient.County)).Append("</County>");
			// GradeLevel and Urgency go out as ordinals, and Deserialize maps them back to
			// PatientGrade and TreatmentUrgency.
			strbuild.Append("<GradeLevel>").Append(patient.GradeLevel.ToOrdinalFromEnum()).Append("</GradeLevel>");
			strbuild.Append("<Urgency>").Append(patient.Urgency.ToOrdinalFromEnum()).Append("</Urgency>");
			// An unset date equal to DateTime.MinValue is written as "00010101", and ParseExact in
			// Deserialize reads that back as MinValue.
			strbuild.Append("<DateFirstVisit>").Append(patient.DateFirstVisit.ToString("yyyyMMdd")).Append("</DateFirstVisit>");
			strbuild.Append("<ClinicNum>").Append(patient.ClinicNum).Append("</ClinicNum>");
			// HasIns is a string field, so it is escaped like text, not written as 1 or 0 like the
			// booleans below.
			strbuild.Append("<HasIns>").Append(SerializeStringEscapes.EscapeForXml(patient.HasIns)).Append("</HasIns>");
			strbuild.Append("<TrophyFolder>").Append(SerializeStringEscapes.EscapeForXml(patient.TrophyFolder)).Append("</TrophyFolder>");
			// Booleans are written as 1 or 0.
			strbuild.Append("<PlannedIsDone>").Append(patient.PlannedIsDone ? 1 : 0).Append("</PlannedIsDone>");
			// Premed follows the same 1 or 0 rule as PlannedIsDone.
			strbuild.Append("<Premed>").Append(patient.Premed ? 1 : 0).Append("</Premed>");
			strbuild.Append("<Ward>").Append(SerializeStringEscapes.EscapeForXml(patient.Ward)).Append("</Ward>");
			strbuild.Append("<PreferConfirmMethod>").Append(patient.PreferConfirmMethod.ToOrdinalFromEnum()).Append("</PreferConfirmMethod>");
			strbuild.Append("<PreferContactMethod>").Append(patient.PreferContactMethod.ToOrdinalFromEnum()).Append("</PreferContactMethod>");
			strbuild.Append("<PreferRecallMethod>").Append(patient.PreferRecallMethod.ToOrdinalFromEnum()).Append("</PreferRecallMethod>");
			// TimeSpan uses its default ToString form, which TimeSpan.TryParse in Deserialize
			// reads back.
			strbuild.Append("<SchedBeforeTime>").Append(patient.SchedBeforeTime.ToString()).Append("</SchedBeforeTime>");
			// A value of one hour thirty minutes is written as "01:30:00".
			strbuild.Append("<SchedAfterTime>").Append(patient.SchedAfterTime.ToString()).Append("</SchedAfterTime>");
			// SchedDayOfWeek is a byte, so the text is a whole number from 0 to 255, and
			// Deserialize reads it with Convert.ToByte.
			strbuild.Append("<SchedDayOfWeek>").Append(patient.SchedDayOfWeek).Append("</SchedDayOfWeek>");
			strbuild.Append("<Language>").Append(SerializeStringEscapes.EscapeForXml(patient.Language)).Append("</Language>");
			// AdmitDate uses the same eight-digit, date-only form as Birthdate.
			strbuild.Append("<AdmitDate>").Append(patient.AdmitDate.ToString("yyyyMMdd")).Append("</AdmitDate>");
			strbuild.Append("<Title>").Append(SerializeStringEscapes.EscapeForXml(patient.Title)).Append("</Title>");
			strbuild.Append("<PayPlanDue>").Append(patient.PayPlanDue.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</PayPlanDue>");
			strbuild.Append("<SiteNum>").Append(patient.SiteNum).Append("</SiteNum>");
			// DateTStamp is also written as a date only, so a stamp taken at 14:05 comes back from
			// Deserialize at midnight of the same day.
			strbuild.Append("<DateTStamp>").Append(patient.DateTStamp.ToString("yyyyMMdd")).Append("</DateTStamp>");
			strbuild.Append("<ResponsParty>").Append(patient.ResponsParty).Append("</ResponsParty>");
			// CanadianEligibilityCode is a byte and AskToArriveEarly an int. Both are written raw.
			strbuild.Append("<CanadianEligibilityCode>").Append(patient.CanadianEligibilityCode).Append("</CanadianEligibilityCode>");
			strbuild.Append("<AskToArriveEarly>").Append(patient.AskToArriveEarly).Append("</AskToArriveEarly>");
			strbuild.Append("<PreferContactConfidential>").Append(patient.PreferContactConfidential.ToOrdinalFromEnum()).Append("</PreferContactConfidential>");
			strbuild.Append("<SuperFamily>").Append(patient.SuperFamily).Append("</SuperFamily>");
			// TxtMsgOk goes out as an ordinal and is read back as a YN value.
			strbuild.Append("<TxtMsgOk>").Append(patient.TxtMsgOk.ToOrdinalFromEnum()).Append("</TxtMsgOk>");
			strbuild.Append("<SmokingSnoMed>").Append(SerializeStringEscapes.EscapeForXml(patient.SmokingSnoMed)).Append("</SmokingSnoMed>");
			strbuild.Append("<Country>").Append(SerializeStringEscapes.EscapeForXml(patient.Country)).Append("</Country>");
			// DateTimeDeceased uses the date-only format too, so only its year, month and day come
			// back through Deserialize.
			strbuild.Append("<DateTimeDeceased>").Append(patient.DateTimeDeceased.ToString("yyyyMMdd")).Append("</DateTimeDeceased>");
			strbuild.Append("<BillingCycleDay>").Append(patient.BillingCycleDay).Append("</BillingCycleDay>");
			strbuild.Append("<SecUserNumEntry>").Append(patient.SecUserNumEntry).Append("</SecUserNumEntry>");
			strbuild.Append("<SecDateEntry>").Append(patient.SecDateEntry.ToString("yyyyMMdd")).Append("</SecDateEntry>");
			// HasSuperBilling is the third boolean written as 1 or 0.
			strbuild.Append("<HasSuperBilling>").Append(patient.HasSuperBilling ? 1 : 0).Append("</HasSuperBilling>");
			strbuild.Append("<PatNumCloneFrom>").Append(patient.PatNumCloneFrom).Append("</PatNumCloneFrom>");
			strbuild.Append("<DiscountPlanNum>").Append(patient.DiscountPlanNum).Append("</DiscountPlanNum>");
			// After this closing tag, the read loop in Deserialize reaches the end of input and
			// stops.
			strbuild.Append("</Patient>");
			return strbuild.ToString();
		}

		///<summary>Assumes that the xml provided uses the Patient root node.</summary>
		public static WeldaNex.Patient Deserialize(string xml){
			// The patient is created before the xml is read, so any field whose element is missing
			// keeps the value a new Patient starts with.
			WeldaNex.Patient patient=new WeldaNex.Patient();
			// Reads the string as one Patient element whose children may come in any order.
			// Unknown element names fall through the switch and are ignored, and fields absent
			// from the xml keep the values a new Patient starts with.
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// Skips any declaration or whitespace before the root so the empty-element check
				// below looks at the root itself.
				reader.MoveToContent();//Moves to the root node
				// A self-closing root, as written by Serialize for a null patient, means no
				// patient, so null is returned instead of an empty object.
				if(reader.IsEmptyElement) {
					// Any self-closing root gives null, not only the nil marker, so "<Patient/>"
					// also yields null.
					return null;//This patient is null, nothing left to do.
				}
				// Walks every node under the root. Only start elements are acted on; text, end
				// tags and whitespace are passed over by the loop.
				while(reader.Read()) {
					// The loop is flat, so an element nested inside an unknown element is still
					// matched by its own name if that name appears in the switch.
					if(reader.IsStartElement()) {
						// The name is captured before the next Read, because once the reader is on
						// the text node its Name no longer holds the element name. Name includes
						// any prefix, so a prefixed element such as x:PatNum matches no case.
						string elementName=reader.Name;
						// Advance from the start tag onto its text so the case below reads the
						// element's value. An element written with no text, such as an empty
						// string field, is never shown in this output because the serializer
						// always writes an open and a close tag.
						reader.Read();
						// The match is case-sensitive and exact, so "patnum" or "PATNUM" falls
						// through and is ignored.
						switch(elementName) {
							case "PatNum":
								// Convert.ToInt64 throws on empty or non-numeric text. The
								// exception is not caught in this method, so it reaches the
								// caller, and the using block still disposes the reader.
								patient.PatNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "LName":
								// ReplaceEscapes is applied after XmlReader has already decoded
								// the text, undoing what EscapeForXml did in Serialize.
								patient.LName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "FName":
								patient.FName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "MiddleI":
								patient.MiddleI=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "Preferred":
								patient.Preferred=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "PatStatus":
								// Enums travel as their ordinal number, so the ordinal must match
								// a value the receiving side also knows.
								patient.PatStatus=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.PatientStatus>();
								break;
							case "Gender":
								// Gender uses the same ordinal rule as PatStatus.
								patient.Gender=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.PatientGender>();
								break;
							case "Position":
								patient.Position=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.PatientPosition>();
								break;
							case "Birthdate":
								// Dates must be exactly eight digits in year, month, day order,
								// matching what Serialize writes, or ParseExact throws. For
								// example "20240315" gives the fifteenth of March with a zero time
								// part.
								patient.Birthdate=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMdd",null);
								break;
							case "SSN":
								patient.SSN=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "Address":
								patient.Address=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "Address2":
								patient.Address2=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "City":
								patient.City=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "State":
								patient.State=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "Zip":
								patient.Zip=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "HmPhone":
								patient.HmPhone=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "WkPhone":
								patient.WkPhone=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "WirelessPhone":
								patient.WirelessPhone=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "Guarantor":
								// Guarantor follows the same Convert.ToInt64 rule as PatNum.
								patient.Guarantor=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "CreditType":
								patient.CreditType=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "Email":
								patient.Email=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "Salutation":
								patient.Salutation=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "EstBalance":
								// The en-US provider pairs with Serialize, so "1234.5" reads as
								// 1234.5 even on a machine whose culture uses a comma as the
								// decimal mark.
								patient.EstBalance=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								break;
							case "PriProv":
								patient.PriProv=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "SecProv":
								patient.SecProv=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "FeeSched":
								patient.FeeSched=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "BillingType":
								patient.BillingType=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "ImageFolder":
								patient.ImageFolder=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "AddrNote":
								patient.AddrNote=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "FamFinUrgNote":
								patient.FamFinUrgNote=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "MedUrgNote":
								patient.MedUrgNote=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "ApptModNote":
								patient.ApptModNote=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "StudentStatus":
								patient.StudentStatus=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "SchoolName":
								patient.SchoolName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "ChartNumber":
								patient.ChartNumber=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "MedicaidID":
								patient.MedicaidID=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "Bal_0_30":
								// The aging balances and InsEst and BalTotal below parse with the
								// same en-US provider as EstBalance.
								patient.Bal_0_30=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								break;
							case "Bal_31_60":
								patient.Bal_31_60=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								break;
							case "Bal_61_90":
								patient.Bal_61_90=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								break;
							case "BalOver90":
								patient.BalOver90=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								break;
							case "InsEst":
								patient.InsEst=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								break;
							case "BalTotal":
								patient.BalTotal=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								break;
							case "EmployerNum":
								patient.EmployerNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "EmploymentNote":
								patient.EmploymentNote=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "County":
								patient.County=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "GradeLevel":
								// GradeLevel and Urgency map ordinals back to PatientGrade and
								// TreatmentUrgency.
								patient.GradeLevel=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.PatientGrade>();
								break;
							case "Urgency":
								patient.Urgency=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.TreatmentUrgency>();
								break;
							case "DateFirstVisit":
								// "00010101", the form Serialize gives DateTime.MinValue, parses
								// back to MinValue.
								patient.DateFirstVisit=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMdd",null);
								break;
							case "ClinicNum":
								patient.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "HasIns":
								// HasIns is text, so it goes through ReplaceEscapes rather than
								// the 1 or 0 test used for booleans.
								patient.HasIns=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "TrophyFolder":
								patient.TrophyFolder=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "PlannedIsDone":
								// Any text other than "0" reads as true, so "1" and any other
								// value both give true. Serialize writes only 1 or 0 for booleans.
								patient.PlannedIsDone=reader.ReadContentAsString()!="0";
								break;
							case "Premed":
								// Premed uses the same rule: only the exact text "0" gives false.
								patient.Premed=reader.ReadContentAsString()!="0";
								break;
							case "Ward":
								patient.Ward=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "PreferConfirmMethod":
								patient.PreferConfirmMethod=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.ContactMethod>();
								break;
							case "PreferContactMethod":
								patient.PreferContactMethod=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.ContactMethod>();
								break;
							case "PreferRecallMethod":
								patient.PreferRecallMethod=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.ContactMethod>();
								break;
							case "SchedBeforeTime":
								// TryParse is used and its result is not checked, so text it
								// cannot read leaves the TimeSpan at zero instead of throwing.
								TimeSpan schedBeforeTime;
								TimeSpan.TryParse(reader.ReadContentAsString(),out schedBeforeTime);
								patient.SchedBeforeTime=schedBeforeTime;
								break;
							case "SchedAfterTime":
								TimeSpan schedAfterTime;
								// SchedAfterTime follows the same unchecked TryParse rule, so
								// "01:30:00" gives one hour thirty minutes and unreadable text
								// gives zero.
								TimeSpan.TryParse(reader.ReadContentAsString(),out schedAfterTime);
								patient.SchedAfterTime=schedAfterTime;
								break;
							case "SchedDayOfWeek":
								// Convert.ToByte throws for values outside 0 to 255. For example
								// "256" raises an overflow exception that ends the whole call.
								patient.SchedDayOfWeek=Convert.ToByte(reader.ReadContentAsString());
								break;
							case "Language":
								patient.Language=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "AdmitDate":
								// AdmitDate must be the eight-digit form, like Birthdate.
								patient.AdmitDate=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMdd",null);
								break;
							case "Title":
								patient.Title=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "PayPlanDue":
								patient.PayPlanDue=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								break;
							case "SiteNum":
								patient.SiteNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "DateTStamp":
								patient.DateTStamp=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMdd",null);
								break;
							case "ResponsParty":
								patient.ResponsParty=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "CanadianEligibilityCode":
								// CanadianEligibilityCode has the same 0 to 255 range as
								// SchedDayOfWeek.
								patient.CanadianEligibilityCode=Convert.ToByte(reader.ReadContentAsString());
								break;
							case "AskToArriveEarly":
								// AskToArriveEarly is a plain int, not an enum ordinal.
								patient.AskToArriveEarly=Convert.ToInt32(reader.ReadContentAsString());
								break;
							case "PreferContactConfidential":
								// PreferContactConfidential shares the ContactMethod enum with the
								// three preference fields above it.
								patient.PreferContactConfidential=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.ContactMethod>();
								break;
							case "SuperFamily":
								patient.SuperFamily=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "TxtMsgOk":
								// TxtMsgOk maps an ordinal back to a YN value.
								patient.TxtMsgOk=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.YN>();
								break;
							case "SmokingSnoMed":
								patient.SmokingSnoMed=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "Country":
								patient.Country=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "DateTimeDeceased":
								// Only a date is read here, so the time part is zero.
								patient.DateTimeDeceased=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMdd",null);
								break;
							case "BillingCycleDay":
								patient.BillingCycleDay=Convert.ToInt32(reader.ReadContentAsString());
								break;
							case "SecUserNumEntry":
								patient.SecUserNumEntry=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "SecDateEntry":
								patient.SecDateEntry=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMdd",null);
								break;
							case "HasSuperBilling":
								// HasSuperBilling uses the same "not 0" rule as the other
								// booleans.
								patient.HasSuperBilling=reader.ReadContentAsString()!="0";
								break;
							case "PatNumCloneFrom":
								patient.PatNumCloneFrom=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "DiscountPlanNum":
								// DiscountPlanNum is the last field handled. Any element after it
								// in the xml that is not listed is skipped.
								patient.DiscountPlanNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
						}
					}
				}
			}
			// Returns the patient with every field that was found in the xml filled in.
			return patient;
		}

		/// <summary>
		/// Builds one Patient per row, reading columns by name. Every named column must exist in
		/// the table, or each row throws and is skipped. The returned list can be shorter than the
		/// table and is empty for an empty table.
		/// </summary>
		public static List<WeldaNex.Patient> FromDataTable(System.Data.DataTable dataTable) {
			// The list starts empty, so an empty table returns an empty list, not null.
			List<WeldaNex.Patient> listPatients=new List<WeldaNex.Patient>();
			// Rows are read by index in table order, so the list keeps the row order of the table,
			// minus any rows that were skipped.
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// Any failure in a row, such as a missing column, a DBNull in a numeric column or
				// unparsable text, drops that whole row and moves on to the next one. No error is
				// reported to the caller.
				try {
					// Each row gets a new Patient, which is added only after every field has been
					// read. A row that throws partway through never reaches the list.
					WeldaNex.Patient patient=new WeldaNex.Patient();
					// Convert.ToInt64 accepts either a boxed number or numeric text, so both typed
					// query results and the string columns made by ListToTable work. A DBNull cell
					// throws and drops the row.
					patient.PatNum=Convert.ToInt64(dataTable.Rows[i]["PatNum"]);
					// Convert.ToString turns a DBNull cell into an empty string, so a null text
					// column gives "" rather than null.
					patient.LName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["LName"]));
					patient.FName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["FName"]));
					patient.MiddleI=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MiddleI"]));
					patient.Preferred=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Preferred"]));
					patient.PatStatus=Convert.ToInt32(dataTable.Rows[i]["PatStatus"]).ToEnumFromOrdinal<WeldaNex.PatientStatus>();
					patient.Gender=Convert.ToInt32(dataTable.Rows[i]["Gender"]).ToEnumFromOrdinal<WeldaNex.PatientGender>();
					patient.Position=Convert.ToInt32(dataTable.Rows[i]["Position"]).ToEnumFromOrdinal<WeldaNex.PatientPosition>();
					// Dates in the table are text and are turned into DateTime by SIn.DateT.
					patient.Birthdate=SIn.DateT(Convert.ToString(dataTable.Rows[i]["Birthdate"]));
					patient.SSN=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["SSN"]));
					patient.Address=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Address"]));
					patient.Address2=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Address2"]));
					patient.City=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["City"]));
					patient.State=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["State"]));
					patient.Zip=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Zip"]));
					patient.HmPhone=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["HmPhone"]));
					patient.WkPhone=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["WkPhone"]));
					patient.WirelessPhone=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["WirelessPhone"]));
					patient.Guarantor=Convert.ToInt64(dataTable.Rows[i]["Guarantor"]);
					patient.CreditType=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CreditType"]));
					patient.Email=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Email"]));
					patient.Salutation=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Salutation"]));
					patient.EstBalance=Convert.ToDouble(dataTable.Rows[i]["EstBalance"]);
					patient.PriProv=Convert.ToInt64(dataTable.Rows[i]["PriProv"]);
					patient.SecProv=Convert.ToInt64(dataTable.Rows[i]["SecProv"]);
					patient.FeeSched=Convert.ToInt64(dataTable.Rows[i]["FeeSched"]);
					patient.BillingType=Convert.ToInt64(dataTable.Rows[i]["BillingType"]);
					patient.ImageFolder=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ImageFolder"]));
					patient.AddrNote=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["AddrNote"]));
					patient.FamFinUrgNote=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["FamFinUrgNote"]));
					patient.MedUrgNote=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MedUrgNote"]));
					patient.ApptModNote=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ApptModNote"]));
					patient.StudentStatus=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["StudentStatus"]));
					patient.SchoolName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["SchoolName"]));
					patient.ChartNumber=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ChartNumber"]));
					patient.MedicaidID=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MedicaidID"]));
					patient.Bal_0_30=Convert.ToDouble(dataTable.Rows[i]["Bal_0_30"]);
					patient.Bal_31_60=Convert.ToDouble(dataTable.Rows[i]["Bal_31_60"]);
					patient.Bal_61_90=Convert.ToDouble(dataTable.Rows[i]["Bal_61_90"]);
					patient.BalOver90=Convert.ToDouble(dataTable.Rows[i]["BalOver90"]);
					patient.InsEst=Convert.ToDouble(dataTable.Rows[i]["InsEst"]);
					patient.BalTotal=Convert.ToDouble(dataTable.Rows[i]["BalTotal"]);
					patient.EmployerNum=Convert.ToInt64(dataTable.Rows[i]["EmployerNum"]);
					patient.EmploymentNote=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EmploymentNote"]));
					patient.County=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["County"]));
					patient.GradeLevel=Convert.ToInt32(dataTable.Rows[i]["GradeLevel"]).ToEnumFromOrdinal<WeldaNex.PatientGrade>();
					patient.Urgency=Convert.ToInt32(dataTable.Rows[i]["Urgency"]).ToEnumFromOrdinal<WeldaNex.TreatmentUrgency>();
					// Each date column is read through SIn.DateT, not the fixed yyyyMMdd form that
					// Deserialize uses.
					patient.DateFirstVisit=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateFirstVisit"]));
					patient.ClinicNum=Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
					patient.HasIns=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["HasIns"]));
					patient.TrophyFolder=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["TrophyFolder"]));
					// Booleans are stored as small integers, so zero gives false and any other
					// number gives true.
					patient.PlannedIsDone=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["PlannedIsDone"]));
					// Convert.ToInt16 accepts "1" or "0" but throws on text such as "True", which
					// drops the row.
					patient.Premed=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["Premed"]));
					patient.Ward=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Ward"]));
					patient.PreferConfirmMethod=Convert.ToInt32(dataTable.Rows[i]["PreferConfirmMethod"]).ToEnumFromOrdinal<WeldaNex.ContactMethod>();
					patient.PreferContactMethod=Convert.ToInt32(dataTable.Rows[i]["PreferContactMethod"]).ToEnumFromOrdinal<WeldaNex.ContactMethod>();
					patient.PreferRecallMethod=Convert.ToInt32(dataTable.Rows[i]["PreferRecallMethod"]).ToEnumFromOrdinal<WeldaNex.ContactMethod>();
					// Unlike Deserialize, TimeSpan.Parse here throws on bad text, which causes the
					// whole row to be skipped.
					patient.SchedBeforeTime=TimeSpan.Parse(Convert.ToString(dataTable.Rows[i]["SchedBeforeTime"]));
					// SchedAfterTime uses the same throwing Parse as SchedBeforeTime.
					patient.SchedAfterTime=TimeSpan.Parse(Convert.ToString(dataTable.Rows[i]["SchedAfterTime"]));
					// A value outside 0 to 255 throws here and drops the row.
					patient.SchedDayOfWeek=Convert.ToByte(dataTable.Rows[i]["SchedDayOfWeek"]);
					patient.Language=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Language"]));
					patient.AdmitDate=SIn.DateT(Convert.ToString(dataTable.Rows[i]["AdmitDate"]));
					patient.Title=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Title"]));
					patient.PayPlanDue=Convert.ToDouble(dataTable.Rows[i]["PayPlanDue"]);
					patient.SiteNum=Convert.ToInt64(dataTable.Rows[i]["SiteNum"]);
					patient.DateTStamp=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTStamp"]));
					patient.ResponsParty=Convert.ToInt64(dataTable.Rows[i]["ResponsParty"]);
					// CanadianEligibilityCode is a byte with the same range rule as
					// SchedDayOfWeek.
					patient.CanadianEligibilityCode=Convert.ToByte(dataTable.Rows[i]["CanadianEligibilityCode"]);
					patient.AskToArriveEarly=Convert.ToInt32(dataTable.Rows[i]["AskToArriveEarly"]);
					patient.PreferContactConfidential=Convert.ToInt32(dataTable.Rows[i]["PreferContactConfidential"]).ToEnumFromOrdinal<WeldaNex.ContactMethod>();
					patient.SuperFamily=Convert.ToInt64(dataTable.Rows[i]["SuperFamily"]);
					// TxtMsgOk maps an ordinal back to YN, as in Deserialize.
					patient.TxtMsgOk=Convert.ToInt32(dataTable.Rows[i]["TxtMsgOk"]).ToEnumFromOrdinal<WeldaNex.YN>();
					patient.SmokingSnoMed=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["SmokingSnoMed"]));
					patient.Country=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Country"]));
					patient.DateTimeDeceased=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeDeceased"]));
					patient.BillingCycleDay=Convert.ToInt32(dataTable.Rows[i]["BillingCycleDay"]);
					patient.SecUserNumEntry=Convert.ToInt64(dataTable.Rows[i]["SecUserNumEntry"]);
					patient.SecDateEntry=SIn.DateT(Convert.ToString(dataTable.Rows[i]["SecDateEntry"]));
					patient.HasSuperBilling=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["HasSuperBilling"]));
					patient.PatNumCloneFrom=Convert.ToInt64(dataTable.Rows[i]["PatNumCloneFrom"]);
					patient.DiscountPlanNum=Convert.ToInt64(dataTable.Rows[i]["DiscountPlanNum"]);
					// This is reached only when every column above converted without error.
					listPatients.Add(patient);
				}
				catch { }//from FromDataTable. 
			}
			// Rows skipped by the catch leave no trace, so callers that need every row must
			// compare the list count with the row count.
			return listPatients;
		}

		/// <summary>
		/// Builds a table with one column per Patient field, all added without a type, so every
		/// cell is stored as a string. The column names match the ones FromDataTable reads, so a
		/// table from here can be read back.
		/// </summary>
		public static DataTable ListToTable(List<WeldaNex.Patient> listPatients,string tableName="") {
			// A null or empty name falls back to "Patient".
			if(String.IsNullOrEmpty(tableName)) {
				// The fallback name matches the class name, so tables made without a name are all
				// called Patient.
				tableName="Patient";
			}
			// Columns added with only a name get the string type, so every cell holds text and
			// FromDataTable has to parse each value back.
			DataTable table=new DataTable(tableName);
			// Each column name here must match the name FromDataTable reads, or every row read
			// back from this table throws and is skipped.
			table.Columns.Add("PatNum");
			table.Columns.Add("LName");
			table.Columns.Add("FName");
			table.Columns.Add("MiddleI");
			table.Columns.Add("Preferred");
			table.Columns.Add("PatStatus");
			table.Columns.Add("Gender");
			table.Columns.Add("Position");
			// Date columns hold the text SOut.DateT produces, which FromDataTable hands to
			// SIn.DateT.
			table.Columns.Add("Birthdate");
			table.Columns.Add("SSN");
			table.Columns.Add("Address");
			table.Columns.Add("Address2");
			table.Columns.Add("City");
			table.Columns.Add("State");
			table.Columns.Add("Zip");
			table.Columns.Add("HmPhone");
			table.Columns.Add("WkPhone");
			table.Columns.Add("WirelessPhone");
			table.Columns.Add("Guarantor");
			table.Columns.Add("CreditType");
			table.Columns.Add("Email");
			table.Columns.Add("Salutation");
			table.Columns.Add("EstBalance");
			table.Columns.Add("PriProv");
			table.Columns.Add("SecProv");
			table.Columns.Add("FeeSched");
			table.Columns.Add("BillingType");
			table.Columns.Add("ImageFolder");
			table.Columns.Add("AddrNote");
			table.Columns.Add("FamFinUrgNote");
			table.Columns.Add("MedUrgNote");
			table.Columns.Add("ApptModNote");
			table.Columns.Add("StudentStatus");
			table.Columns.Add("SchoolName");
			table.Columns.Add("ChartNumber");
			table.Columns.Add("MedicaidID");
			table.Columns.Add("Bal_0_30");
			table.Columns.Add("Bal_31_60");
			table.Columns.Add("Bal_61_90");
			table.Columns.Add("BalOver90");
			table.Columns.Add("InsEst");
			table.Columns.Add("BalTotal");
			table.Columns.Add("EmployerNum");
			table.Columns.Add("EmploymentNote");
			table.Columns.Add("County");
			table.Columns.Add("GradeLevel");
			table.Columns.Add("Urgency");
			table.Columns.Add("DateFirstVisit");
			table.Columns.Add("ClinicNum");
			table.Columns.Add("HasIns");
			table.Columns.Add("TrophyFolder");
			// The boolean columns hold SOut.Bool output, and FromDataTable reads them back through
			// Convert.ToInt16.
			table.Columns.Add("PlannedIsDone");
			table.Columns.Add("Premed");
			table.Columns.Add("Ward");
			table.Columns.Add("PreferConfirmMethod");
			table.Columns.Add("PreferContactMethod");
			table.Columns.Add("PreferRecallMethod");
			// The time columns hold SOut.Time output, which FromDataTable reads with
			// TimeSpan.Parse.
			table.Columns.Add("SchedBeforeTime");
			table.Columns.Add("SchedAfterTime");
			table.Columns.Add("SchedDayOfWeek");
			table.Columns.Add("Language");
			table.Columns.Add("AdmitDate");
			table.Columns.Add("Title");
			table.Columns.Add("PayPlanDue");
			table.Columns.Add("SiteNum");
			table.Columns.Add("DateTStamp");
			table.Columns.Add("ResponsParty");
			table.Columns.Add("CanadianEligibilityCode");
			table.Columns.Add("AskToArriveEarly");
			table.Columns.Add("PreferContactConfidential");
			table.Columns.Add("SuperFamily");
			table.Columns.Add("TxtMsgOk");
			table.Columns.Add("SmokingSnoMed");
			table.Columns.Add("Country");
			table.Columns.Add("DateTimeDeceased");
			table.Columns.Add("BillingCycleDay");
			table.Columns.Add("SecUserNumEntry");
			table.Columns.Add("SecDateEntry");
			table.Columns.Add("HasSuperBilling");
			table.Columns.Add("PatNumCloneFrom");
			// DiscountPlanNum is the last column, so the last argument of each Rows.Add below must
			// be DiscountPlanNum.
			table.Columns.Add("DiscountPlanNum");
			// The values are passed in the same order as the columns were added above. Adding,
			// removing or moving a column means changing this list in the same place, or values
			// land in the wrong columns.
			foreach (WeldaNex.Patient patient in listPatients) {
				// String fields go in as they are, while numbers, enums, dates, times and booleans
				// are turned into text through SOut. Enums are stored by ordinal.
				table.Rows.Add(SOut.Long(patient.PatNum),patient.LName,patient.FName,patient.MiddleI,patient.Preferred,SOut.Int(patient.PatStatus.ToOrdinalFromEnum()),SOut.Int(patient.Gender.ToOrdinalFromEnum()),SOut.Int(patient.Position.ToOrdinalFromEnum()),SOut.DateT(patient.Birthdate,false),patient.SSN,patient.Address,patient.Address2,patient.City,patient.State,patient.Zip,patient.HmPhone,patient.WkPhone,patient.WirelessPhone,SOut.Long(patient.Guarantor),patient.CreditType,patient.Email,patient.Salutation,SOut.Double(patient.EstBalance,true),SOut.Long(patient.PriProv),SOut.Long(patient.SecProv),SOut.Long(patient.FeeSched),SOut.Long(patient.BillingType),patient.ImageFolder,patient.AddrNote,patient.FamFinUrgNote,patient.MedUrgNote,patient.ApptModNote,patient.StudentStatus,patient.SchoolName,patient.ChartNumber,patient.MedicaidID,SOut.Double(patient.Bal_0_30,true),SOut.Double(patient.Bal_31_60,true),SOut.Double(patient.Bal_61_90,true),SOut.Double(patient.BalOver90,true),SOut.Double(patient.InsEst,true),SOut.Double(patient.BalTotal,true),SOut.Long(patient.EmployerNum),patient.EmploymentNote,patient.County,SOut.Int(patient.GradeLevel.ToOrdinalFromEnum()),SOut.Int(patient.Urgency.ToOrdinalFromEnum()),SOut.DateT(patient.DateFirstVisit,false),SOut.Long(patient.ClinicNum),patient.HasIns,patient.TrophyFolder,SOut.Bool(patient.PlannedIsDone),SOut.Bool(patient.Premed),patient.Ward,SOut.Int(patient.PreferConfirmMethod.ToOrdinalFromEnum()),SOut.Int(patient.PreferContactMethod.ToOrdinalFromEnum()),SOut.Int(patient.PreferRecallMethod.ToOrdinalFromEnum()),SOut.Time(patient.SchedBeforeTime),SOut.Time(patient.SchedAfterTime),SOut.Byte(patient.SchedDayOfWeek),patient.Language,SOut.DateT(patient.AdmitDate,false),patient.Title,SOut.Double(patient.PayPlanDue,true),SOut.Long(patient.SiteNum),SOut.DateT(patient.DateTStamp,false),SOut.Long(patient.ResponsParty),SOut.Byte(patient.CanadianEligibilityCode),SOut.Int(patient.AskToArriveEarly),SOut.Int(patient.PreferContactConfidential.ToOrdinalFromEnum()),SOut.Long(patient.SuperFamily),SOut.Int(patient.TxtMsgOk.ToOrdinalFromEnum()),patient.SmokingSnoMed,patient.Country,SOut.DateT(patient.DateTimeDeceased,false),SOut.Int(patient.BillingCycleDay),SOut.Long(patient.SecUserNumEntry),SOut.DateT(patient.SecDateEntry,false),SOut.Bool(patient.HasSuperBilling),SOut.Long(patient.PatNumCloneFrom),SOut.Long(patient.DiscountPlanNum));
			}
			// An empty list gives a table that has all its columns and no rows.
			return table;
		}

	}
}
