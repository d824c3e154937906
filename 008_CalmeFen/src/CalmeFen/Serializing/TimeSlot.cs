using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace CalmeFen.Serializing {
	///<summary>Converts WeldaNex's Web Sched time slot to and from XML text, and a list of them to a DataTable.</summary>
	public class TimeSlot {
		public static string Serialize(WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot timeslot) {
			StringBuilder strbuild=new StringBuilder();
			if(timeslot==null) {
				strbuild.Append("<TimeSlot />");
				return strbuild.ToString();
			}
			strbuild.Append("<TimeSlot>");
			strbuild.Append("<DateTimeStart>").Append(timeslot.DateTimeStart.ToString("yyyyMMddHHmmss")).Append("</DateTimeStart>");
			strbuild.Append("<DateTimeStop>").Append(timeslot.DateTimeStop.ToString("yyyyMMddHHmmss")).Append("</DateTimeStop>");
			strbuild.Append("<OperatoryNum>").Append(timeslot.OperatoryNum).Append("</OperatoryNum>");
			strbuild.Append("<ProvNum>").Append(timeslot.ProvNum).Append("</ProvNum>");
			strbuild.Append("<DefNumApptType>").Append(timeslot.DefNumApptType).Append("</DefNumApptType>");
			strbuild.Append("</TimeSlot>");
			return strbuild.ToString();
		}

		public static WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot Deserialize(string xml) {
			WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot timeslot=new WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					string name=reader.Name;
					reader.Read();
					switch(name) {
						case "DateTimeStart": timeslot.DateTimeStart=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null); break;
						case "DateTimeStop": timeslot.DateTimeStop=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null); break;
						case "OperatoryNum": timeslot.OperatoryNum=Convert.ToInt64(reader.ReadContentAsString()); break;
						case "ProvNum": timeslot.ProvNum=Convert.ToInt64(reader.ReadContentAsString()); break;
						case "DefNumApptType": timeslot.DefNumApptType=Convert.ToInt64(reader.ReadContentAsString()); break;
					}
				}
			}
			return timeslot;
		}

		public static DataTable ListToTable(List<WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot> listTimeSlots,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="TimeSlot";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("DateTimeStart");
			table.Columns.Add("DateTimeStop");
			table.Columns.Add("OperatoryNum");
			table.Columns.Add("ProvNum");
			table.Columns.Add("DefNumApptType");
			foreach(WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot timeslot in listTimeSlots) {
				table.Rows.Add(new object[] {
					timeslot.DateTimeStart.ToString("yyyyMMddHHmmss"),
					timeslot.DateTimeStop.ToString("yyyyMMddHHmmss"),
					timeslot.OperatoryNum.ToString(),
					timeslot.ProvNum.ToString(),
					timeslot.DefNumApptType.ToString()
				});
			}
			return table;
		}
	}
}
