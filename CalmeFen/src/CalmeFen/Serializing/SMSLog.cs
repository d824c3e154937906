/*
 * Converts SMSLog records to and from an XML string and a DataTable. Serialize writes each field
 * as a child element in a fixed order, while Deserialize matches children by element name, so
 * their order does not matter and unknown elements are ignored. Enum fields are stored as
 * ordinals, and dates use one exact format shared by both XML methods. ListToTable and
 * FromDataTable work the same way on named columns, and FromDataTable leaves out any row whose
 * conversion throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using DataConnectionBase;
using CalmeFen.Extensions;

namespace CalmeFen.Serializing {
	///<summary>Serializing and deserializing for SMSLog.</summary>
	public class SMSLog {
		///<summary>Serializes an SMSLog object to an XML string.</summary>
		public static string Serialize(CalmeFen.TableTypes.SMSLog smslog) {
			StringBuilder strbuild=new StringBuilder();
			// A null record becomes the self-closing element "<SMSLog />", which Deserialize
			// recognises through IsEmptyElement and turns back into null.
			if(smslog==null) {
				strbuild.Append("<SMSLog />");
				return strbuild.ToString();
			}
			strbuild.Append("<SMSLog>");
			strbuild.Append("\r\n<SMSLogNum>").Append(smslog.SMSLogNum)	.Append("</SMSLogNum>");
			// Only the two string fields go through EscapeForXml; the other fields are written as
			// numbers or a formatted date.
			strbuild.Append("\r\n<GuidMessage>").Append(SerializeStringEscapes.EscapeForXml(smslog.GuidMessage)).Append("</GuidMessage>");
			// The format keeps milliseconds and must stay identical to the ParseExact pattern in
			// Deserialize, or reading the date back will throw.
			strbuild.Append("\r\n<DateTimeEntry>").Append(smslog.DateTimeEntry.ToString("yyyy-MM-dd HH:mm:ss.fff")).Append("</DateTimeEntry>");
			strbuild.Append("\r\n<LogCode>").Append(WebCoreExtensions.ToOrdinalFromEnum<LogCodes>(smslog.LogCode)).Append("</LogCode>");
			strbuild.Append("\r\n<OriginatedFrom>").Append(WebCoreExtensions.ToOrdinalFromEnum<BroadcasterThreadDefs>(smslog.OriginatedFrom)).Append("</OriginatedFrom>");
			strbuild.Append("\r\n<TagLong>").Append(smslog.TagLong).Append("</TagLong>");
			strbuild.Append("\r\n<TagString>").Append(SerializeStringEscapes.EscapeForXml(smslog.TagString)).Append("</TagString>");
			strbuild.Append("\r\n</SMSLog>");
			return strbuild.ToString();
		}

		///<summary>Deserializes an SMSLog object from an XML string.</summary>
		public static CalmeFen.TableTypes.SMSLog Deserialize(string xml) {
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// Skips any declaration or whitespace so the reader sits on the root element
				// before the empty check.
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				CalmeFen.TableTypes.SMSLog smslog=new CalmeFen.TableTypes.SMSLog();
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string elementName=reader.Name;
						// Moves from the start tag onto its text content, which
						// ReadContentAsString then consumes for the matched field.
						reader.Read();
						switch(elementName) {
							case "SMSLogNum":
							// Non-numeric text makes Convert.ToInt64 throw, and the exception
							// leaves Deserialize with no partial result returned.
							smslog.SMSLogNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
							case "GuidMessage":
							smslog.GuidMessage=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
							case "DateTimeEntry":
							// Passing null as the provider makes ParseExact use the current
							// culture.
							smslog.DateTimeEntry=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss.fff",null);
							break;
							case "LogCode":
							smslog.LogCode=WebCoreExtensions.ToEnumFromOrdinal<LogCodes>(Convert.ToInt32(reader.ReadContentAsString()));
							break;
							case "OriginatedFrom":
							smslog.OriginatedFrom=WebCoreExtensions.ToEnumFromOrdinal<BroadcasterThreadDefs>(Convert.ToInt32(reader.ReadContentAsString()));
							break;
							case "TagLong":
							smslog.TagLong=Convert.ToInt64(reader.ReadContentAsString());
							break;
							case "TagString":
							smslog.TagString=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						}
					}
				}
				return smslog;
			}
		}

		///<summary>Converts a DataTable to a List of SMSLogs.</summary>
		public static List<CalmeFen.TableTypes.SMSLog> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.SMSLog> listSMSLogs=new List<CalmeFen.TableTypes.SMSLog>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// Each row is converted inside its own try, so a bad value in one row drops only
				// that row and the loop goes on with the next.
				try {
					CalmeFen.TableTypes.SMSLog smslog=new TableTypes.SMSLog();
					smslog.SMSLogNum=Convert.ToInt64(dataTable.Rows[i]["SMSLogNum"]);
smslog.GuidMessage=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["GuidMessage"]));
smslog.DateTimeEntry=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeEntry"]));
smslog.LogCode=WebCoreExtensions.ToEnumFromOrdinal<LogCodes>(Convert.ToInt32(dataTable.Rows[i]["LogCode"]));
smslog.OriginatedFrom=WebCoreExtensions.ToEnumFromOrdinal<BroadcasterThreadDefs>(Convert.ToInt32(dataTable.Rows[i]["OriginatedFrom"]));
smslog.TagLong=Convert.ToInt64(dataTable.Rows[i]["TagLong"]);
smslog.TagString=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["TagString"]));
listSMSLogs.Add(smslog);
				}
				catch {
				}
			}
			return listSMSLogs;
		}

		///<summary>Converts a List of SMSLogs to a DataTable.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.SMSLog> listSMSLogs,string tableName="") {
			// A null or empty name falls back to "SMSLog".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SMSLog";
			}
			DataTable dataTable=new DataTable(tableName);
			//Name of each column in the DataTable corresponds to a member in the object.
			dataTable.Columns.Add("SMSLogNum");
			// Columns are added in the same order as the values in the object array below, because
			// Rows.Add assigns values by position.
			dataTable.Columns.Add("GuidMessage");
			dataTable.Columns.Add("DateTimeEntry");
			dataTable.Columns.Add("LogCode");
			dataTable.Columns.Add("OriginatedFrom");
			dataTable.Columns.Add("TagLong");
			dataTable.Columns.Add("TagString");
			foreach(CalmeFen.TableTypes.SMSLog smslog in listSMSLogs) {
				// Numbers, enum ordinals and the date are formatted through SOut, and the two
				// string fields are stored as they are.
				dataTable.Rows.Add(new object[] {
SOut.Long(smslog.SMSLogNum),
 smslog.GuidMessage,
SOut.DateT(smslog.DateTimeEntry,false),
SOut.Int(WebCoreExtensions.ToOrdinalFromEnum<LogCodes>(smslog.LogCode)),
SOut.Int(WebCoreExtensions.ToOrdinalFromEnum<BroadcasterThreadDefs>(smslog.OriginatedFrom)),
SOut.Long(smslog.TagLong),
 smslog.TagString,
				});
			}
			return dataTable;
		}

	}
}
