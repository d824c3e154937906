/*
 * Converts WeldaNex.EServiceSignal objects to and from a flat XML string, and to and from
 * DataTable rows. Serialize writes one child element per field: free text is escaped, Severity is
 * stored as its ordinal, the time uses the fixed "yyyy-MM-dd HH:mm:ss" pattern, and the flag is
 * written as 1 or 0. Deserialize expects those same element names and formats, so the two methods
 * must change together. FromDataTable reads rows by the same column names that ListToTable
 * creates. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Xml;
using DataConnectionBase;
using CalmeFen.Extensions;

namespace CalmeFen.Serializing {
	public class EServiceSignal {

		///<summary>Do not use in this form. Instead, use the Meth wrapper method. Serializes the EServiceSignal object as an xml string.</summary>
		public static string Serialize(WeldaNex.EServiceSignal eservicesignal) {
			StringBuilder strbuild=new StringBuilder();
			// A null signal becomes a self-closing root element, which Deserialize turns back into
			// null.
			if(eservicesignal==null) {
				strbuild.Append("<EServiceSignal/>");
				return strbuild.ToString();
			}
			strbuild.Append("<EServiceSignal>");
			strbuild.Append("<EServiceSignalNum>").Append(eservicesignal.EServiceSignalNum).Append("</EServiceSignalNum>");
			strbuild.Append("<ServiceCode>").Append(eservicesignal.ServiceCode).Append("</ServiceCode>");
			strbuild.Append("<ReasonCategory>").Append(eservicesignal.ReasonCategory).Append("</ReasonCategory>");
			strbuild.Append("<ReasonCode>").Append(eservicesignal.ReasonCode).Append("</ReasonCode>");
			strbuild.Append("<Severity>").Append(eservicesignal.Severity.ToOrdinalFromEnum()).Append("</Severity>");
			strbuild.Append("<Description>").Append(SerializeStringEscapes.EscapeForXml(eservicesignal.Description)).Append("</Description>");
			// Fractions of a second are dropped here, so 10:15:30.750 comes back as 10:15:30 after
			// a round trip.
			strbuild.Append("<SigDateTime>").Append(eservicesignal.SigDateTime.ToString("yyyy-MM-dd HH:mm:ss")).Append("</SigDateTime>");
			strbuild.Append("<Tag>").Append(SerializeStringEscapes.EscapeForXml(eservicesignal.Tag)).Append("</Tag>");
			strbuild.Append("<IsProcessed>").Append(eservicesignal.IsProcessed?1:0).Append("</IsProcessed>");
			strbuild.Append("</EServiceSignal>");
			return strbuild.ToString();
		}

		///<summary>Do not use in this form. Instead, use the Meth wrapper method. Deserializes an EServiceSignal that came from the middle tier using an XMLReader.</summary>
		public static WeldaNex.EServiceSignal Deserialize(string xml) {
			WeldaNex.EServiceSignal eservicesignal=new WeldaNex.EServiceSignal();
			using(XmlReader xmlr=XmlReader.Create(new StringReader(xml))) {
				xmlr.MoveToContent();
				// Matches the "<EServiceSignal/>" that Serialize writes for a null signal.
				if(xmlr.IsEmptyElement) {
					return null;
				}
				while (xmlr.Read()) {
					// Skips end tags and other non-start nodes, so only field elements reach the
					// switch.
					if(!xmlr.IsStartElement()) {
						continue;
					}
					string nodeName=xmlr.Name;
					// Moves from the field's start tag onto its content so that
					// ReadContentAsString returns the value.
					xmlr.Read();
					// Element names that are not listed leave the matching property at the value
					// the new object was created with.
					switch(nodeName) {
						case "EServiceSignalNum":
							eservicesignal.EServiceSignalNum=Convert.ToInt64(xmlr.ReadContentAsString());
							break;
						case "ServiceCode":
							eservicesignal.ServiceCode=Convert.ToInt32(xmlr.ReadContentAsString());
							break;
						case "ReasonCategory":
							eservicesignal.ReasonCategory=Convert.ToInt32(xmlr.ReadContentAsString());
							break;
						case "ReasonCode":
							eservicesignal.ReasonCode=Convert.ToInt32(xmlr.ReadContentAsString());
							break;
						case "Severity":
							eservicesignal.Severity=Convert.ToInt32(xmlr.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.eServiceSignalSeverity>();
							break;
						case "Description":
							eservicesignal.Description=SerializeStringEscapes.ReplaceEscapes(xmlr.ReadContentAsString());
							break;
						case "SigDateTime":
							// The pattern must match the one used in Serialize. Passing a null
							// provider makes parsing use the current culture.
							eservicesignal.SigDateTime=DateTime.ParseExact(xmlr.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
							break;
						case "Tag":
							eservicesignal.Tag=SerializeStringEscapes.ReplaceEscapes(xmlr.ReadContentAsString());
							break;
						case "IsProcessed":
							string strIsProcessed=xmlr.ReadContentAsString();
							// Any text other than "0", including an empty string, gives true.
							// Serialize only ever writes 1 or 0.
							eservicesignal.IsProcessed=strIsProcessed!="0";
							break;
					}
				}					
			}
			return eservicesignal;
		}

		///<summary>Returns a list of WeldaNex.EServiceSignal from a DataTable. Mainly used for Middle Tier, but also some unit testing.</summary>
		public static List<WeldaNex.EServiceSignal> FromDataTable(DataTable dataTable) {
			List<WeldaNex.EServiceSignal> listEServiceSignals=new List<WeldaNex.EServiceSignal>();
			for(int i=0;i<dataTable.Rows.Count;i++){
				// If any column in a row fails to convert, that row is skipped without notice, so
				// the returned list can be shorter than the row count.
				try{
					WeldaNex.EServiceSignal eservicesignal=new WeldaNex.EServiceSignal();
					eservicesignal.EServiceSignalNum=Convert.ToInt64(dataTable.Rows[i]["EServiceSignalNum"]);
					eservicesignal.ServiceCode=Convert.ToInt32(dataTable.Rows[i]["ServiceCode"]);
					eservicesignal.ReasonCategory=Convert.ToInt32(dataTable.Rows[i]["ReasonCategory"]);
					eservicesignal.ReasonCode=Convert.ToInt32(dataTable.Rows[i]["ReasonCode"]);
					eservicesignal.Severity=Convert.ToInt32(dataTable.Rows[i]["Severity"]).ToEnumFromOrdinal<WeldaNex.eServiceSignalSeverity>();
					eservicesignal.Description=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Description"]));
					eservicesignal.SigDateTime=SIn.DateT(Convert.ToString(dataTable.Rows[i]["SigDateTime"]));
					eservicesignal.Tag=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Tag"]));
					// The value goes through Int16, so 0 gives false and any other number gives
					// true.
					eservicesignal.IsProcessed=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsProcessed"]));
					listEServiceSignals.Add(eservicesignal);
				}
				catch {
				}
			}
			return listEServiceSignals;
		}

		/// <summary>
		/// An empty or null tableName falls back to "EServiceSignal".
		/// </summary>
		public static DataTable ListToTable(List<WeldaNex.EServiceSignal> listEServiceSignals,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="EServiceSignal";
			}
			DataTable dataTable=new DataTable(tableName);
			// Adding columns by name alone makes them string columns. The names must match the
			// ones FromDataTable reads.
			dataTable.Columns.Add("EServiceSignalNum");
			dataTable.Columns.Add("ServiceCode");
			dataTable.Columns.Add("ReasonCategory");
			dataTable.Columns.Add("ReasonCode");
			dataTable.Columns.Add("Severity");
			dataTable.Columns.Add("Description");
			dataTable.Columns.Add("SigDateTime");
			dataTable.Columns.Add("Tag");
			dataTable.Columns.Add("IsProcessed");
			foreach(WeldaNex.EServiceSignal eservicesignal in listEServiceSignals) {
				// Values are matched to columns by position, so this array must keep the same
				// order as the Columns.Add calls above.
				dataTable.Rows.Add(new object[] {
					SOut.Long(eservicesignal.EServiceSignalNum),
					SOut.Int(eservicesignal.ServiceCode),
					SOut.Int(eservicesignal.ReasonCategory),
					SOut.Int(eservicesignal.ReasonCode),
					SOut.Int(eservicesignal.Severity.ToOrdinalFromEnum()),
					eservicesignal.Description,
					SOut.DateT(eservicesignal.SigDateTime,false),
					eservicesignal.Tag,
					SOut.Bool(eservicesignal.IsProcessed)
				});
			}
			return dataTable;
		}
	}
}
