/*
 * Converts monitored-service records between a hand-built XML string, the rows of a query's
 * DataTable and a new DataTable built from a list. Serialize and Deserialize form a pair:
 * Serialize writes one child element per field under a MonitoredServiceHM root, with enums as
 * ordinals and dates in a fixed pattern, and Deserialize reads those elements back by name using
 * the matching conversions. FromDataTable and ListToTable tie the same fields to columns of the
 * same names. Every method is static and none keeps state between calls.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Data;
using System.Collections.Generic;
using CalmeFen.Extensions;

namespace CalmeFen.Serializing {
	public class MonitoredServiceHM {
		#region Methods - Static
		public static string Serialize(CalmeFen.TableTypes.MonitoredServiceHM monitoredservicehm){
			#region Verbatim
			#endregion Verbatim
			#region Main
			StringBuilder stringBuilderResult=new StringBuilder();
			// A null record becomes the single empty element <nullvalue/>, which Deserialize turns
			// back into null because the root it reads is then an empty element.
			if(monitoredservicehm is null) {
				stringBuilderResult.Append(@"<nullvalue/>");
				return stringBuilderResult.ToString();
			}
			stringBuilderResult.Append(@"<MonitoredServiceHM>");
			// Enums are written as ordinal numbers through ToOrdinalFromEnum, and Deserialize maps
			// them back with ToEnumFromOrdinal of a named enum type, so each element must use the
			// same enum on both sides.
			stringBuilderResult.Append(@"<ServiceType>").Append(monitoredservicehm.ServiceType.ToOrdinalFromEnum()).Append(@"</ServiceType>");
			// Free-text fields go through EscapeForXml because they are appended straight into
			// markup; Deserialize applies ReplaceEscapes to the text it reads back.
			stringBuilderResult.Append(@"<WebPage>").Append(SerializeStringEscapes.EscapeForXml(monitoredservicehm.WebPage)).Append(@"</WebPage>");
			// PrimaryKey is a number, so it is appended without escaping.
			stringBuilderResult.Append(@"<PrimaryKey>").Append(monitoredservicehm.PrimaryKey).Append(@"</PrimaryKey>");
			stringBuilderResult.Append(@"<Name>").Append(SerializeStringEscapes.EscapeForXml(monitoredservicehm.Name)).Append(@"</Name>");
			stringBuilderResult.Append(@"<Status>").Append(monitoredservicehm.Status.ToOrdinalFromEnum()).Append(@"</Status>");
			stringBuilderResult.Append(@"<CheckSource>").Append(monitoredservicehm.CheckSource.ToOrdinalFromEnum()).Append(@"</CheckSource>");
			stringBuilderResult.Append(@"<ErrorDesc>").Append(SerializeStringEscapes.EscapeForXml(monitoredservicehm.ErrorDesc)).Append(@"</ErrorDesc>");
			// The pattern yyyyMMdd HH:mm:ss keeps whole seconds only, so fractional seconds are
			// lost on a round trip; Deserialize parses with the identical pattern, so the two must
			// change together.
			stringBuilderResult.Append(@"<LastGoodCheck>").Append(monitoredservicehm.LastGoodCheck.ToString(@"yyyyMMdd HH:mm:ss")).Append(@"</LastGoodCheck>");
			stringBuilderResult.Append(@"<TroubleshootingSteps>").Append(SerializeStringEscapes.EscapeForXml(monitoredservicehm.TroubleshootingSteps)).Append(@"</TroubleshootingSteps>");
			stringBuilderResult.Append(@"<ResponsibleEmployee>").Append(SerializeStringEscapes.EscapeForXml(monitoredservicehm.ResponsibleEmployee)).Append(@"</ResponsibleEmployee>");
			stringBuilderResult.Append(@"<StatusUpdate>").Append(SerializeStringEscapes.EscapeForXml(monitoredservicehm.StatusUpdate)).Append(@"</StatusUpdate>");
			stringBuilderResult.Append(@"<StatusUpdateTime>").Append(monitoredservicehm.StatusUpdateTime.ToString(@"yyyyMMdd HH:mm:ss")).Append(@"</StatusUpdateTime>");
			stringBuilderResult.Append(@"<Priority>").Append(monitoredservicehm.Priority.ToOrdinalFromEnum()).Append(@"</Priority>");
			// Deserialize matches elements by name, so the order written here is not required for
			// reading back.
			stringBuilderResult.Append(@"</MonitoredServiceHM>");
			return stringBuilderResult.ToString();
			#endregion Main
		}

		///<summary>Deserializes xml to an instance of this type.</summary>
		public static CalmeFen.TableTypes.MonitoredServiceHM Deserialize(string xml){
			#region Verbatim
			#endregion Verbatim
			#region Main
			CalmeFen.TableTypes.MonitoredServiceHM monitoredservicehm=new CalmeFen.TableTypes.MonitoredServiceHM();
			using(XmlReader xmlReader=XmlReader.Create(new StringReader(xml))) {
				// MoveToContent skips any declaration or whitespace and stops on the root element.
				xmlReader.MoveToContent();
				// An empty root such as <nullvalue/> carries no fields, so null is returned
				// instead of a default-filled record.
				if(xmlReader.IsEmptyElement) {
					return null;
				}
				// Each pass advances one node, and only start elements are acted on; text nodes
				// and end tags fall through to the next Read.
				while(xmlReader.Read()) {
					#region Switch
					if(xmlReader.IsStartElement()) {
						string elementName=xmlReader.Name;
						// The element's name is saved before this Read moves the reader onto the
						// element's text, which ReadContentAsString then consumes.
						xmlReader.Read();
						// Names not listed here are skipped without error, and any field whose
						// element is absent keeps the value the new record started with.
						switch(elementName) {
							#region Fields
							case @"ServiceType":
							// Text that Convert.ToInt32 cannot parse throws, and nothing in this
							// method catches it, so one bad field fails the whole call.
							monitoredservicehm.ServiceType=Convert.ToInt32(xmlReader.ReadContentAsString()).ToEnumFromOrdinal<ServiceTypeEnum>();
							break;
							case @"WebPage":
							monitoredservicehm.WebPage=SerializeStringEscapes.ReplaceEscapes(xmlReader.ReadContentAsString());
							break;
							case @"PrimaryKey":
							monitoredservicehm.PrimaryKey=Convert.ToInt64(xmlReader.ReadContentAsString());
							break;
							case @"Name":
							monitoredservicehm.Name=SerializeStringEscapes.ReplaceEscapes(xmlReader.ReadContentAsString());
							break;
							case @"Status":
							monitoredservicehm.Status=Convert.ToInt32(xmlReader.ReadContentAsString()).ToEnumFromOrdinal<MonitoredStatusEnum>();
							break;
							case @"CheckSource":
							monitoredservicehm.CheckSource=Convert.ToInt32(xmlReader.ReadContentAsString()).ToEnumFromOrdinal<CheckSourceEnum>();
							break;
							case @"ErrorDesc":
							monitoredservicehm.ErrorDesc=SerializeStringEscapes.ReplaceEscapes(xmlReader.ReadContentAsString());
							break;
							case @"LastGoodCheck":
							// ParseExact with a null provider uses the current culture; text not
							// matching the pattern throws FormatException.
							monitoredservicehm.LastGoodCheck=DateTime.ParseExact(xmlReader.ReadContentAsString(),@"yyyyMMdd HH:mm:ss",null);
							break;
							case @"TroubleshootingSteps":
							monitoredservicehm.TroubleshootingSteps=SerializeStringEscapes.ReplaceEscapes(xmlReader.ReadContentAsString());
							break;
							case @"ResponsibleEmployee":
							monitoredservicehm.ResponsibleEmployee=SerializeStringEscapes.ReplaceEscapes(xmlReader.ReadContentAsString());
							break;
							case @"StatusUpdate":
							monitoredservicehm.StatusUpdate=SerializeStringEscapes.ReplaceEscapes(xmlReader.ReadContentAsString());
							break;
							case @"StatusUpdateTime":
							monitoredservicehm.StatusUpdateTime=DateTime.ParseExact(xmlReader.ReadContentAsString(),@"yyyyMMdd HH:mm:ss",null);
							break;
							case @"Priority":
							monitoredservicehm.Priority=Convert.ToInt32(xmlReader.ReadContentAsString()).ToEnumFromOrdinal<HeadmasterPriority>();
							break;
							#endregion Fields
						}
					}
					#endregion Switch
				}
			}
			return monitoredservicehm;
			#endregion Main
		}

		///<summary>Create a list of ODDataTypes from a DataTable that was returned from a query.</summary>
		public static List<CalmeFen.TableTypes.MonitoredServiceHM> FromDataTable(System.Data.DataTable dataTable){
			#region Verbatim
			#endregion Verbatim
			#region Main
			List<CalmeFen.TableTypes.MonitoredServiceHM> listMonitoredServiceHM=new List<CalmeFen.TableTypes.MonitoredServiceHM>();
			// A null dataTable throws here, outside the per-row try block.
			for(int i=0;i<dataTable.Rows.Count;i++){
				// Each row is built inside its own try block; if a column is missing or any
				// conversion throws, the catch drops that row and moves on, so the result can hold
				// fewer records than the table has rows, with the rest kept in table order.
				try {
					CalmeFen.TableTypes.MonitoredServiceHM monitoredservicehm=new CalmeFen.TableTypes.MonitoredServiceHM();
					// Columns are looked up by name, so their position in the table does not
					// matter.
					monitoredservicehm.ServiceType=Convert.ToInt32(dataTable.Rows[i][@"ServiceType"]).ToEnumFromOrdinal<ServiceTypeEnum>();
					monitoredservicehm.WebPage=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i][@"WebPage"]));
					monitoredservicehm.PrimaryKey=Convert.ToInt64(dataTable.Rows[i][@"PrimaryKey"]);
					monitoredservicehm.Name=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i][@"Name"]));
					monitoredservicehm.Status=Convert.ToInt32(dataTable.Rows[i][@"Status"]).ToEnumFromOrdinal<MonitoredStatusEnum>();
					monitoredservicehm.CheckSource=Convert.ToInt32(dataTable.Rows[i][@"CheckSource"]).ToEnumFromOrdinal<CheckSourceEnum>();
					monitoredservicehm.ErrorDesc=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i][@"ErrorDesc"]));
					// Dates arrive as strings and are converted through
					// DataConnectionBase.SIn.DateT, not through the fixed pattern Serialize uses.
					monitoredservicehm.LastGoodCheck=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i][@"LastGoodCheck"]));
					monitoredservicehm.TroubleshootingSteps=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i][@"TroubleshootingSteps"]));
					monitoredservicehm.ResponsibleEmployee=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i][@"ResponsibleEmployee"]));
					monitoredservicehm.StatusUpdate=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i][@"StatusUpdate"]));
					monitoredservicehm.StatusUpdateTime=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i][@"StatusUpdateTime"]));
					monitoredservicehm.Priority=Convert.ToInt32(dataTable.Rows[i][@"Priority"]).ToEnumFromOrdinal<HeadmasterPriority>();
					listMonitoredServiceHM.Add(monitoredservicehm);
				}
				catch {

				}
			}
			return listMonitoredServiceHM;
			#endregion Main
		}

		///<summary>Converts a list of MonitoredServiceHM into a DataTable.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.MonitoredServiceHM> listMonitoredServiceHMs,string tableName=""){
			#region Verbatim
			#endregion Verbatim
			#region Main
			// A null or empty tableName falls back to MonitoredServiceHM.
			if(String.IsNullOrEmpty(tableName)) {
				tableName=@"MonitoredServiceHM";
			}
			DataTable dataTable=new DataTable(tableName);
			// Columns are added without a type, which gives string columns by the DataTable
			// default.
			dataTable.Columns.Add(@"ServiceType");
			dataTable.Columns.Add(@"WebPage");
			dataTable.Columns.Add(@"PrimaryKey");
			dataTable.Columns.Add(@"Name");
			dataTable.Columns.Add(@"Status");
			dataTable.Columns.Add(@"CheckSource");
			dataTable.Columns.Add(@"ErrorDesc");
			dataTable.Columns.Add(@"LastGoodCheck");
			dataTable.Columns.Add(@"TroubleshootingSteps");
			dataTable.Columns.Add(@"ResponsibleEmployee");
			dataTable.Columns.Add(@"StatusUpdate");
			dataTable.Columns.Add(@"StatusUpdateTime");
			dataTable.Columns.Add(@"Priority");
			// A null list throws here; an empty list yields a table with all columns and no rows.
			foreach(CalmeFen.TableTypes.MonitoredServiceHM monitoredservicehm in listMonitoredServiceHMs) {
				// Rows.Add fills columns by position, so this array must stay in the same order as
				// the columns added above; the text fields go in as they are, without the
				// EscapeForXml step Serialize applies.
				dataTable.Rows.Add(new object[] {
					DataConnectionBase.SOut.Int(monitoredservicehm.ServiceType.ToOrdinalFromEnum()),
					monitoredservicehm.WebPage,
					DataConnectionBase.SOut.Long(monitoredservicehm.PrimaryKey),
					monitoredservicehm.Name,
					DataConnectionBase.SOut.Int(monitoredservicehm.Status.ToOrdinalFromEnum()),
					DataConnectionBase.SOut.Int(monitoredservicehm.CheckSource.ToOrdinalFromEnum()),
					monitoredservicehm.ErrorDesc,
					DataConnectionBase.SOut.DateT(monitoredservicehm.LastGoodCheck,false),
					monitoredservicehm.TroubleshootingSteps,
					monitoredservicehm.ResponsibleEmployee,
					monitoredservicehm.StatusUpdate,
					DataConnectionBase.SOut.DateT(monitoredservicehm.StatusUpdateTime,false),
					DataConnectionBase.SOut.Int(monitoredservicehm.Priority.ToOrdinalFromEnum())
				});
			}
			return dataTable;
			#endregion Main
		}
		#endregion Methods
	}
}
