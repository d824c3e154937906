/*
 * Converts two record types between objects, a hand-built XML string and DataTable rows. Serialize
 * writes one child element per field, with dates in the pattern "yyyy-MM-dd HH':'mm':'ss" and
 * doubles in en-US format. Deserialize reads the same element names back using the same formats,
 * so the two methods must change together. A null object becomes a self-closing element with
 * Null="1", and Deserialize turns it back into null. FromDataTable and ListToTable use the same
 * field names as column names, and a StatementHeaderPP's nested Document is handled by
 * Document.Serialize and Document.Deserialize.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using WeldaNex;
using WeldaNex.WebTypes;
using CalmeFen.TableTypes;
using System.Globalization;
using System.IO;
using System.Xml;

namespace CalmeFen.Serializing {
	/// <summary>
	/// Static converters for CalmeFen.TableTypes.StatementHeaderPP. This class has the same simple
	/// name, so the table type is always written fully qualified here.
	/// </summary>
	public class StatementHeaderPP {
		///<summary>Serializes the specified How to convert string (variable name or null) into a serialized string that can later be deserialized into an object.</summary>
		public static string Serialize(CalmeFen.TableTypes.StatementHeaderPP statementheaderpp) {
			StringBuilder strbuild=new StringBuilder();
			if(statementheaderpp==null) {
				// Deserialize returns null for any self-closing root, so this marker round-trips
				// as null.
				strbuild.Append("<StatementHeaderPP Null=\"1\"/>");
				return strbuild.ToString();
			}
			strbuild.Append("<StatementHeaderPP>");
			// The ID fields are numbers, so they are appended without escaping, unlike the text
			// fields below.
			strbuild.Append("<StatementNum>")				.Append(statementheaderpp.StatementNum)			 .Append("</StatementNum>")			;
			strbuild.Append("<PatNum>")                     .Append(statementheaderpp.PatNum)                .Append("</PatNum>")               ;
			strbuild.Append("<Guarantor>")                  .Append(statementheaderpp.Guarantor)             .Append("</Guarantor>")            ;
			strbuild.Append("<DocNum>")                     .Append(statementheaderpp.DocNum)                .Append("</DocNum>")               ;
			strbuild.Append("<PayNum>")                     .Append(statementheaderpp.PayNum)                .Append("</PayNum>")               ;
			// Text is escaped with EscapeForXml, and Deserialize reverses it with ReplaceEscapes.
			// The two calls must stay paired.
			strbuild.Append("<PatName>")					.Append(SerializeStringEscapes.EscapeForXml(statementheaderpp.PatName))					 .Append("</PatName>")			;
			// The quoted ':' keeps the time separator literal whatever the culture. Only whole
			// seconds are written, so milliseconds are lost on a round trip.
			strbuild.Append("<DateSent>")					.Append(statementheaderpp.DateSent.ToString("yyyy-MM-dd HH':'mm':'ss"))					 .Append("</DateSent>")			;
			strbuild.Append("<Desc>")						.Append(SerializeStringEscapes.EscapeForXml(statementheaderpp.Desc))						 .Append("</Desc>")				;
			// en-US formatting writes a value such as 12.5 as "12.5" even where the current
			// culture would write "12,5". Deserialize parses with the same format.
			strbuild.Append("<BalTotal>")					.Append(statementheaderpp.BalTotal.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat))				  .Append("</BalTotal>")			  ;
			strbuild.Append("<InsEst>")						.Append(statementheaderpp.InsEst.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat))				  .Append("</InsEst>")			    ;
			strbuild.Append("<BalanceEst>")					.Append(statementheaderpp.BalanceEst.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat))			  .Append("</BalanceEst>")			;
			// The nested Document's XML is embedded as a child element without escaping.
			// Deserialize pulls it back out with ReadOuterXml.
			strbuild.Append("<DocumentCur>")				.Append(Document.Serialize(statementheaderpp.DocumentCur))								 .Append("</DocumentCur>")		;
			strbuild.Append("</StatementHeaderPP>");
			return strbuild.ToString();
		}
		///<summary>Deserializes the specified How to convert string into an object.</summary>
		public static CalmeFen.TableTypes.StatementHeaderPP Deserialize(string xml) {
			CalmeFen.TableTypes.StatementHeaderPP statementheaderpp=new CalmeFen.TableTypes.StatementHeaderPP();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// This skips any XML declaration or whitespace and positions the reader on the
				// root element.
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				// The loop visits every node in order. Element names the switch does not know are
				// ignored, and fields with no element keep their constructor defaults.
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						// The name is captured before Read moves the reader onto the element's
						// content, which ReadContentAsString then reads.
						string localName=reader.Name;
						reader.Read();
						switch(localName) {
							case "StatementNum":
								statementheaderpp.StatementNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "PatNum":
								statementheaderpp.PatNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "Guarantor":
								statementheaderpp.Guarantor=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "DocNum":
								statementheaderpp.DocNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "PayNum":
								statementheaderpp.PayNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "PatName":
								statementheaderpp.PatName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "DateSent":
								statementheaderpp.DateSent=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH':'mm':'ss",null);
								break;
							case "Desc":
								statementheaderpp.Desc=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "BalTotal":
								statementheaderpp.BalTotal=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								break;
							case "InsEst":
								statementheaderpp.InsEst=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								break;
							case "BalanceEst":
								statementheaderpp.BalanceEst=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								break;
							case "DocumentCur":
								// The earlier Read left the reader on the nested Document root.
								// ReadOuterXml captures that whole element, including a Null
								// marker, and moves past it, so the Document's own child elements
								// never reach this switch.
								statementheaderpp.DocumentCur = Document.Deserialize(reader.ReadOuterXml());
								break;
						}
					}
				}
			}
			return statementheaderpp;
		}
		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<CalmeFen.TableTypes.StatementHeaderPP> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.StatementHeaderPP> listStatementHeaderPPs = new List<CalmeFen.TableTypes.StatementHeaderPP>();
			// Each row is converted inside its own try block. A row that fails any conversion is
			// left out, so the list can be shorter than the table.
			for(int i = 0;i < dataTable.Rows.Count;i++) {
				try {
					CalmeFen.TableTypes.StatementHeaderPP statementheaderpp = new CalmeFen.TableTypes.StatementHeaderPP();
					statementheaderpp.StatementNum				  = Convert.ToInt64(dataTable.Rows[i]["StatementNum"]);
					statementheaderpp.PatNum                      = Convert.ToInt64(dataTable.Rows[i]["PatNum"]);                     
					statementheaderpp.Guarantor                   = Convert.ToInt64(dataTable.Rows[i]["Guarantor"]);                  
					statementheaderpp.DocNum                      = Convert.ToInt64(dataTable.Rows[i]["DocNum"]);                     
					statementheaderpp.PayNum                      = Convert.ToInt64(dataTable.Rows[i]["PayNum"]);                     
					// Text columns go through ReplaceEscapes just as the XML text elements do in
					// Deserialize.
					statementheaderpp.PatName					  = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PatName"]));					   
					// DateSent is read from its string form with SIn.DateT. This pairs with
					// SOut.DateT in ListToTable.
					statementheaderpp.DateSent					  = DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateSent"]));					   
					statementheaderpp.Desc						  = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Desc"]));						   
					statementheaderpp.BalTotal					  = Convert.ToDouble(dataTable.Rows[i]["BalTotal"]);					  
					statementheaderpp.InsEst					  = Convert.ToDouble(dataTable.Rows[i]["InsEst"]);					    
					statementheaderpp.BalanceEst				  = Convert.ToDouble(dataTable.Rows[i]["BalanceEst"]);					
					// The column holds the Document's serialized XML string, which ListToTable
					// writes with Document.Serialize. A null Document is stored as the Null
					// marker.
					statementheaderpp.DocumentCur 				  =	Document.Deserialize(dataTable.Rows[i]["DocumentCur"].ToString());                
					listStatementHeaderPPs.Add(statementheaderpp);
				}
				catch {
				}
			}
			return listStatementHeaderPPs;
		}
		///<summary>Converts list to a DataTable.  Will set the table name to tableName.  If tableName is missing or "" will set it to "StatementHeaderPP".</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.StatementHeaderPP> listStatementHeaderPPs,string tableName="") {
			// A null or empty name falls back to the type name.
			if(string.IsNullOrEmpty(tableName)) {
				tableName = "StatementHeaderPP";
			}
			DataTable table = new DataTable(tableName);
			// The columns are added without a type, so every column is a string column.
			// FromDataTable converts the values back with Convert.
			table.Columns.Add("StatementNum");
			table.Columns.Add("PatNum");
			table.Columns.Add("Guarantor");
			table.Columns.Add("DocNum");
			table.Columns.Add("PayNum");
			table.Columns.Add("PatName");
			table.Columns.Add("DateSent");
			table.Columns.Add("Desc");
			table.Columns.Add("BalTotal");
			table.Columns.Add("InsEst");
			table.Columns.Add("BalanceEst");
			table.Columns.Add("DocumentCur");
			foreach(CalmeFen.TableTypes.StatementHeaderPP statementheaderpp in listStatementHeaderPPs) {
				// Rows.Add fills values by position. The arguments must stay in the same order as
				// the columns added above.
				table.Rows.Add(DataConnectionBase.SOut.Long(statementheaderpp.StatementNum),DataConnectionBase.SOut.Long(statementheaderpp.PatNum),
					DataConnectionBase.SOut.Long(statementheaderpp.Guarantor),DataConnectionBase.SOut.Long(statementheaderpp.DocNum),
					DataConnectionBase.SOut.Long(statementheaderpp.PayNum),statementheaderpp.PatName,
					DataConnectionBase.SOut.DateT(statementheaderpp.DateSent,false),statementheaderpp.Desc,
					DataConnectionBase.SOut.Double(statementheaderpp.BalTotal,true),DataConnectionBase.SOut.Double(statementheaderpp.InsEst,true),
					DataConnectionBase.SOut.Double(statementheaderpp.BalanceEst,true),Document.Serialize(statementheaderpp.DocumentCur));
			}
			return table;
		}
	}

	/// <summary>
	/// Static converters for the WebSched TimeSlot type, following the same XML and DataTable
	/// scheme as StatementHeaderPP.
	/// </summary>
	public class TimeSlot {
		///<summary>Serializes the specified How to convert string (variable name or null) into a serialized string that can later be deserialized into an object.</summary>
		public static string Serialize(WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot timeslot) {
			StringBuilder strbuild=new StringBuilder();
			if(timeslot==null) {
				// This is the null marker, which Deserialize returns as null.
				strbuild.Append("<TimeSlot Null=\"1\"/>");
				return strbuild.ToString();
			}
			strbuild.Append("<TimeSlot>");
			// Start and stop use the same culture-fixed pattern that Deserialize parses with
			// ParseExact, so both keep only whole seconds.
			strbuild.Append("<DateTimeStart>")			.Append(timeslot.DateTimeStart.ToString("yyyy-MM-dd HH':'mm':'ss"))			   .Append("</DateTimeStart>")		  ;
			strbuild.Append("<DateTimeStop>")			.Append(timeslot.DateTimeStop.ToString("yyyy-MM-dd HH':'mm':'ss"))				   .Append("</DateTimeStop>")		  ;
			strbuild.Append("<OperatoryNum>")			.Append(timeslot.OperatoryNum)									 .Append("</OperatoryNum>")		    ;
			strbuild.Append("<ProvNum>")				.Append(timeslot.ProvNum)										 .Append("</ProvNum>")			    ;
			strbuild.Append("<DefNumApptType>")			.Append(timeslot.DefNumApptType)								 .Append("</DefNumApptType>")	    ;
			strbuild.Append("</TimeSlot>");
			return strbuild.ToString();
		}
		///<summary>Deserializes the specified How to convert string into an object.</summary>
		public static WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot Deserialize(string xml) {
			WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot timeslot=new WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				// A self-closing root such as the Null marker gives null rather than an object
				// with default fields.
				if(reader.IsEmptyElement) {
					return null;
				}
				// Elements not listed in the switch are skipped, and any field without an element
				// keeps its default value.
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string localName=reader.Name;
						// This advances from the start tag to the element's text before
						// ReadContentAsString reads it.
						reader.Read();
						switch(localName) {
							case "DateTimeStart":
								timeslot.DateTimeStart=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH':'mm':'ss",null);
								break;
							case "DateTimeStop":
								timeslot.DateTimeStop=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH':'mm':'ss",null);
								break;
							case "OperatoryNum":
								timeslot.OperatoryNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "ProvNum":
								timeslot.ProvNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "DefNumApptType":
								timeslot.DefNumApptType=Convert.ToInt64(reader.ReadContentAsString());
								break;
						}
					}
				}
			}
			return timeslot;
		}
		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot> FromDataTable(DataTable dataTable) {
			List<WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot> listTimeSlots = new List<WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot>();
			// A row whose dates or numbers fail to convert is left out without an error, so the
			// list can have fewer items than the table has rows.
			for(int i = 0;i < dataTable.Rows.Count;i++) {
				try {
					WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot timeslot = new WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot();
					// Both time columns are parsed with SIn.DateT, the counterpart of the
					// SOut.DateT calls used in ListToTable.
					timeslot.DateTimeStart     = DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeStart"]));    
					timeslot.DateTimeStop      = DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeStop"]));     
					timeslot.OperatoryNum      = Convert.ToInt64(dataTable.Rows[i]["OperatoryNum"]);     
					timeslot.ProvNum           = Convert.ToInt64(dataTable.Rows[i]["ProvNum"]);          
					timeslot.DefNumApptType    = Convert.ToInt64(dataTable.Rows[i]["DefNumApptType"]);   
					listTimeSlots.Add(timeslot);
				}
				catch {
				}
			}
			return listTimeSlots;
		}
		///<summary>Converts list to a DataTable.  Will set the table name to tableName.  If tableName is missing or "" will set it to "TimeSlot".</summary>
		public static DataTable ListToTable(List<WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot> listTimeSlots,string tableName="") {
			// A null or empty name falls back to "TimeSlot".
			if(string.IsNullOrEmpty(tableName)) {
				tableName = "TimeSlot";
			}
			DataTable table = new DataTable(tableName);
			// The columns have no declared type, so they default to string and hold the
			// SOut-formatted text.
			table.Columns.Add("DateTimeStart");
			table.Columns.Add("DateTimeStop");
			table.Columns.Add("OperatoryNum");
			table.Columns.Add("ProvNum");
			table.Columns.Add("DefNumApptType");
			foreach(WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot timeslot in listTimeSlots) {
				// The values are given by position and must match the column order above: start,
				// stop, operatory, provider, appointment type.
				table.Rows.Add(DataConnectionBase.SOut.DateT(timeslot.DateTimeStart,false),DataConnectionBase.SOut.DateT(timeslot.DateTimeStop,false),
					DataConnectionBase.SOut.Long(timeslot.OperatoryNum),DataConnectionBase.SOut.Long(timeslot.ProvNum),
					DataConnectionBase.SOut.Long(timeslot.DefNumApptType));
			}
			return table;
		}
	}
}
