/*
 * Converts ViewStatementActPP records, which bundle a statement, header info and a PDF blob, to
 * and from XML and DataTables. Each part is handed to the ViewStatementPP, HeaderInfoPP or
 * BlobFileST serializer. In XML, each part's own XML is nested inside a wrapper element named
 * after the field. In a DataTable, each column holds that part's XML string, so both paths depend
 * on the part serializers reading back what they wrote.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Xml;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing {
	public class ViewStatementActPP {

		///<summary>Converts this class to XML text.</summary>
		public static string Serialize(TableTypes.ViewStatementActPP viewstatementactpp) {
			StringBuilder strbuild=new StringBuilder();
			// A null record becomes a self-closing nil element, which Deserialize recognises as
			// empty and turns into null.
			if(viewstatementactpp==null) {
				strbuild.Append("<ViewStatementActPP xmlns:xsi=\"").Append(System.Xml.Schema.XmlSchema.InstanceNamespace).Append("\" xsi:nil=\"true\"/>");
				return strbuild.ToString();
			}
			strbuild.Append("<ViewStatementActPP>");
			// The nested serializer writes its own root element inside the wrapper, so Statement
			// contains a whole ViewStatementPP element, nil form included; Deserialize relies on
			// this extra level.
			strbuild.Append("<Statement>").Append(ViewStatementPP.Serialize(viewstatementactpp.Statement)).Append("</Statement>");
			strbuild.Append("<HeaderInfo>").Append(HeaderInfoPP.Serialize(viewstatementactpp.HeaderInfo)).Append("</HeaderInfo>");
			strbuild.Append("<StatementPdf>").Append(BlobFileST.Serialize(viewstatementactpp.StatementPdf)).Append("</StatementPdf>");
			strbuild.Append("</ViewStatementActPP>");
			return strbuild.ToString();
		}

		///<summary>Deserializes the given XML into 1 TableType class.</summary>
		public static TableTypes.ViewStatementActPP Deserialize(string xml) {
			TableTypes.ViewStatementActPP viewstatementactpp=new TableTypes.ViewStatementActPP();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent(); 
				if(reader.IsEmptyElement) { 
					return null;
				}
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string name=reader.Name;
						// Moves from the wrapper start tag onto the nested root element so that
						// ReadOuterXml hands that whole element to the part's Deserialize.
						// ReadOuterXml also consumes the part's child elements, so their names
						// never reach this switch, and it leaves the reader past the element for
						// the loop's next Read.
						reader.Read();
						switch(name) {
							case "Statement": 
								viewstatementactpp.Statement=ViewStatementPP.Deserialize(reader.ReadOuterXml());
								break;
							case "HeaderInfo": 
								viewstatementactpp.HeaderInfo=HeaderInfoPP.Deserialize(reader.ReadOuterXml());
								break;
							case "StatementPdf": 
								viewstatementactpp.StatementPdf=BlobFileST.Deserialize(reader.ReadOuterXml());
								break;
						}
					}
				}
			}
			return viewstatementactpp;
		}

		///<summary>Converts a DataTable to a List<T>.</summary>
		public static List<TableTypes.ViewStatementActPP> FromDataTable(DataTable dataTable) {
			List<TableTypes.ViewStatementActPP> listViewStatementActPPs=new List<TableTypes.ViewStatementActPP>();
			for(int viewStatementActPP=0;viewStatementActPP<dataTable.Rows.Count;viewStatementActPP++) {
				// Each column must hold XML that the part serializer can parse. An exception from
				// any part's Deserialize, for example on text that is not XML, drops the whole row
				// from the result.
				try {
					TableTypes.ViewStatementActPP viewstatementactpp=new TableTypes.ViewStatementActPP();
					viewstatementactpp.Statement=ViewStatementPP.Deserialize(dataTable.Rows[viewStatementActPP]["Statement"].ToString());
					viewstatementactpp.HeaderInfo=HeaderInfoPP.Deserialize(dataTable.Rows[viewStatementActPP]["HeaderInfo"].ToString());
					viewstatementactpp.StatementPdf=BlobFileST.Deserialize(dataTable.Rows[viewStatementActPP]["StatementPdf"].ToString());
					listViewStatementActPPs.Add(viewstatementactpp);
				}
				catch { }
			}
			return listViewStatementActPPs;
		}
		
		///<summary>Converts the given list of TableTypes to a datatable. tableName is optional. If not specified, will default to the class name.</summary>
		public static DataTable ListToTable(List<TableTypes.ViewStatementActPP> listViewStatementActPPs,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ViewStatementActPP";
			}
			DataTable table=new DataTable(tableName);
			// The three columns are untyped string columns holding each part's serialized XML,
			// which is the same text FromDataTable parses back.
			table.Columns.Add("Statement");
			table.Columns.Add("HeaderInfo");
			table.Columns.Add("StatementPdf");
			// A null list throws here; an empty list yields the three columns and no rows.
			foreach(TableTypes.ViewStatementActPP viewstatementactpp in listViewStatementActPPs) {
				table.Rows.Add(new object[] 
				{ViewStatementPP.Serialize(viewstatementactpp.Statement),HeaderInfoPP.Serialize(viewstatementactpp.HeaderInfo),BlobFileST.Serialize(viewstatementactpp.StatementPdf)}
				);
			}
			return table;
		}
	}
}
