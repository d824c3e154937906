/*
 * Converts MonitoredService records to and from two forms: an XML string and a DataTable.
 * Serialize writes each field as a child element of a monitoredservice root, escaping text and
 * writing dates as yyyy-MM-dd HH:mm:ss. Deserialize matches those same element names to rebuild a
 * new object, so the two methods must change together when a field is added. FromDataTable and
 * ListToTable use a flat table of sixteen columns that leaves out ListUrls, LastStatus and
 * ResponsibleEmployeeName, so those three fields survive only the XML path. The methods are static
 * and share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using DataConnectionBase;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing{
	/// <summary>
	/// Holds only static helpers. Because the class has the same name as the record type, the
	/// record is always written with its full namespace.
	/// </summary>
	public class MonitoredService {
		
		/// <summary>
		/// A null record gives a self-closing root, which Deserialize turns back into null.
		/// Otherwise the elements are written in a fixed order, but Deserialize matches them by
		/// name, not by position.
		/// </summary>
		public static string Serialize(CalmeFen.TableTypes.MonitoredService monitoredservice) {
			StringBuilder strbuild=new StringBuilder();
			if(monitoredservice==null){
				strbuild.Append("<monitoredservice/>");
				return strbuild.ToString();
			}
			strbuild.Append("<monitoredservice>");
			// Numeric fields are appended without escaping, because digits need none.
			strbuild.Append("<MonitoredServiceNum>").Append(monitoredservice.MonitoredServiceNum).Append("</MonitoredServiceNum>");
			strbuild.Append("<ServiceName>").Append(SerializeStringEscapes.EscapeForXml(monitoredservice.ServiceName)).Append("</ServiceName>");
			// Enums are written by name through ToString. A value outside the defined members is
			// written as digits, which Enum.Parse in Deserialize also accepts.
			strbuild.Append("<ServiceType>")
				.Append(SerializeStringEscapes.EscapeForXml(monitoredservice.ServiceType.ToString()))
				.Append("</ServiceType>");
			strbuild.Append("<CheckSource>")
				.Append(SerializeStringEscapes.EscapeForXml(monitoredservice.CheckSource.ToString()))
				.Append("</CheckSource>");
			// This pattern drops fractional seconds, so a round trip loses sub-second precision.
			// It must stay identical to the ParseExact pattern in Deserialize.
			strbuild.Append("<LastCheck>").Append(monitoredservice.LastCheck.ToString("yyyy-MM-dd HH:mm:ss")).Append("</LastCheck>");
			strbuild.Append("<LastGoodCheck>").Append(monitoredservice.LastGoodCheck.ToString("yyyy-MM-dd HH:mm:ss")).Append("</LastGoodCheck>");
			strbuild.Append("<WebPage>").Append(SerializeStringEscapes.EscapeForXml(monitoredservice.WebPage)).Append("</WebPage>");
			strbuild.Append("<MySQLServer>").Append(SerializeStringEscapes.EscapeForXml(monitoredservice.MySQLServer)).Append("</MySQLServer>");
			strbuild.Append("<MySQLDatabase>").Append(SerializeStringEscapes.EscapeForXml(monitoredservice.MySQLDatabase)).Append("</MySQLDatabase>");
			strbuild.Append("<MySQLUser>").Append(SerializeStringEscapes.EscapeForXml(monitoredservice.MySQLUser)).Append("</MySQLUser>");
			strbuild.Append("<MySQLPasswordObf>").Append(SerializeStringEscapes.EscapeForXml(monitoredservice.MySQLPasswordObf)).Append("</MySQLPasswordObf>");
			// The list is nested as the markup that SerializeList produces, not as escaped text.
			strbuild.Append("<ListUrls>").Append(aaGeneralTypes.SerializeList<String>(monitoredservice.ListUrls)).Append("</ListUrls>");
			strbuild.Append("<TroubleshootingSteps>")
				.Append(SerializeStringEscapes.EscapeForXml(monitoredservice.TroubleshootingSteps))
				.Append("</TroubleshootingSteps>");
			strbuild.Append("<Priority>")
				.Append(SerializeStringEscapes.EscapeForXml(monitoredservice.Priority.ToString()))
				.Append("</Priority>");
			strbuild.Append("<ResponsibleEmployee>").Append(monitoredservice.ResponsibleEmployee).Append("</ResponsibleEmployee>");
			strbuild.Append("<StatusUpdate>").Append(SerializeStringEscapes.EscapeForXml(monitoredservice.StatusUpdate)).Append("</StatusUpdate>");
			strbuild.Append("<StatusUpdateTime>")
				.Append(monitoredservice.StatusUpdateTime.ToString("yyyy-MM-dd HH:mm:ss"))
				.Append("</StatusUpdateTime>");
			// LastStatus is nested as the full XML that MonitoredStatus.Serialize returns.
			// Deserialize reads it back as a whole with ReadOuterXml.
			strbuild.Append("<LastStatus>").Append(MonitoredStatus.Serialize(monitoredservice.LastStatus)).Append("</LastStatus>");
			strbuild.Append("<ResponsibleEmployeeName>")
				.Append(SerializeStringEscapes.EscapeForXml(monitoredservice.ResponsibleEmployeeName))
				.Append("</ResponsibleEmployeeName>");
			strbuild.Append("</monitoredservice>");
			return strbuild.ToString();
		}
		
		///<summary>Returns null if xml is empty.</summary>
		public static CalmeFen.TableTypes.MonitoredService Deserialize(string xml) {
			// The object is created before parsing, so any element missing from the XML leaves
			// that field at its default value.
			CalmeFen.TableTypes.MonitoredService monitoredservice=new CalmeFen.TableTypes.MonitoredService();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// Skips any declaration and whitespace so that the reader sits on the root
				// element.
				reader.MoveToContent();
				// Only a self-closing root tag, as Serialize writes for null, counts as empty.
				if(reader.IsEmptyElement) {//empty tag <MonitoredService/>
					return null;
				}
				// Visits every node, but acts only on start elements. Element names that no case
				// matches fall through the switch and are ignored.
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string elementName=reader.Name;
						// Steps from the start tag onto its content, so ReadContentAsString below
						// reads the element's text.
						reader.Read();
						switch(elementName) {
							case "MonitoredServiceNum":
								// Convert.ToInt64 throws on non-numeric text. Nothing here catches
								// that exception, so it leaves Deserialize.
								monitoredservice.MonitoredServiceNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "ServiceName":
								monitoredservice.ServiceName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "ServiceType":
								monitoredservice.ServiceType=(ServiceTypeEnum)Enum.Parse(typeof(ServiceTypeEnum),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));
								break;
							case "CheckSource":
								monitoredservice.CheckSource=(CheckSourceEnum)Enum.Parse(typeof(CheckSourceEnum),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));
								break;
							case "LastCheck":
								monitoredservice.LastCheck=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
								break;
							case "LastGoodCheck":
								monitoredservice.LastGoodCheck=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
								break;
							case "WebPage":
								monitoredservice.WebPage=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "MySQLServer":
								monitoredservice.MySQLServer=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "MySQLDatabase":
								monitoredservice.MySQLDatabase=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "MySQLUser":
								monitoredservice.MySQLUser=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "MySQLPasswordObf":
								monitoredservice.MySQLPasswordObf=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "ListUrls":
								// The reader now sits on the first child of ListUrls. ReadOuterXml
								// returns that child and moves past it, so its inner elements
								// never reach this switch.
								monitoredservice.ListUrls=aaGeneralTypes.DeserializeList<String>(reader.ReadOuterXml());
								break;
							case "TroubleshootingSteps":
								monitoredservice.TroubleshootingSteps=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "Priority":
								// The text must name a member of HeadmasterPriority or be numeric;
								// otherwise Enum.Parse throws.
								monitoredservice.Priority=(HeadmasterPriority)Enum.Parse(typeof(HeadmasterPriority),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));
								break;
							case "ResponsibleEmployee":
								monitoredservice.ResponsibleEmployee=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "StatusUpdate":
								monitoredservice.StatusUpdate=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "StatusUpdateTime":
								monitoredservice.StatusUpdateTime=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
								break;
							case "LastStatus":
								// Consumes the nested status markup the same way as ListUrls, so
								// its child element names cannot overwrite fields of this record.
								monitoredservice.LastStatus=MonitoredStatus.Deserialize(reader.ReadOuterXml());
								break;
							case "ResponsibleEmployeeName":
								monitoredservice.ResponsibleEmployeeName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
						}
					}
				}
			}
			// Any root that is not self-closing yields an object, even when none of its children
			// matched a case.
			return monitoredservice;
		}

		/// <summary>
		/// Builds one record per row. A row with a missing column, a non-numeric number or an
		/// unknown enum name throws inside the try and is silently dropped, so the list can be
		/// shorter than Rows.Count.
		/// </summary>
		public static List<CalmeFen.TableTypes.MonitoredService> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.MonitoredService> ListMonitoredServices=new List<CalmeFen.TableTypes.MonitoredService>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					CalmeFen.TableTypes.MonitoredService ms=new CalmeFen.TableTypes.MonitoredService();
					ms.MonitoredServiceNum=Convert.ToInt64(dataTable.Rows[i]["MonitoredServiceNum"]);
					ms.ServiceName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ServiceName"]));
					// Enum columns are expected to hold member names, as ListToTable writes them
					// with ToString.
					ms.ServiceType=(ServiceTypeEnum)Enum.Parse(typeof(ServiceTypeEnum),SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ServiceType"])));
					ms.CheckSource=(CheckSourceEnum)Enum.Parse(typeof(CheckSourceEnum),SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CheckSource"])));
					// Dates go through SIn.DateT rather than the fixed ParseExact pattern used for
					// XML.
					ms.LastCheck=SIn.DateT(Convert.ToString(dataTable.Rows[i]["LastCheck"]));
					ms.LastGoodCheck=SIn.DateT(Convert.ToString(dataTable.Rows[i]["LastGoodCheck"]));
					ms.WebPage=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["WebPage"]));
					ms.MySQLServer=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MySQLServer"]));
					ms.MySQLDatabase=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MySQLDatabase"]));
					ms.MySQLUser=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MySQLUser"]));
					ms.MySQLPasswordObf=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MySQLPasswordObf"]));
					ms.TroubleshootingSteps=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["TroubleshootingSteps"]));
					ms.Priority=(HeadmasterPriority)Enum.Parse(typeof(HeadmasterPriority),SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Priority"])));
					ms.ResponsibleEmployee=Convert.ToInt64(dataTable.Rows[i]["ResponsibleEmployee"]);
					ms.StatusUpdate=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["StatusUpdate"]));
					ms.StatusUpdateTime=SIn.DateT(Convert.ToString(dataTable.Rows[i]["StatusUpdateTime"]));
					ListMonitoredServices.Add(ms);
				}
				catch {
				}
			}
			return ListMonitoredServices;
		}

		/// <summary>
		/// An empty or null tableName falls back to "MonitoredService". Columns added by name alone
		/// get the default string type.
		/// </summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.MonitoredService> listMonitoredServices,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="MonitoredService";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("MonitoredServiceNum");
			table.Columns.Add("ServiceName");
			table.Columns.Add("ServiceType");
			table.Columns.Add("CheckSource");
			table.Columns.Add("LastCheck");
			table.Columns.Add("LastGoodCheck");
			table.Columns.Add("WebPage");
			table.Columns.Add("MySQLServer");
			table.Columns.Add("MySQLDatabase");
			table.Columns.Add("MySQLUser");
			table.Columns.Add("MySQLPasswordObf");
			table.Columns.Add("TroubleshootingSteps");
			table.Columns.Add("Priority");
			table.Columns.Add("ResponsibleEmployee");
			table.Columns.Add("StatusUpdate");
			table.Columns.Add("StatusUpdateTime");
			foreach(CalmeFen.TableTypes.MonitoredService ms in listMonitoredServices) {
				// The values in this array must stay in the same order as the columns added above.
				// Enums are stored by name so that FromDataTable can read them back with
				// Enum.Parse.
				table.Rows.Add(new object[] { SOut.Long(ms.MonitoredServiceNum),ms.ServiceName,ms.ServiceType.ToString(),ms.CheckSource.ToString(),SOut.DateT(ms.LastCheck,false),
					SOut.DateT(ms.LastGoodCheck,false),ms.WebPage,ms.MySQLServer,ms.MySQLDatabase,ms.MySQLUser,ms.MySQLPasswordObf,ms.TroubleshootingSteps,
					ms.Priority.ToString(),SOut.Long(ms.ResponsibleEmployee),ms.StatusUpdate,SOut.DateT(ms.StatusUpdateTime,false) });
			}
			return table;
		}
	}
}
