/*
 * Converts the monitored-device table type to and from an XML string and a DataTable. Serialize
 * writes one child element per field, with enums as integers and dates in a fixed text pattern,
 * and Deserialize reads the same element names and pattern back, so the two must change together.
 * ListToTable builds rows through SOut, and FromDataTable reads them back with Convert and SIn. A
 * field added to the type needs matching lines in each of these methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Xml;
using System.IO;
using DataConnectionBase;
using CalmeFen.TableTypes;
using CalmeFen.Extensions;

namespace CalmeFen.Serializing {
	///<summary>Serializing and deserializing of the MonitoredDeviceHM class.</summary>
	public class MonitoredDeviceHM {
		public MonitoredDeviceHM() {
		}

		public static string Serialize(CalmeFen.TableTypes.MonitoredDeviceHM monitoreddevicehm) {
			StringBuilder sb=new StringBuilder();
			// A null device becomes a self-closing root element, which Deserialize detects and
			// turns back into null.
			if(monitoreddevicehm==null) {
				sb.Append("<MonitoredDevice />");
				return sb.ToString();
			}
			sb.Append("<MonitoredDevice>");
			// Only the string fields go through EscapeForXml, and Deserialize undoes this with
			// ReplaceEscapes on the same fields.
			sb.Append("<IpAddress>").Append(SerializeStringEscapes.EscapeForXml(monitoreddevicehm.IpAddress)).Append("</IpAddress>");
			// Enums are stored as the integer from ToOrdinalFromEnum and restored with
			// ToEnumFromOrdinal, so both sides depend on that mapping staying the same.
			sb.Append("<DeviceType>").Append(monitoreddevicehm.DeviceType.ToOrdinalFromEnum()).Append("</DeviceType>");
			sb.Append("<PrimaryKey>").Append(monitoreddevicehm.PrimaryKey).Append("</PrimaryKey>");
			sb.Append("<Name>").Append(SerializeStringEscapes.EscapeForXml(monitoreddevicehm.Name)).Append("</Name>");
			sb.Append("<Status>").Append(monitoreddevicehm.Status.ToOrdinalFromEnum()).Append("</Status>");
			sb.Append("<CheckSource>").Append(monitoreddevicehm.CheckSource.ToOrdinalFromEnum()).Append("</CheckSource>");
			sb.Append("<ErrorDesc>").Append(SerializeStringEscapes.EscapeForXml(monitoreddevicehm.ErrorDesc)).Append("</ErrorDesc>");
			// The pattern keeps whole seconds only, so fractions of a second are lost on a round
			// trip. ParseExact in Deserialize requires this exact pattern.
			sb.Append("<LastGoodCheck>").Append(monitoreddevicehm.LastGoodCheck.ToString("yyyy-MM-dd HH:mm:ss")).Append("</LastGoodCheck>");
			sb.Append("<TroubleshootingSteps>").Append(SerializeStringEscapes.EscapeForXml(monitoreddevicehm.TroubleshootingSteps)).Append("</TroubleshootingSteps>");
			sb.Append("<ResponsibleEmployee>").Append(SerializeStringEscapes.EscapeForXml(monitoreddevicehm.ResponsibleEmployee)).Append("</ResponsibleEmployee>");
			sb.Append("<StatusUpdate>").Append(SerializeStringEscapes.EscapeForXml(monitoreddevicehm.StatusUpdate)).Append("</StatusUpdate>");
			sb.Append("<StatusUpdateTime>").Append(monitoreddevicehm.StatusUpdateTime.ToString("yyyy-MM-dd HH:mm:ss")).Append("</StatusUpdateTime>");
			sb.Append("<Priority>").Append(monitoreddevicehm.Priority.ToOrdinalFromEnum()).Append("</Priority>");
			sb.Append("</MonitoredDevice>");
			return sb.ToString();
		}

		public static CalmeFen.TableTypes.MonitoredDeviceHM Deserialize(string xml) {
			CalmeFen.TableTypes.MonitoredDeviceHM monitoreddevicehm=new CalmeFen.TableTypes.MonitoredDeviceHM();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// MoveToContent skips any declaration or whitespace and stops on the root element,
				// so the empty-root check below sees the element that Serialize wrote.
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				// The first Read steps past the root, so the root element itself never reaches the
				// switch.
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					// The name is captured before Read moves the reader from the start tag onto
					// its text, which ReadContentAsString then returns.
					string currentName=reader.Name;
					reader.Read();
					// Unknown element names fall through the switch and are ignored. Any field
					// whose element is missing keeps the default value from the new instance.
					switch(currentName) {
						case "IpAddress":
							monitoreddevicehm.IpAddress=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "DeviceType":
							// Convert.ToInt32 throws on non-numeric text, so a bad value aborts
							// the whole call instead of skipping the field.
							monitoreddevicehm.DeviceType=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<DeviceTypeEnum>();
							break;
						case "PrimaryKey":
							monitoreddevicehm.PrimaryKey=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "Name":
							monitoreddevicehm.Name=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "Status":
							monitoreddevicehm.Status=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<MonitoredStatusEnum>();
							break;
						case "CheckSource":
							monitoreddevicehm.CheckSource=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<CheckSourceEnum>();
							break;
						case "ErrorDesc":
							monitoreddevicehm.ErrorDesc=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "LastGoodCheck":
							// A null provider makes ParseExact use the current culture's
							// formatting data. The date must still match the pattern exactly or a
							// FormatException is thrown.
							monitoreddevicehm.LastGoodCheck=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
							break;
						case "TroubleshootingSteps":
							monitoreddevicehm.TroubleshootingSteps=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "ResponsibleEmployee":
							monitoreddevicehm.ResponsibleEmployee=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "StatusUpdate":
							monitoreddevicehm.StatusUpdate=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "StatusUpdateTime":
							monitoreddevicehm.StatusUpdateTime=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
							break;
						case "Priority":
							monitoreddevicehm.Priority=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<HeadmasterPriority>();
							break;
					}
				}
			}
			return monitoreddevicehm;
		}

		///<summary>Creates a list of MonitoredDeviceHM that match the given DataTable.</summary>
		public static List<CalmeFen.TableTypes.MonitoredDeviceHM> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.MonitoredDeviceHM> listMonitoredDeviceHMs=new List<CalmeFen.TableTypes.MonitoredDeviceHM>();
			// Each row is converted inside its own try block. Any row that throws, for example
			// because of a missing column or a DBNull in a numeric column, is left out without
			// notice, so the list can be shorter than the table.
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					CalmeFen.TableTypes.MonitoredDeviceHM monDeviceHM=new CalmeFen.TableTypes.MonitoredDeviceHM();
					// Convert.ToString turns DBNull into an empty string, so null text columns
					// load as empty strings rather than failing.
					monDeviceHM.IpAddress=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["IpAddress"]));
					monDeviceHM.DeviceType=Convert.ToInt32(dataTable.Rows[i]["DeviceType"]).ToEnumFromOrdinal<DeviceTypeEnum>();
					monDeviceHM.PrimaryKey=Convert.ToInt64(dataTable.Rows[i]["PrimaryKey"]);
					monDeviceHM.Name=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Name"]));
					monDeviceHM.Status=Convert.ToInt32(dataTable.Rows[i]["Status"]).ToEnumFromOrdinal<MonitoredStatusEnum>();
					monDeviceHM.CheckSource=Convert.ToInt32(dataTable.Rows[i]["CheckSource"]).ToEnumFromOrdinal<CheckSourceEnum>();
					monDeviceHM.ErrorDesc=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ErrorDesc"]));
					// Dates are read as text and parsed by SIn.DateT.
					monDeviceHM.LastGoodCheck=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["LastGoodCheck"]));
					monDeviceHM.TroubleshootingSteps=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["TroubleshootingSteps"]));
					monDeviceHM.ResponsibleEmployee=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ResponsibleEmployee"]));
					monDeviceHM.StatusUpdate=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["StatusUpdate"]));
					monDeviceHM.StatusUpdateTime=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["StatusUpdateTime"]));
					monDeviceHM.Priority=Convert.ToInt32(dataTable.Rows[i]["Priority"]).ToEnumFromOrdinal<HeadmasterPriority>();
					listMonitoredDeviceHMs.Add(monDeviceHM);
				}
				catch {
				}
			}
			return listMonitoredDeviceHMs;
		}

		///<summary>Converts a list of MonitoredDeviceHM into a DataTable.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.MonitoredDeviceHM> listMonitoredDeviceHMs,string tableName="") {
			// A null or empty name falls back to the type name.
			if(String.IsNullOrEmpty(tableName)) {
				tableName="MonitoredDeviceHM";
			}
			DataTable table=new DataTable(tableName);
			// Columns are added without a DataType, so each one holds strings. The numbers and
			// dates passed to Rows.Add are stored as text.
			table.Columns.Add("IpAddress");
			table.Columns.Add("DeviceType");
			table.Columns.Add("PrimaryKey");
			table.Columns.Add("Name");
			table.Columns.Add("Status");
			table.Columns.Add("CheckSource");
			table.Columns.Add("ErrorDesc");
			table.Columns.Add("LastGoodCheck");
			table.Columns.Add("TroubleshootingSteps");
			table.Columns.Add("ResponsibleEmployee");
			table.Columns.Add("StatusUpdate");
			table.Columns.Add("StatusUpdateTime");
			table.Columns.Add("Priority");
			foreach(CalmeFen.TableTypes.MonitoredDeviceHM monDeviceHM in listMonitoredDeviceHMs) {
				// Values are matched to columns by position, so this array must keep the same
				// order as the Columns.Add calls above.
				table.Rows.Add(new object[] { 
					monDeviceHM.IpAddress,
					DataConnectionBase.SOut.Int(monDeviceHM.DeviceType.ToOrdinalFromEnum()),
					DataConnectionBase.SOut.Long(monDeviceHM.PrimaryKey),
					monDeviceHM.Name,
					DataConnectionBase.SOut.Int(monDeviceHM.Status.ToOrdinalFromEnum()),
					DataConnectionBase.SOut.Int(monDeviceHM.CheckSource.ToOrdinalFromEnum()),
					monDeviceHM.ErrorDesc,
					DataConnectionBase.SOut.DateT(monDeviceHM.LastGoodCheck,false),
					monDeviceHM.TroubleshootingSteps,
					monDeviceHM.ResponsibleEmployee,
					monDeviceHM.StatusUpdate,
					DataConnectionBase.SOut.DateT(monDeviceHM.StatusUpdateTime,false),
					DataConnectionBase.SOut.Int(monDeviceHM.Priority.ToOrdinalFromEnum()),
				});
			}
			// The table has one row per list item. The list itself must not be null, because
			// foreach would throw.
			return table;
		}
	}
}
