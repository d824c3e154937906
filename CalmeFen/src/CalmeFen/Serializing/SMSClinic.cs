/*
 * Converts SMSClinic records to and from two forms: a flat XML string and a DataTable. Serialize
 * writes one element per field and Deserialize reads them back by element name, so the two switch
 * on the same names. Float fields are written and parsed with en-us number formatting, so the XML
 * text does not depend on the machine's culture. A null clinic is written as an empty root
 * element, and Deserialize turns that back into null. FromDataTable and ListToTable use the same
 * column names, skipping rows that fail to convert.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using CalmeFen.TableTypes;
using DataConnectionBase;
using Newtonsoft.Json;
using CodeBase;
using Newtonsoft.Json.Linq;
using System.Data;
using System.Globalization;

namespace CalmeFen.Serializing {
	public class SMSClinic {

		public SMSClinic() { }

		///<summary>Serializes the given SMSClinic into an XML string.</summary>
		public static string Serialize(CalmeFen.TableTypes.SMSClinic smsclinic) {
			StringBuilder strbuild=new StringBuilder();
			// A null clinic becomes a self-closing root element, which Deserialize maps back to
			// null.
			if(smsclinic==null) {
				strbuild.Append("<SMSClinic />");
				return strbuild.ToString();
			}
			strbuild.Append("<SMSClinic>");
			strbuild.Append("<SMSClinicNum>").Append(smsclinic.SMSClinicNum).Append("</SMSClinicNum>");
			strbuild.Append("<RegistrationKeyNum>").Append(smsclinic.RegistrationKeyNum).Append("</RegistrationKeyNum>");
			strbuild.Append("<ClinicNum>").Append(smsclinic.ClinicNum).Append("</ClinicNum>");
			// en-us formatting always uses '.' as the decimal mark, so a limit of 2.5 is written
			// "2.5" even where the current culture would give "2,5". Deserialize parses with the
			// same culture, so the value round-trips.
			strbuild.Append("<SmsMonthlyLimit>").Append(smsclinic.SmsMonthlyLimit.ToString(CultureInfo.GetCultureInfo("en-us").NumberFormat)).Append("</SmsMonthlyLimit>");
			// The two text fields, CountryCode and ReasonInactive, are escaped; the numeric and
			// "O" date fields contain no markup characters.
			strbuild.Append("<CountryCode>").Append(SerializeStringEscapes.EscapeForXml(smsclinic.CountryCode)).Append("</CountryCode>");
			// The "O" round-trip format is parsed back with ParseExact and the same pattern.
			strbuild.Append("<DateTimeInitial>").Append(smsclinic.DateTimeInitial.ToString("O")).Append("</DateTimeInitial>");
			strbuild.Append("<DateTimeInactive>").Append(smsclinic.DateTimeInactive.ToString("O")).Append("</DateTimeInactive>");
			strbuild.Append("<ReasonInactive>").Append(SerializeStringEscapes.EscapeForXml(smsclinic.ReasonInactive)).Append("</ReasonInactive>");
			strbuild.Append("<MaxActiveVLNs>").Append(smsclinic.MaxActiveVLNs).Append("</MaxActiveVLNs>");
			strbuild.Append("<SmsMonthlyUsage>").Append(smsclinic.SmsMonthlyUsage.ToString(CultureInfo.GetCultureInfo("en-us").NumberFormat)).Append("</SmsMonthlyUsage>");
			strbuild.Append("<DateTimeUsageUpdated>").Append(smsclinic.DateTimeUsageUpdated.ToString("O")).Append("</DateTimeUsageUpdated>");
			strbuild.Append("</SMSClinic>");
			return strbuild.ToString();
		}

		///<summary>Deserializes the XML String that represents an SMSClinic object.</summary>
		public static CalmeFen.TableTypes.SMSClinic Deserialize(string xml) {
			CalmeFen.TableTypes.SMSClinic smsclinic=new CalmeFen.TableTypes.SMSClinic();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))){
				reader.MoveToContent();
				// The root is empty only for a null clinic, so null is returned instead of a
				// default object.
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					// Only start tags start a field read; end tags and text nodes are passed over.
					if(!reader.IsStartElement()) {
						continue;
					}
					string elementName=reader.Name;
					// Steps from the start tag onto its text content before it is read as a
					// string.
					reader.Read();
					// Unrecognised elements are ignored, and a missing element leaves that field
					// at its default value. A conversion error here is not caught and propagates
					// to the caller.
					switch(elementName) {
						case "SMSClinicNum":
							smsclinic.SMSClinicNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "RegistrationKeyNum":
							smsclinic.RegistrationKeyNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "ClinicNum":
							smsclinic.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "SmsMonthlyLimit":
							// Parses with the same en-us number format used by Serialize.
							smsclinic.SmsMonthlyLimit=Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-us").NumberFormat);
							break;
						case "CountryCode":
							smsclinic.CountryCode=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "DateTimeInitial":
							smsclinic.DateTimeInitial=DateTime.ParseExact(reader.ReadContentAsString(),"O",null);
							break;
						case "DateTimeInactive":
							smsclinic.DateTimeInactive=DateTime.ParseExact(reader.ReadContentAsString(),"O",null);
							break;
						case "ReasonInactive":
							smsclinic.ReasonInactive=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "MaxActiveVLNs":
							// Convert.ToInt32 throws OverflowException for text outside the int
							// range.
							smsclinic.MaxActiveVLNs=Convert.ToInt32(reader.ReadContentAsString());
							break;
						case "SmsMonthlyUsage":
							smsclinic.SmsMonthlyUsage=Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-us").NumberFormat);
							break;
						case "DateTimeUsageUpdated":
							smsclinic.DateTimeUsageUpdated=DateTime.ParseExact(reader.ReadContentAsString(),"O",null);
							break;
					}
				}
			}
			return smsclinic;
		}
		
		public static List<CalmeFen.TableTypes.SMSClinic> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.SMSClinic> listSMSClinics=new List<CalmeFen.TableTypes.SMSClinic>() {  };
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// Each row converts inside its own try, so one bad cell, such as a DBNull that
				// Convert.ToInt64 cannot cast, drops only that row and the loop goes on.
				try {
					CalmeFen.TableTypes.SMSClinic newSMSClinic=new CalmeFen.TableTypes.SMSClinic();
					newSMSClinic.SMSClinicNum=Convert.ToInt64(dataTable.Rows[i]["SMSClinicNum"]);
					newSMSClinic.RegistrationKeyNum=Convert.ToInt64(dataTable.Rows[i]["RegistrationKeyNum"]);
					newSMSClinic.ClinicNum=Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
					// With no format provider, Convert.ToSingle uses the current culture when the
					// cell holds a string.
					newSMSClinic.SmsMonthlyLimit=Convert.ToSingle(dataTable.Rows[i]["SmsMonthlyLimit"]);
					newSMSClinic.CountryCode=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CountryCode"]));
					newSMSClinic.DateTimeInitial=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeInitial"]));
					newSMSClinic.DateTimeInactive=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeInactive"]));
					newSMSClinic.ReasonInactive=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ReasonInactive"]));
					newSMSClinic.MaxActiveVLNs=Convert.ToInt32(dataTable.Rows[i]["MaxActiveVLNs"]);
					newSMSClinic.SmsMonthlyUsage=Convert.ToSingle(dataTable.Rows[i]["SmsMonthlyUsage"]);
					newSMSClinic.DateTimeUsageUpdated=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeUsageUpdated"]));
					listSMSClinics.Add(newSMSClinic);
				}
				catch {
					//ignore and continue to next record in dataTable
				}
			}
			return listSMSClinics;
		}

		public static System.Data.DataTable ListToTable(List<CalmeFen.TableTypes.SMSClinic> listSMSClinics,string tableName="") {
			// A null or empty table name falls back to "SMSClinic".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SMSClinic";
			}
			System.Data.DataTable dataTable=new System.Data.DataTable(tableName);
			// Untyped columns are string columns, and their order must match the value array built
			// for each row below.
			dataTable.Columns.Add("SMSClinicNum");
			dataTable.Columns.Add("RegistrationKeyNum");
			dataTable.Columns.Add("ClinicNum");
			dataTable.Columns.Add("SmsMonthlyLimit");
			dataTable.Columns.Add("CountryCode");
			dataTable.Columns.Add("DateTimeInitial");
			dataTable.Columns.Add("DateTimeInactive");
			dataTable.Columns.Add("ReasonInactive");
			dataTable.Columns.Add("MaxActiveVLNs");
			dataTable.Columns.Add("SmsMonthlyUsage");
			dataTable.Columns.Add("DateTimeUsageUpdated");
			foreach(CalmeFen.TableTypes.SMSClinic smsclinic in listSMSClinics) {
				// Values are listed in the same order as the columns above; the text fields are
				// stored as they are, without escaping.
				dataTable.Rows.Add(new object[] {
					SOut.Long(smsclinic.SMSClinicNum),
					SOut.Long(smsclinic.RegistrationKeyNum),
					SOut.Long(smsclinic.ClinicNum),
					SOut.Float(smsclinic.SmsMonthlyLimit),
					smsclinic.CountryCode,
					SOut.DateT(smsclinic.DateTimeInitial,false),
					SOut.DateT(smsclinic.DateTimeInactive,false),
					smsclinic.ReasonInactive,
					SOut.Int(smsclinic.MaxActiveVLNs),
					SOut.Float(smsclinic.SmsMonthlyUsage),
					SOut.DateT(smsclinic.DateTimeUsageUpdated,false),
				});
			}
			return dataTable;
		}

	}
}
