/*
 * Converts TableTypes.ReferralPP objects to and from an XML fragment and a DataTable. Serialize
 * writes PatNum and ReferralNum as numbers, and ReferTo and EMail as escaped text, under a
 * Serializable root. Deserialize reads them back by element name. FromDataTable builds objects
 * from rows keyed by the same four column names that ListToTable creates. All members are static
 * and share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing {
	///<summary>Use this class to convert to and from ReferralPP and xml strings.</summary>
	public class ReferralPP {
		#region Serialize and Deserialize
		///<summary>Generates an xml string based on a given ReferralPP object.</summary>
		public static string Serialize(TableTypes.ReferralPP referralpp) {
			StringBuilder retVal=new StringBuilder();
			// A null referral is written as the is_null marker and nothing else.
			if(referralpp==null) {
				retVal.Append("<is_null>1</is_null>");
				return retVal.ToString();
			}
			retVal.Append("<Serializable>");
			// Both ids are appended as decimal digits, which Convert.ToInt64 in Deserialize parses
			// back.
			retVal.Append("<PatNum>").Append(referralpp.PatNum).Append("</PatNum>");
			retVal.Append("<ReferralNum>").Append(referralpp.ReferralNum).Append("</ReferralNum>");
			// ReferTo and EMail pass through EscapeForXml here and ReplaceEscapes when read back,
			// so the two calls must stay matched.
			retVal.Append("<ReferTo>").Append(SerializeStringEscapes.EscapeForXml(referralpp.ReferTo)).Append("</ReferTo>");
			retVal.Append("<EMail>").Append(SerializeStringEscapes.EscapeForXml(referralpp.EMail)).Append("</EMail>");
			retVal.Append("</Serializable>");
			return retVal.ToString();
		}

		///<summary>Converts an xml string back into a ReferralPP object.</summary>
		public static TableTypes.ReferralPP Deserialize(string xml) {
			// Written as TableTypes.ReferralPP because the bare name means this serializer class.
			TableTypes.ReferralPP referralpp=new TableTypes.ReferralPP();
			using(XmlReader reader = XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				// An empty root such as <Serializable/> returns null rather than a blank referral.
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					// Saving the name and then calling Read puts the reader on the element's text,
					// ready for ReadContentAsString.
					if(reader.IsStartElement()) {
						string nodeName=reader.Name;
						reader.Read();
						// Children can come in any order; names not listed here are ignored.
						switch(nodeName) {
							case "PatNum":
								// Empty or non-numeric text makes Convert.ToInt64 throw, and the
								// exception propagates out of Deserialize.
								referralpp.PatNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "ReferralNum":
								referralpp.ReferralNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "ReferTo":
								referralpp.ReferTo=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "EMail":
								referralpp.EMail=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
						}
					}
				}
			}
			// Any id or string whose element was absent keeps the constructor's value.
			return referralpp;
		}

		///<summary>Converts a list of DataRows into a list of objects.</summary>
		public static List<TableTypes.ReferralPP> FromDataTable(DataTable dataTable) {
			List<TableTypes.ReferralPP> listObjs=new List<TableTypes.ReferralPP>();
			// Each row is converted in its own try, so a bad row is left out and the list may be
			// shorter than the table.
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try
				{
					TableTypes.ReferralPP referralpp=new TableTypes.ReferralPP();
					// A DBNull or non-numeric cell throws here, which drops the whole row.
					referralpp.PatNum = Convert.ToInt64(dataTable.Rows[i]["PatNum"]);
					referralpp.ReferralNum = Convert.ToInt64(dataTable.Rows[i]["ReferralNum"]);
					// ReplaceEscapes runs on table text too, even though ListToTable writes these
					// strings without escaping.
					referralpp.ReferTo = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ReferTo"]));
					referralpp.EMail = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EMail"]));
					listObjs.Add(referralpp);
				}
				catch(Exception ex){
					//ignore for now.
				}
			}
			return listObjs;
		}

		///<summary>Converts a list of objects into a DataTable.</summary>
		public static DataTable ListToTable(List<TableTypes.ReferralPP> listReferralPPs,string tableName="") {
			// Null or empty tableName falls back to "ReferralPP".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ReferralPP";
			}
			DataTable table=new DataTable(tableName);
			// These string-typed columns use the same names FromDataTable looks up.
			table.Columns.Add("PatNum");
			table.Columns.Add("ReferralNum");
			table.Columns.Add("ReferTo");
			table.Columns.Add("EMail");
			// Rows follow list order; a null list makes the foreach throw.
			foreach(TableTypes.ReferralPP referralpp in listReferralPPs) {
				// The array order must match the four Columns.Add calls above.
				table.Rows.Add(new object[] {
					SOut.Long(referralpp.PatNum),
					SOut.Long(referralpp.ReferralNum),
					referralpp.ReferTo,
					referralpp.EMail,
				});
			}
			return table;
		}
		#endregion Serialize and Deserialize
	}
}
