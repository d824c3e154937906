/*
 * Converts TableTypes.MobileWebMW objects to and from an XML string, and to and from DataTable
 * rows. Serialize and ListToTable write each of the six list members through
 * aaGeneralTypes.SerializeList. Deserialize and FromDataTable read them back with DeserializeList,
 * typed per member. Element and column names equal the member names in every direction, so
 * renaming a member means changing all four methods. A null object is written as an empty element,
 * which Deserialize turns back into null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Xml;

namespace CalmeFen.Serializing{
	public class MobileWebMW{
		public MobileWebMW(){
		}

		public static string Serialize(TableTypes.MobileWebMW mobilewebmw) {
			StringBuilder stb = new StringBuilder();
			// A null object becomes a self-closing element, so Deserialize can tell it apart from
			// an object whose lists are empty.
			if(mobilewebmw==null) {
				stb.Append("<MobileWebMW />");
				return stb.ToString();
			}
			stb.Append("<MobileWebMW>");
			stb.Append("<ListConfirmationStatuses>").Append(aaGeneralTypes.SerializeList(mobilewebmw.ListConfirmationStatuses)).Append("</ListConfirmationStatuses>");
			stb.Append("<ListAppointmentTypes>").Append(aaGeneralTypes.SerializeList(mobilewebmw.ListAppointmentTypes)).Append("</ListAppointmentTypes>");
			stb.Append("<ListProviders>").Append(aaGeneralTypes.SerializeList(mobilewebmw.ListProviders)).Append("</ListProviders>");
			stb.Append("<ListApptColorDefs>").Append(aaGeneralTypes.SerializeList(mobilewebmw.ListApptColorDefs)).Append("</ListApptColorDefs>");
			stb.Append("<ListPrefs>").Append(aaGeneralTypes.SerializeList(mobilewebmw.ListPrefs)).Append("</ListPrefs>");
			stb.Append("<ListOperatories>").Append(aaGeneralTypes.SerializeList(mobilewebmw.ListOperatories)).Append("</ListOperatories>");
			// The flag is written as 1 or 0; Deserialize treats any text other than "0" as true.
			stb.Append("<IsEmployee>").Append(mobilewebmw.IsEmployee?1:0).Append("</IsEmployee>");
			stb.Append("</MobileWebMW>");
			return stb.ToString();
		}

		public static TableTypes.MobileWebMW Deserialize(string xml) {
			TableTypes.MobileWebMW mobilewebmw = new TableTypes.MobileWebMW();
			using(XmlReader reader = XmlReader.Create(new System.IO.StringReader(xml))){
				reader.MoveToContent();
				// This matches the self-closing form that Serialize emits for null, so that input
				// yields null rather than an empty object.
				if(reader.IsEmptyElement) {
					return null;
				}
				// <MobileWebMW>
				while(reader.Read()){
					// End tags, text and whitespace are skipped, because only start elements carry
					// member values.
					if(!reader.IsStartElement()) {
						continue;
					}
					string elementName=reader.Name;
					// This steps past the member's start tag, so ReadOuterXml below reads the
					// content written by SerializeList rather than the wrapping element.
					reader.Read();
					// Unrecognized element names match no case and are ignored, leaving that
					// member at its default.
					switch(elementName){
						case "ListConfirmationStatuses":
							mobilewebmw.ListConfirmationStatuses=aaGeneralTypes.DeserializeList<WeldaNex.Def>(reader.ReadOuterXml());
							break;
						case "ListAppointmentTypes":
							mobilewebmw.ListAppointmentTypes=aaGeneralTypes.DeserializeList<WeldaNex.AppointmentType>(reader.ReadOuterXml());
							break;
						case "ListProviders":
							mobilewebmw.ListProviders=aaGeneralTypes.DeserializeList<WeldaNex.Provider>(reader.ReadOuterXml());
							break;
						case "ListApptColorDefs":
							mobilewebmw.ListApptColorDefs=aaGeneralTypes.DeserializeList<WeldaNex.Def>(reader.ReadOuterXml());
							break;
						case "ListPrefs":
							mobilewebmw.ListPrefs=aaGeneralTypes.DeserializeList<WeldaNex.Pref>(reader.ReadOuterXml());
							break;
						case "ListOperatories":
							mobilewebmw.ListOperatories=aaGeneralTypes.DeserializeList<WeldaNex.Operatory>(reader.ReadOuterXml());
							break;
						case "IsEmployee":
							// For example, "1" gives true and "0" gives false.
							mobilewebmw.IsEmployee=reader.ReadContentAsString()!="0";
							break;
						}
				}
			}
			return mobilewebmw;
		}

		public static List<TableTypes.MobileWebMW> FromDataTable(DataTable dataTable) {
			List<TableTypes.MobileWebMW> listMobileWebMWs=new List<TableTypes.MobileWebMW>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// A row that throws on any column is silently dropped, so the returned list can be
				// shorter than dataTable.Rows.
				try {
					TableTypes.MobileWebMW mobilewebmw=new TableTypes.MobileWebMW();
					mobilewebmw.ListConfirmationStatuses=aaGeneralTypes.DeserializeList<WeldaNex.Def>(dataTable.Rows[i]["ListConfirmationStatuses"].ToString());
					mobilewebmw.ListAppointmentTypes=aaGeneralTypes.DeserializeList<WeldaNex.AppointmentType>(dataTable.Rows[i]["ListAppointmentTypes"].ToString());
					mobilewebmw.ListProviders=aaGeneralTypes.DeserializeList<WeldaNex.Provider>(dataTable.Rows[i]["ListProviders"].ToString());
					mobilewebmw.ListApptColorDefs=aaGeneralTypes.DeserializeList<WeldaNex.Def>(dataTable.Rows[i]["ListApptColorDefs"].ToString());
					mobilewebmw.ListPrefs=aaGeneralTypes.DeserializeList<WeldaNex.Pref>(dataTable.Rows[i]["ListPrefs"].ToString());
					mobilewebmw.ListOperatories=aaGeneralTypes.DeserializeList<WeldaNex.Operatory>(dataTable.Rows[i]["ListOperatories"].ToString());
					// The stored value goes through Int16 before bool, so 1 becomes true and 0
					// becomes false; a non-numeric value throws, and the row is skipped.
					mobilewebmw.IsEmployee=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsEmployee"]));
					listMobileWebMWs.Add(mobilewebmw);
				}
				catch { }
			}
			return listMobileWebMWs;
		}

		public static DataTable ListToTable(List<TableTypes.MobileWebMW> listMobileWebMWs,string tableName="") {
			// A null or empty name falls back to the type name.
			if(string.IsNullOrEmpty(tableName)){
				tableName="MobileWebMW";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("ListConfirmationStatuses");
			table.Columns.Add("ListAppointmentTypes");
			table.Columns.Add("ListProviders");
			table.Columns.Add("ListApptColorDefs");
			table.Columns.Add("ListPrefs");
			table.Columns.Add("ListOperatories");
			table.Columns.Add("IsEmployee");
			foreach(TableTypes.MobileWebMW mobilewebmw in listMobileWebMWs) {
				// Values are added by position, so their order must match the column order above.
				// FromDataTable reads the columns back by name.
				table.Rows.Add(aaGeneralTypes.SerializeList(mobilewebmw.ListConfirmationStatuses),aaGeneralTypes.SerializeList(mobilewebmw.ListAppointmentTypes),aaGeneralTypes.SerializeList(mobilewebmw.ListProviders),aaGeneralTypes.SerializeList(mobilewebmw.ListApptColorDefs),aaGeneralTypes.SerializeList(mobilewebmw.ListPrefs),aaGeneralTypes.SerializeList(mobilewebmw.ListOperatories),DataConnectionBase.SOut.Bool(mobilewebmw.IsEmployee));
			}
			return table;
		}
	}
}
