/*
 * Converts WeldaNex.LabCase objects to and from a hand-built XML string, and to and from DataTable
 * rows. Serialize writes one element per field, with dates as fourteen digits (yyyyMMddHHmmss) and
 * the fee in en-US number format. Deserialize reads the same element names and formats back, so
 * any change to one side must be made on the other. FromDataTable builds objects from named
 * columns, and ListToTable writes those same column names.
 */
using CodeBase;
using DataConnectionBase;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace CalmeFen.Serializing {
	/// <summary>
	/// Every member is static and no state is kept between calls.
	/// </summary>
	public class LabCase {

		/// <summary>
		/// Elements are written in a fixed order, one per line, with CRLF line breaks and a tab
		/// indent.
		/// </summary>
		public static string Serialize(WeldaNex.LabCase labcase) {
			StringBuilder strBuild=new StringBuilder();
			// A null case becomes a self-closing root element, which Deserialize turns back into
			// null.
			if (labcase==null) {
				strBuild.Append("<LabCase/>");
				return strBuild.ToString();
			}
			strBuild.Append("<LabCase>\r\n");
			strBuild.Append("\t<LabCaseNum>").Append(labcase.LabCaseNum).Append("</LabCaseNum>\r\n");
			strBuild.Append("\t<PatNum>").Append(labcase.PatNum).Append("</PatNum>\r\n");
			strBuild.Append("\t<LaboratoryNum>").Append(labcase.LaboratoryNum).Append("</LaboratoryNum>\r\n");
			strBuild.Append("\t<AptNum>").Append(labcase.AptNum).Append("</AptNum>\r\n");
			strBuild.Append("\t<PlannedAptNum>").Append(labcase.PlannedAptNum).Append("</PlannedAptNum>\r\n");
			// The format gives a fixed-width, year-first, 24-hour timestamp with no separators,
			// and Deserialize parses it with the identical pattern.
			strBuild.Append("\t<DateTimeDue>").Append(labcase.DateTimeDue.ToString("yyyyMMddHHmmss")).Append("</DateTimeDue>\r\n");
			strBuild.Append("\t<DateTimeCreated>").Append(labcase.DateTimeCreated.ToString("yyyyMMddHHmmss")).Append("</DateTimeCreated>\r\n");
			strBuild.Append("\t<DateTimeSent>").Append(labcase.DateTimeSent.ToString("yyyyMMddHHmmss")).Append("</DateTimeSent>\r\n");
			strBuild.Append("\t<DateTimeRecd>").Append(labcase.DateTimeRecd.ToString("yyyyMMddHHmmss")).Append("</DateTimeRecd>\r\n");
			strBuild.Append("\t<DateTimeChecked>").Append(labcase.DateTimeChecked.ToString("yyyyMMddHHmmss")).Append("</DateTimeChecked>\r\n");
			strBuild.Append("\t<ProvNum>").Append(labcase.ProvNum).Append("</ProvNum>\r\n");
			// Instructions is the only free-text field, and the only one passed through
			// EscapeForXml; Deserialize applies ReplaceEscapes to the same element.
			strBuild.Append("\t<Instructions>").Append(SerializeStringEscapes.EscapeForXml(labcase.Instructions)).Append("</Instructions>\r\n");
			strBuild.Append("\t<LabFee>").Append(labcase.LabFee.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</LabFee>\r\n");
			strBuild.Append("\t<DateTStamp>").Append(labcase.DateTStamp.ToString("yyyyMMddHHmmss")).Append("</DateTStamp>\r\n");
			strBuild.Append("</LabCase>");
			return strBuild.ToString();
		}

		///<summary>Read the entire serialized xml text passed and return a single LabCase object.</summary>
		public static WeldaNex.LabCase Deserialize(string xml) {
			// Any field whose element is absent from the XML keeps the value the LabCase
			// constructor gives it.
			WeldaNex.LabCase labcase=new WeldaNex.LabCase();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// This skips any XML declaration or whitespace so the check below looks at the
				// root element.
				reader.MoveToContent();
				// A self-closing <LabCase/> root, as Serialize writes for a null case, yields null.
				if (reader.IsEmptyElement) {//empty tag, no object
					return null;//some tags represent a null object.
				}
				// Every node is visited, and elements are matched by name alone, whatever their
				// depth.
				while(reader.Read()) {
					if(!reader.IsStartElement()) {//if not a start element then it is either an end element or content
						continue;
					}
					#region MOVETOCONTENT
					string nodeName=reader.Name;
					// This steps onto the element's text node so that ReadContentAsString returns
					// its value.
					reader.Read();//Move to the content/text for the current element.
					// Element names not listed here match no case and are ignored.
					switch(nodeName) {
						case "LabCaseNum":
							labcase.LabCaseNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "PatNum":
							labcase.PatNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "LaboratoryNum":
							labcase.LaboratoryNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "AptNum":
							labcase.AptNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "PlannedAptNum":
							labcase.PlannedAptNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "DateTimeDue":
							// If the text does not fit the pattern, ParseExact throws. Nothing
							// here catches it, so the exception reaches the caller.
							labcase.DateTimeDue=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
						case "DateTimeCreated":
							labcase.DateTimeCreated=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
						case "DateTimeSent":
							labcase.DateTimeSent=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
						case "DateTimeRecd":
							labcase.DateTimeRecd=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
						case "DateTimeChecked":
							labcase.DateTimeChecked=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
						case "ProvNum":
							labcase.ProvNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "Instructions":
							labcase.Instructions=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "LabFee":
							labcase.LabFee=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
						case "DateTStamp":
							labcase.DateTStamp=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
					}
					#endregion
				}
			}
			// The object is returned even if only some of its elements were present.
			return labcase;
		}

		/// <summary>
		/// Column names must match those ListToTable creates. The try/catch wraps each row, so a
		/// row with a missing column or an unconvertible value (Convert.ToInt64 on DBNull throws)
		/// is left out. The list can therefore be shorter than Rows.Count.
		/// </summary>
		public static List<WeldaNex.LabCase> FromDataTable(System.Data.DataTable dataTable) {
			List<WeldaNex.LabCase> listLabCases=new List<WeldaNex.LabCase>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					WeldaNex.LabCase labcase=new WeldaNex.LabCase();
					labcase.LabCaseNum=Convert.ToInt64(dataTable.Rows[i]["LabCaseNum"]);
					labcase.PatNum=Convert.ToInt64(dataTable.Rows[i]["PatNum"]);
					labcase.LaboratoryNum=Convert.ToInt64(dataTable.Rows[i]["LaboratoryNum"]);
					labcase.AptNum=Convert.ToInt64(dataTable.Rows[i]["AptNum"]);
					labcase.PlannedAptNum=Convert.ToInt64(dataTable.Rows[i]["PlannedAptNum"]);
					labcase.DateTimeDue=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeDue"]));
					labcase.DateTimeCreated=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeCreated"]));
					labcase.DateTimeSent=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeSent"]));
					labcase.DateTimeRecd=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeRecd"]));
					labcase.DateTimeChecked=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeChecked"]));
					labcase.ProvNum=Convert.ToInt64(dataTable.Rows[i]["ProvNum"]);
					// Here ReplaceEscapes is applied to the column text, while ListToTable stores
					// Instructions as it is.
					labcase.Instructions=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Instructions"]));
					// This conversion uses the current culture, unlike the en-US parsing in
					// Deserialize.
					labcase.LabFee=Convert.ToDouble(dataTable.Rows[i]["LabFee"]);
					labcase.DateTStamp=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTStamp"]));
					listLabCases.Add(labcase);
				}
				catch {
				}
			}
			return listLabCases;
		}

		///<summary>Converts a list of LabCase objects into a datatable.  The tableName parameter will be the name of the resulting table returned from this method.</summary>
		public static DataTable ListToTable(List<WeldaNex.LabCase> listLabCases,string tableName="") {
			// A null or empty name falls back to "LabCase".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="LabCase";
			}
			DataTable dataTable=new DataTable(tableName);
			// Columns added by name alone are string-typed. Their order must match the value array
			// built for each row below.
			dataTable.Columns.Add("LabCaseNum");
			dataTable.Columns.Add("PatNum");
			dataTable.Columns.Add("LaboratoryNum");
			dataTable.Columns.Add("AptNum");
			dataTable.Columns.Add("PlannedAptNum");
			dataTable.Columns.Add("DateTimeDue");
			dataTable.Columns.Add("DateTimeCreated");
			dataTable.Columns.Add("DateTimeSent");
			dataTable.Columns.Add("DateTimeRecd");
			dataTable.Columns.Add("DateTimeChecked");
			dataTable.Columns.Add("ProvNum");
			dataTable.Columns.Add("Instructions");
			dataTable.Columns.Add("LabFee");
			dataTable.Columns.Add("DateTStamp");
			foreach(WeldaNex.LabCase tempLabCase in listLabCases) {
				// Each array position lines up with the column added in the same position above. A
				// null list throws here, and an empty one returns a table with columns but no
				// rows.
				dataTable.Rows.Add(new object[] {
					SOut.Long(tempLabCase.LabCaseNum)
					,SOut.Long(tempLabCase.PatNum)
					,SOut.Long(tempLabCase.LaboratoryNum)
					,SOut.Long(tempLabCase.AptNum)
					,SOut.Long(tempLabCase.PlannedAptNum)
					,SOut.DateT(tempLabCase.DateTimeDue,false)
					,SOut.DateT(tempLabCase.DateTimeCreated,false)
					,SOut.DateT(tempLabCase.DateTimeSent,false)
					,SOut.DateT(tempLabCase.DateTimeRecd,false)
					,SOut.DateT(tempLabCase.DateTimeChecked,false)
					,SOut.Long(tempLabCase.ProvNum)
					,tempLabCase.Instructions
					,SOut.Double(tempLabCase.LabFee,true)
					,SOut.DateT(tempLabCase.DateTStamp,false)
				});
			}
			return dataTable;
		}

	}
}
