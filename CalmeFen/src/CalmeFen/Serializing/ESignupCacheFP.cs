/*
 * Converts ESignupCacheFP objects to and from an XML string and a DataTable. Serialize writes a
 * fixed set of child elements, with booleans as 1/0, enums as ordinals, dates in fixed formats and
 * the two nested lists through aaGeneralTypes.SerializeList. Deserialize reads those elements back
 * by name, so their order does not matter. FromDataTable and ListToTable handle the table form,
 * where each nested list is kept as one serialized string per column. Each writer has a matching
 * reader here, so a change to a format, an ordinal conversion or a column name must be made on
 * both sides.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using DataConnectionBase;
using CalmeFen.Extensions;
using CalmeFen.TableTypes;
using WeldaNex;

namespace CalmeFen.Serializing {
	public class ESignupCacheFP {
		///<summary>Serializes this object and all child objects in XML.</summary>
		public static string Serialize(TableTypes.ESignupCacheFP esignupcachefp) {
			//No need to check RemotingRole; no call to db.
			StringBuilder stringBuilder=new StringBuilder();
			// A null object is written as a self-closing root element, which Deserialize turns
			// back into null.
			if(esignupcachefp==null) {
				stringBuilder.Append("<ESignupCacheFP />");
				return stringBuilder.ToString();
			}
			stringBuilder.Append("<ESignupCacheFP>");
			stringBuilder.Append("<RegistrationKeyNum>").Append(esignupcachefp.RegistrationKeyNum).Append("</RegistrationKeyNum>");
			// Booleans go out as 1 or 0, and Deserialize treats any text other than "0" as true.
			stringBuilder.Append("<IsResellerCustomer>").Append(esignupcachefp.IsResellerCustomer?1:0).Append("</IsResellerCustomer>");
			stringBuilder.Append("<IsOnSupport>").Append(esignupcachefp.IsOnSupport?1:0).Append("</IsOnSupport>");
			stringBuilder.Append("<IsForeign>").Append(esignupcachefp.IsForeign?1:0).Append("</IsForeign>");
			stringBuilder.Append("<HasClinics>").Append(esignupcachefp.HasClinics?1:0).Append("</HasClinics>");
			// ProgramVersion is the only free-text field, so it is the only one escaped here;
			// Deserialize undoes this with ReplaceEscapes.
			stringBuilder.Append("<ProgramVersion>").Append(SerializeStringEscapes.EscapeForXml(esignupcachefp.ProgramVersion)).Append("</ProgramVersion>");
			// Enums are written as ordinals, and Deserialize reads them back with
			// ToEnumFromOrdinal for the same enum type.
			stringBuilder.Append("<Legacy>").Append(CalmeFen.Extensions.WebCoreExtensions.ToOrdinalFromEnum(esignupcachefp.Legacy)).Append("</Legacy>");
			// This format has no fractional seconds, so sub-second precision is lost. For example,
			// 2:05:09.750 PM becomes "…14:05:09". It must match the ParseExact format in
			// Deserialize.
			stringBuilder.Append("<LastHeartbeat>").Append(esignupcachefp.LastHeartbeat.ToString("yyyy-MM-dd HH:mm:ss")).Append("</LastHeartbeat>");
			stringBuilder.Append("<ListenerType>").Append(CalmeFen.Extensions.WebCoreExtensions.ToOrdinalFromEnum(esignupcachefp.ListenerType)).Append("</ListenerType>");
			// The nested list markup is appended inside the wrapper element without escaping, so
			// Deserialize can read it as child XML.
			stringBuilder.Append("<ListESignupClinics>").Append(aaGeneralTypes.SerializeList(esignupcachefp.ListESignupClinics)).Append("</ListESignupClinics>");
			stringBuilder.Append("<CountryCodesAllowed>").Append(aaGeneralTypes.SerializeList(esignupcachefp.CountryCodesAllowed)).Append("</CountryCodesAllowed>");
			stringBuilder.Append("<PermissionLevel>").Append(CalmeFen.Extensions.WebCoreExtensions.ToOrdinalFromEnum(esignupcachefp.PermissionLevel)).Append("</PermissionLevel>");
			// Only the date is kept; any time of day on DateNextBill is dropped.
			stringBuilder.Append("<DateNextBill>").Append(esignupcachefp.DateNextBill.ToString("yyyy-MM-dd")).Append("</DateNextBill>");
			stringBuilder.Append("<HasOrphanedEServices>").Append(esignupcachefp.HasOrphanedEServices?1:0).Append("</HasOrphanedEServices>");
			stringBuilder.Append("</ESignupCacheFP>");
			return stringBuilder.ToString();
		}

		///<summary>Deserializes XML into an object using XmlReader.</summary>
		public static TableTypes.ESignupCacheFP Deserialize(string xml){
			//No need to check RemotingRole; no call to db.
			TableTypes.ESignupCacheFP esignupcachefp=new TableTypes.ESignupCacheFP();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// Skips any declaration or leading whitespace so the reader sits on the root
				// element.
				reader.MoveToContent();
				// This matches the empty form Serialize writes for null.
				if(reader.IsEmptyElement) {//<ESignupCacheFP/>
					return null;
				}
				while(reader.Read()) {
					// Closing tags and other nodes that are not start elements are skipped.
					if(!reader.IsStartElement()) {
						continue;
					}
					// The name must be captured before the Read below moves the reader off the
					// element onto its content.
					string field=reader.Name;
					reader.Read();
					// Unrecognized element names match no case and are ignored. Fields that never
					// appear keep the values set by the constructor.
					switch(field) {
						case "RegistrationKeyNum":
							esignupcachefp.RegistrationKeyNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "IsResellerCustomer":
							// Any text other than "0", including unexpected values, becomes true.
							esignupcachefp.IsResellerCustomer=reader.ReadContentAsString()!="0";
							break;
						case "IsOnSupport":
							esignupcachefp.IsOnSupport=reader.ReadContentAsString()!="0";
							break;
						case "IsForeign":
							esignupcachefp.IsForeign=reader.ReadContentAsString()!="0";
							break;
						case "HasClinics":
							esignupcachefp.HasClinics=reader.ReadContentAsString()!="0";
							break;
						case "ProgramVersion":
							esignupcachefp.ProgramVersion=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "Legacy":
							esignupcachefp.Legacy=CalmeFen.Extensions.WebCoreExtensions.ToEnumFromOrdinal<EServiceLegacy>(Convert.ToInt32(reader.ReadContentAsString()));
							break;
						case "LastHeartbeat":
							// The text must match the Serialize format exactly, or ParseExact
							// throws, and nothing in this method catches it.
							esignupcachefp.LastHeartbeat=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
							break;
						case "ListenerType":
							esignupcachefp.ListenerType=CalmeFen.Extensions.WebCoreExtensions.ToEnumFromOrdinal<WeldaNex.ListenerServiceType>(Convert.ToInt32(reader.ReadContentAsString()));
							break;
						case "ListESignupClinics":
							// The reader is now on the markup SerializeList wrote inside the
							// wrapper. ReadOuterXml hands that markup to DeserializeList and
							// advances past it.
							esignupcachefp.ListESignupClinics=aaGeneralTypes.DeserializeList<CalmeFen.TableTypes.ESignupClinicFP>(reader.ReadOuterXml());
							break;
						case "CountryCodesAllowed":
							esignupcachefp.CountryCodesAllowed=aaGeneralTypes.DeserializeList<CalmeFen.TableTypes.CountryCodeFP>(reader.ReadOuterXml());
							break;
						case "PermissionLevel":
							esignupcachefp.PermissionLevel=CalmeFen.Extensions.WebCoreExtensions.ToEnumFromOrdinal<WeldaNex.SignupPortalPermission>(Convert.ToInt32(reader.ReadContentAsString()));
							break;
						case "DateNextBill":
							esignupcachefp.DateNextBill=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd",null);
							break;
						case "HasOrphanedEServices":
							esignupcachefp.HasOrphanedEServices=reader.ReadContentAsString()!="0";
							break;
					}//end switch
				}//end while xmlR.Read
			}//end using
			// An object is returned even if no known element was found, with every field at its
			// constructor default.
			return esignupcachefp;
		}

		///<summary>Fills a list of objects from the passed in dataTable.</summary>
		public static List<TableTypes.ESignupCacheFP> FromDataTable(DataTable dataTable) {
			List<TableTypes.ESignupCacheFP> listESignupCacheFPs=new List<TableTypes.ESignupCacheFP>();
			// Each row is converted on its own, so one bad row does not stop the others.
			for(int i=0;i<dataTable.Rows.Count;i++){
				// Any conversion failure in a row drops that row silently through the empty catch.
				// The returned list can therefore be shorter than the table.
				try {
					TableTypes.ESignupCacheFP esignupcachefp=new TableTypes.ESignupCacheFP();
					esignupcachefp.RegistrationKeyNum=Convert.ToInt64(dataTable.Rows[i]["RegistrationKeyNum"]);
					// The value goes through Int16 first, so 0 gives false and any other number
					// gives true. A value that cannot convert to a number drops the row.
					esignupcachefp.IsResellerCustomer=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsResellerCustomer"]));
					esignupcachefp.IsOnSupport=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsOnSupport"]));
					esignupcachefp.IsForeign=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsForeign"]));
					esignupcachefp.HasClinics=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["HasClinics"]));
					esignupcachefp.ProgramVersion=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ProgramVersion"]));
					esignupcachefp.Legacy=CalmeFen.Extensions.WebCoreExtensions.ToEnumFromOrdinal<WeldaNex.EServiceLegacy>(Convert.ToInt32(dataTable.Rows[i]["Legacy"]));
					// The date columns are read as strings and parsed by SIn.DateT. ListToTable
					// writes them with SOut.DateT.
					esignupcachefp.LastHeartbeat=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["LastHeartbeat"]));
					esignupcachefp.ListenerType=CalmeFen.Extensions.WebCoreExtensions.ToEnumFromOrdinal<WeldaNex.ListenerServiceType>(Convert.ToInt32(dataTable.Rows[i]["ListenerType"]));
					// These columns hold the serialized list strings that ListToTable stores.
					esignupcachefp.ListESignupClinics=aaGeneralTypes.DeserializeList<CalmeFen.TableTypes.ESignupClinicFP>(dataTable.Rows[i]["ListESignupClinics"].ToString());
					esignupcachefp.CountryCodesAllowed=aaGeneralTypes.DeserializeList<CalmeFen.TableTypes.CountryCodeFP>(dataTable.Rows[i]["CountryCodesAllowed"].ToString());
					esignupcachefp.PermissionLevel=CalmeFen.Extensions.WebCoreExtensions.ToEnumFromOrdinal<WeldaNex.SignupPortalPermission>(Convert.ToInt32(dataTable.Rows[i]["PermissionLevel"]));
					esignupcachefp.DateNextBill=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateNextBill"]));
					esignupcachefp.HasOrphanedEServices=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["HasOrphanedEServices"]));
					listESignupCacheFPs.Add(esignupcachefp);
				}
				catch { }
			}
			return listESignupCacheFPs;
		}

		///<summary>Returns a DataTable representation of this list.</summary>
		public static DataTable ListToTable(List<TableTypes.ESignupCacheFP> listESignupCacheFPs,string tableName="") {
			// A null or empty name falls back to the class name.
			if(String.IsNullOrEmpty(tableName)) {
				tableName="ESignupCacheFP";
			}
			DataTable dataTable=new DataTable(tableName);
			// Columns are added without a type, so each is a string column. Their order must match
			// the positional values in Rows.Add below.
			dataTable.Columns.Add("RegistrationKeyNum");
			dataTable.Columns.Add("IsResellerCustomer");
			dataTable.Columns.Add("IsOnSupport");
			dataTable.Columns.Add("IsForeign");
			dataTable.Columns.Add("HasClinics");
			dataTable.Columns.Add("ProgramVersion");
			dataTable.Columns.Add("Legacy");
			dataTable.Columns.Add("LastHeartbeat");
			dataTable.Columns.Add("ListenerType");
			dataTable.Columns.Add("ListESignupClinics");
			dataTable.Columns.Add("CountryCodesAllowed");
			dataTable.Columns.Add("PermissionLevel");
			dataTable.Columns.Add("DateNextBill");
			dataTable.Columns.Add("HasOrphanedEServices");
			foreach(TableTypes.ESignupCacheFP esignupcachefp in listESignupCacheFPs) {
				// Values are positional and line up with the columns added above. FromDataTable
				// reads them back by column name, so a reordered column here breaks the table
				// silently.
				dataTable.Rows.Add(
					DataConnectionBase.SOut.Long(esignupcachefp.RegistrationKeyNum),
					DataConnectionBase.SOut.Bool(esignupcachefp.IsResellerCustomer),
					DataConnectionBase.SOut.Bool(esignupcachefp.IsOnSupport),
					DataConnectionBase.SOut.Bool(esignupcachefp.IsForeign),
					DataConnectionBase.SOut.Bool(esignupcachefp.HasClinics),
					esignupcachefp.ProgramVersion,
					DataConnectionBase.SOut.Int(CalmeFen.Extensions.WebCoreExtensions.ToOrdinalFromEnum(esignupcachefp.Legacy)),
					DataConnectionBase.SOut.DateT(esignupcachefp.LastHeartbeat,false),
					DataConnectionBase.SOut.Int(CalmeFen.Extensions.WebCoreExtensions.ToOrdinalFromEnum(esignupcachefp.ListenerType)),
					aaGeneralTypes.SerializeList(esignupcachefp.ListESignupClinics),
					aaGeneralTypes.SerializeList(esignupcachefp.CountryCodesAllowed),
					DataConnectionBase.SOut.Int(CalmeFen.Extensions.WebCoreExtensions.ToOrdinalFromEnum(esignupcachefp.PermissionLevel)),
					DataConnectionBase.SOut.DateT(esignupcachefp.DateNextBill,false),
					DataConnectionBase.SOut.Bool(esignupcachefp.HasOrphanedEServices)
				);
			}
			// An empty list gives a table with columns but no rows.
			return dataTable;
		}
	}
}
