/*
 * Converts WeldaNex.Reseller objects to and from an XML fragment and a DataTable. Serialize writes
 * ResellerNum, PatNum, UserName and ResellerPassword under a Serializable root. Deserialize
 * rebuilds the object by element name, and the strings pass through matching escape calls on each
 * side. FromDataTable and ListToTable handle rows under the same four column names. Every member
 * is static and stateless.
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

namespace CalmeFen.Serializing {
	///<summary>Use this class to convert to and from WeldaNex.Reseller objects and xml strings.</summary>
	public class Reseller {
		#region Serialize and Deserialize

		///<summary>Generates an xml string based on a given WeldaNex.Reseller object.</summary>
		public static string Serialize(WeldaNex.Reseller reseller) {
			StringBuilder retVal=new StringBuilder();
			// A null reseller becomes the is_null marker, with no field elements.
			if(reseller==null) {
				retVal.Append("<is_null>1</is_null>");
				return retVal.ToString();
			}
			retVal.Append("<Serializable>");
			// The two ids are written as decimal digits for Convert.ToInt64 to read back.
			retVal.Append("<ResellerNum>").Append(reseller.ResellerNum).Append("</ResellerNum>");
			retVal.Append("<PatNum>").Append(reseller.PatNum).Append("</PatNum>");
			retVal.Append("<UserName>").Append(SerializeStringEscapes.EscapeForXml(reseller.UserName)).Append("</UserName>");
			// The password is escaped and written the same way as UserName.
			retVal.Append("<ResellerPassword>").Append(SerializeStringEscapes.EscapeForXml(reseller.ResellerPassword)).Append("</ResellerPassword>");
			retVal.Append("</Serializable>");
			return retVal.ToString();
		}

		///<summary>Converts an xml string back into a WeldaNex.Reseller object.</summary>
		public static WeldaNex.Reseller Deserialize(string xml) {
			// The WeldaNex prefix is required because, inside this class, the bare name Reseller
			// refers to the serializer itself.
			WeldaNex.Reseller reseller=new WeldaNex.Reseller();
			using(XmlReader reader = XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				// Only a self-closing root gives null; any root with children produces an object.
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					// Each start element's name is kept while Read advances onto its text content.
					if(reader.IsStartElement()) {
						string nodeName=reader.Name;
						reader.Read();
						// Order of children does not matter, and unknown names fall through.
						switch(nodeName) {
							case "ResellerNum":
								// Text that cannot be parsed as a long throws, and the exception
								// propagates out of Deserialize.
								reseller.ResellerNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "PatNum":
								reseller.PatNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "UserName":
								// ReplaceEscapes here pairs with EscapeForXml in Serialize for
								// both string fields.
								reseller.UserName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "ResellerPassword":
								reseller.ResellerPassword=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
						}
					}
				}
			}
			// Missing elements leave their fields at the constructor's values.
			return reseller;
		}

		///<summary>Converts a list of DataRows into a list of objects.</summary>
		public static List<WeldaNex.Reseller> FromDataTable(DataTable dataTable) {
			List<WeldaNex.Reseller> listObjs=new List<WeldaNex.Reseller>();
			// A conversion failure in any column discards only that row, so fewer objects than
			// rows may come back.
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try
				{
					WeldaNex.Reseller reseller=new WeldaNex.Reseller();
					// DBNull or non-numeric cells throw here and cause the row to be skipped.
					reseller.ResellerNum = Convert.ToInt64(dataTable.Rows[i]["ResellerNum"]);
					reseller.PatNum = Convert.ToInt64(dataTable.Rows[i]["PatNum"]);
					// Table strings still pass through ReplaceEscapes, although ListToTable stores
					// them unescaped.
					reseller.UserName = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["UserName"]));
					reseller.ResellerPassword = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ResellerPassword"]));
					listObjs.Add(reseller);
				}
				catch(Exception ex){
					//ignore for now.
				}
			}
			return listObjs;
		}

		///<summary>Converts a list of objects into a DataTable.</summary>
		public static DataTable ListToTable(List<WeldaNex.Reseller> listResellers,string tableName="") {
			// Null or empty tableName becomes "Reseller".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="Reseller";
			}
			DataTable table=new DataTable(tableName);
			// Columns created by name alone are string-typed and match the keys FromDataTable
			// reads.
			table.Columns.Add("ResellerNum");
			table.Columns.Add("PatNum");
			table.Columns.Add("UserName");
			table.Columns.Add("ResellerPassword");
			// A null list makes this foreach throw; otherwise rows keep the list's order.
			foreach(WeldaNex.Reseller reseller in listResellers) {
				// Values are positional and must stay aligned with the four columns above.
				table.Rows.Add(new object[] {
					SOut.Long(reseller.ResellerNum),
					SOut.Long(reseller.PatNum),
					reseller.UserName,
					reseller.ResellerPassword,
				});
			}
			return table;
		}
		#endregion Serialize and Deserialize
	}
}
