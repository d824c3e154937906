/*
 * Converts monitored-device records between a hand-built XML string, a DataTable and back.
 * Serialize writes each field as a named element, escaping text, writing enums by name and dates
 * as yyyyMMddHHmmss, and nesting MonitoredStatus's own XML for the last status. Deserialize
 * reverses this by element name, so element order does not matter. FromDataTable and ListToTable
 * map the same twelve columns; neither carries LastStatus or ResponsibleEmployeeName.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using DataConnectionBase;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing{
	public class MonitoredDevice{
		#region Constructor

		#endregion

		#region Get Methods

		public static string Serialize(CalmeFen.TableTypes.MonitoredDevice monitoreddevice){
			StringBuilder strbuild=new StringBuilder();
			// A null device becomes the bare text NULL rather than an empty element.
			if(monitoreddevice==null){
				strbuild.Append("NULL");
				return strbuild.ToString();
			}
			strbuild.Append("<monitoreddevice>");
			// Numeric fields are appended unescaped, since their text never holds XML-special
			// characters.
			strbuild.Append("<monitoredDeviceNum>").Append(monitoreddevice.MonitoredDeviceNum).Append("</monitoredDeviceNum>");
			strbuild.Append("<deviceName>").Append(SerializeStringEscapes.EscapeForXml(monitoreddevice.DeviceName)).Append("</deviceName>");
			strbuild.Append("<ipAddress>").Append(SerializeStringEscapes.EscapeForXml(monitoreddevice.IpAddress)).Append("</ipAddress>");
			// Enums are written by member name, which Deserialize reads back with Enum.Parse, so
			// renaming an enum member makes older XML unreadable.
			strbuild.Append("<deviceType>").Append(SerializeStringEscapes.EscapeForXml(monitoreddevice.DeviceType.ToString())).Append("</deviceType>");
			strbuild.Append("<pingSource>").Append(SerializeStringEscapes.EscapeForXml(monitoreddevice.PingSource.ToString())).Append("</pingSource>");
			// The 14-digit format keeps whole seconds only, so fractional seconds and DateTimeKind
			// do not survive a round trip.
			strbuild.Append("<lastPing>").Append(monitoreddevice.LastPing.ToString("yyyyMMddHHmmss")).Append("</lastPing>");
			strbuild.Append("<lastGoodPing>").Append(monitoreddevice.LastGoodPing.ToString("yyyyMMddHHmmss")).Append("</lastGoodPing>");
			strbuild.Append("<troubleshootingSteps>").Append(SerializeStringEscapes.EscapeForXml(monitoreddevice.TroubleshootingSteps)).Append("</troubleshootingSteps>");
			strbuild.Append("<priority>").Append(SerializeStringEscapes.EscapeForXml(monitoreddevice.Priority.ToString())).Append("</priority>");
			strbuild.Append("<responsibleEmployee>").Append(monitoreddevice.ResponsibleEmployee).Append("</responsibleEmployee>");
			strbuild.Append("<statusUpdate>").Append(SerializeStringEscapes.EscapeForXml(monitoreddevice.StatusUpdate)).Append("</statusUpdate>");
			strbuild.Append("<statusUpdateTime>").Append(monitoreddevice.StatusUpdateTime.ToString("yyyyMMddHHmmss")).Append("</statusUpdateTime>");
			// The nested status XML is placed raw, without escaping, so it stays as child elements
			// that Deserialize hands back to MonitoredStatus.
			strbuild.Append("<lastStatus>").Append(MonitoredStatus.Serialize(monitoreddevice.LastStatus)).Append("</lastStatus>");
			strbuild.Append("<responsibleEmployeeName>").Append(SerializeStringEscapes.EscapeForXml(monitoreddevice.ResponsibleEmployeeName)).Append("</responsibleEmployeeName>");
			strbuild.Append("</monitoreddevice>");
			return strbuild.ToString();
		}

		/// <summary>
		/// Fields whose elements are absent keep the defaults of a new MonitoredDevice.
		/// </summary>
		public static CalmeFen.TableTypes.MonitoredDevice Deserialize(string xml){
			CalmeFen.TableTypes.MonitoredDevice monitoreddevice=new CalmeFen.TableTypes.MonitoredDevice();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				// A self-closing root such as <monitoreddevice/> yields null instead of a default
				// device.
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(reader.IsStartElement()) {//Will be also true for self closing nodes like <tag />
						string element=reader.Name;
						// Steps from the start tag onto its text node so ReadContentAsString
						// returns that element's content.
						reader.Read();
						// Unrecognised element names fall through and are skipped.
						switch(element) {
							case "monitoredDeviceNum":
								// Convert.ToInt64 throws on empty or non-numeric text, and the
								// exception reaches the caller.
								monitoreddevice.MonitoredDeviceNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "deviceName":
								monitoreddevice.DeviceName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "ipAddress":
								monitoreddevice.IpAddress=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "deviceType":
								monitoreddevice.DeviceType=(DeviceTypeEnum)Enum.Parse(typeof(DeviceTypeEnum),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));
								break;
							case "pingSource":
								monitoreddevice.PingSource=(CheckSourceEnum)Enum.Parse(typeof(CheckSourceEnum),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));
								break;
							case "lastPing":
								// The format must match Serialize exactly; any other layout makes
								// ParseExact throw.
								monitoreddevice.LastPing=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
								break;
							case "lastGoodPing":
								monitoreddevice.LastGoodPing=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
								break;
							case "troubleshootingSteps":
								monitoreddevice.TroubleshootingSteps=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "priority":
								monitoreddevice.Priority=(HeadmasterPriority)Enum.Parse(typeof(HeadmasterPriority),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));
								break;
							case "responsibleEmployee":
								monitoreddevice.ResponsibleEmployee=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "statusUpdate":
								monitoreddevice.StatusUpdate=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "statusUpdateTime":
								monitoreddevice.StatusUpdateTime=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
								break;
							case "lastStatus":
								// Here the reader sits on the nested status element, and
								// ReadOuterXml consumes that whole subtree. This keeps the outer
								// loop from treating its inner elements as device fields.
								monitoreddevice.LastStatus=MonitoredStatus.Deserialize(reader.ReadOuterXml());
								break;
							case "responsibleEmployeeName":
								monitoreddevice.ResponsibleEmployeeName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
						}
					}
				}
			}
			return monitoreddevice;
		}

		#endregion

		#region DataTable Converters

		///<summary>Converts the passed in DataTable into a List of MonitoredDevices.</summary>
		public static List<CalmeFen.TableTypes.MonitoredDevice> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.MonitoredDevice> listMonitoredDevices=new List<CalmeFen.TableTypes.MonitoredDevice>();
			// Each row is converted independently inside its own try block.
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					CalmeFen.TableTypes.MonitoredDevice monitoredDevice=new CalmeFen.TableTypes.MonitoredDevice();
					monitoredDevice.MonitoredDeviceNum=Convert.ToInt64(dataTable.Rows[i]["MonitoredDeviceNum"]);
					monitoredDevice.DeviceName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["DeviceName"]));
					monitoredDevice.IpAddress=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["IpAddress"]));
					// A name that is not a member of the enum makes Enum.Parse throw, which drops
					// this row.
					monitoredDevice.DeviceType=(DeviceTypeEnum)Enum.Parse(typeof(DeviceTypeEnum),SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["DeviceType"])));
					monitoredDevice.PingSource=(CheckSourceEnum)Enum.Parse(typeof(CheckSourceEnum),SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PingSource"])));
					monitoredDevice.LastPing=SIn.DateT(Convert.ToString(dataTable.Rows[i]["LastPing"]));
					monitoredDevice.LastGoodPing=SIn.DateT(Convert.ToString(dataTable.Rows[i]["LastGoodPing"]));
					monitoredDevice.TroubleshootingSteps=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["TroubleshootingSteps"]));
					monitoredDevice.Priority=(HeadmasterPriority)Enum.Parse(typeof(HeadmasterPriority), SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Priority"])));
					monitoredDevice.ResponsibleEmployee=Convert.ToInt64(dataTable.Rows[i]["ResponsibleEmployee"]);
					monitoredDevice.StatusUpdate=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["StatusUpdate"]));
					monitoredDevice.StatusUpdateTime=SIn.DateT(Convert.ToString(dataTable.Rows[i]["StatusUpdateTime"]));
					// The device is added only after every column converts; a missing column or
					// bad value skips the add.
					listMonitoredDevices.Add(monitoredDevice);
				}
				catch {
				}
			}
			return listMonitoredDevices;
		}

		///<summary>Converts the passed in list of MonitoredDevices into a DataTable.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.MonitoredDevice> listMonitoredDevices,string tableName="") {
			// Both null and empty fall back to the default table name.
			if(string.IsNullOrEmpty(tableName)){
				tableName="MonitoredDevice";
			}
			DataTable table= new DataTable(tableName);
			// Columns are added without a type, so they default to string. Their order must match
			// the object array below, because Rows.Add assigns values by position.
			table.Columns.Add("MonitoredDeviceNum");
			table.Columns.Add("DeviceName");
			table.Columns.Add("IpAddress");
			table.Columns.Add("DeviceType");
			table.Columns.Add("PingSource");
			table.Columns.Add("LastPing");
			table.Columns.Add("LastGoodPing");
			table.Columns.Add("TroubleshootingSteps");
			table.Columns.Add("Priority");
			table.Columns.Add("ResponsibleEmployee");
			table.Columns.Add("StatusUpdate");
			table.Columns.Add("StatusUpdateTime");
			foreach(CalmeFen.TableTypes.MonitoredDevice monitoreddevice in listMonitoredDevices) {
				table.Rows.Add(new object[] {
					SOut.Long(monitoreddevice.MonitoredDeviceNum),
					monitoreddevice.DeviceName,
					monitoreddevice.IpAddress,
					monitoreddevice.DeviceType.ToString(),
					monitoreddevice.PingSource.ToString(),
					SOut.DateT(monitoreddevice.LastPing,false),
					SOut.DateT(monitoreddevice.LastGoodPing,false),
					monitoreddevice.TroubleshootingSteps,
					monitoreddevice.Priority.ToString(),
					SOut.Long(monitoreddevice.ResponsibleEmployee),
					monitoreddevice.StatusUpdate,
					SOut.DateT(monitoreddevice.StatusUpdateTime,false),
				});
			}
			return table;
		}
		#endregion
	}
}
