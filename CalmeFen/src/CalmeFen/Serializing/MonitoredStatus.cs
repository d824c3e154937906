/*
 * Converts MonitoredStatus objects to and from an XML string, and lists of them to and from a
 * DataTable with one column per field. Serialize and Deserialize pair up through matching element
 * names. A null object is written as an empty root, which Deserialize turns back into null.
 * ListToTable and FromDataTable pair up through matching column names. Enums travel as member
 * names and the timestamp as text to whole seconds, so both directions must agree on these forms;
 * the methods are static and keep no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing {
	public class MonitoredStatus {
		///<summary>Returns the given object as an xml string.</summary>
		public static string Serialize(CalmeFen.TableTypes.MonitoredStatus monitoredstatus) {
			StringBuilder sb=new StringBuilder();
			// A null object becomes a self-closing root, which Deserialize answers with null, so
			// null survives a round trip.
			if(monitoredstatus==null) {
				sb.Append("<MonitoredStatus />");
				return sb.ToString();
			}
			sb.Append("<MonitoredStatus>");
			sb.Append("<MonitoredStatuseNum>").Append(monitoredstatus.MonitoredStatuseNum).Append("</MonitoredStatuseNum>");
			sb.Append("<FKey>").Append(monitoredstatus.FKey).Append("</FKey>");
			// Enums are written by member name, so renaming a member makes older XML fail in
			// Enum.Parse on the way back.
			sb.Append("<FKeyType>").Append(SerializeStringEscapes.EscapeForXml(monitoredstatus.FKeyType.ToString())).Append("</FKeyType>");
			sb.Append("<Status>").Append(SerializeStringEscapes.EscapeForXml(monitoredstatus.Status.ToString())).Append("</Status>");
			sb.Append("<StatusCode>").Append(monitoredstatus.StatusCode).Append("</StatusCode>");
			sb.Append("<ErrorDesc>").Append(SerializeStringEscapes.EscapeForXml(monitoredstatus.ErrorDesc)).Append("</ErrorDesc>");
			// Fractional seconds are dropped: a time of 14:05:07.500 is written as 14:05:07 and
			// reads back as 14:05:07.000.
			sb.Append("<DateTimeStatus>").Append(monitoredstatus.DateTimeStatus.ToString("yyyy-MM-dd HH:mm:ss")).Append("</DateTimeStatus>");
			sb.Append("</MonitoredStatus>");
			return sb.ToString();
		}

		///<summary>Returns a TableTypes.MonitoredStatus from the given xml string, or null if the root element is empty.</summary>
		public static CalmeFen.TableTypes.MonitoredStatus Deserialize(string xml) {
			// Fields whose elements are absent from the XML keep the defaults of a freshly
			// constructed object.
			CalmeFen.TableTypes.MonitoredStatus MonitoredStatus=new CalmeFen.TableTypes.MonitoredStatus();
			using(XmlReader xr=XmlReader.Create(new StringReader(xml))) {
				xr.MoveToContent();
				if(xr.IsEmptyElement) {
					return null;
				}
				// Elements are matched by name wherever they occur in the document; unknown names
				// fall through the switch and are skipped.
				while(xr.Read()) {
					if(xr.IsStartElement()) {
						switch(xr.Name) {
							case "MonitoredStatuseNum":
								// Steps from the start tag onto its content so that
								// ReadContentAsString returns the element's value.
								xr.Read();
								MonitoredStatus.MonitoredStatuseNum=Convert.ToInt64(xr.ReadContentAsString());
								break;
							case "FKey":
								xr.Read();
								MonitoredStatus.FKey=Convert.ToInt64(xr.ReadContentAsString());
								break;
							case "FKeyType":
								xr.Read();
								MonitoredStatus.FKeyType=(FKeyTypeHM)Enum.Parse(typeof(FKeyTypeHM),SerializeStringEscapes.ReplaceEscapes(xr.ReadContentAsString()));
								break;
							case "Status":
								xr.Read();
								MonitoredStatus.Status=(MonitoredStatusEnum)Enum.Parse(typeof(MonitoredStatusEnum),SerializeStringEscapes.ReplaceEscapes(xr.ReadContentAsString()));
								break;
							case "StatusCode":
								xr.Read();
								MonitoredStatus.StatusCode=Convert.ToInt32(xr.ReadContentAsString());
								break;
							case "ErrorDesc":
								xr.Read();
								MonitoredStatus.ErrorDesc=SerializeStringEscapes.ReplaceEscapes(xr.ReadContentAsString());
								break;
							case "DateTimeStatus":
								xr.Read();
								// The format must match the one Serialize writes exactly, or
								// ParseExact throws.
								MonitoredStatus.DateTimeStatus=DateTime.ParseExact(xr.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
								break;
						}//end switch
					}
				}
			}
			return MonitoredStatus;
		}

		///<summary>Transforms a DataTable to a list of MonitoredStatuss.</summary>
		public static List<CalmeFen.TableTypes.MonitoredStatus> FromDataTable(DataTable dataTable) {
			List <CalmeFen.TableTypes.MonitoredStatus> listMonitoredStatuss=new List<CalmeFen.TableTypes.MonitoredStatus>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// Any row whose conversion throws, such as one with a missing column or an unknown
				// enum name, is dropped silently, so the returned list can be shorter than the
				// table.
				try {
					CalmeFen.TableTypes.MonitoredStatus MonitoredStatus=new CalmeFen.TableTypes.MonitoredStatus();
					MonitoredStatus.MonitoredStatuseNum=Convert.ToInt64(dataTable.Rows[i]["MonitoredStatuseNum"]);
					MonitoredStatus.FKey=Convert.ToInt64(dataTable.Rows[i]["FKey"]);
					MonitoredStatus.FKeyType=(FKeyTypeHM)Enum.Parse(typeof(FKeyTypeHM),SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["FKeyType"])));
					MonitoredStatus.Status=(MonitoredStatusEnum)Enum.Parse(typeof(MonitoredStatusEnum),SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Status"])));
					MonitoredStatus.StatusCode=Convert.ToInt32(dataTable.Rows[i]["StatusCode"]);
					MonitoredStatus.ErrorDesc=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ErrorDesc"]));
					MonitoredStatus.DateTimeStatus=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeStatus"]));
					listMonitoredStatuss.Add(MonitoredStatus);
				}
				catch { }
			}
			return listMonitoredStatuss;
		}

		///<summary>Generates a DataTable from the given list. If no table name is passed the table name will be "MonitoredStatus".</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.MonitoredStatus> listMonitoredStatuss,string tableName="") {
			// Null and empty both fall back to the default name.
			if(String.IsNullOrEmpty(tableName)) {
				tableName="MonitoredStatus";
			}
			DataTable dataTable=new DataTable(tableName);
			// Columns are added by name only, so each holds strings; their order must match the
			// value array built below.
			dataTable.Columns.Add("MonitoredStatuseNum");
			dataTable.Columns.Add("FKey");
			dataTable.Columns.Add("FKeyType");
			dataTable.Columns.Add("Status");
			dataTable.Columns.Add("StatusCode");
			dataTable.Columns.Add("ErrorDesc");
			dataTable.Columns.Add("DateTimeStatus");
			foreach(CalmeFen.TableTypes.MonitoredStatus MonitoredStatus in listMonitoredStatuss) {
				dataTable.Rows.Add(new object[] {
				DataConnectionBase.SOut.Long(MonitoredStatus.MonitoredStatuseNum),
				DataConnectionBase.SOut.Long(MonitoredStatus.FKey),
				MonitoredStatus.FKeyType.ToString(),
				MonitoredStatus.Status.ToString(),
				DataConnectionBase.SOut.Int(MonitoredStatus.StatusCode),
				MonitoredStatus.ErrorDesc,
				DataConnectionBase.SOut.DateT(MonitoredStatus.DateTimeStatus,false),
				});
			}
			return dataTable;
		}

	}
}
