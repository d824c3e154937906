/*
 * Moves SessionToken records between an XML string, the object and a DataTable. Serialize writes a
 * root element holding SessionTokenNum and the escaped Token. Deserialize walks the same element
 * names, which both sides take from nameof, so they stay matched. A null token is written as a
 * self-closing root element and read back as null rather than as an empty object. FromDataTable
 * and ListToTable work on rows whose column names are the property names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Xml;
using DataConnectionBase;
using CalmeFen.Extensions;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing {
	public class SessionToken {

		public SessionToken() {
		}

		public static string Serialize(TableTypes.SessionToken sessiontoken) {
			StringBuilder strbuild=new StringBuilder();
			if(sessiontoken==null) {
				strbuild.Append("<");
				strbuild.Append(nameof(TableTypes.SessionToken));
				strbuild.Append("/>");
				return strbuild.ToString();
			}
			strbuild.Append("<");
			strbuild.Append(nameof(TableTypes.SessionToken));
			strbuild.Append(">");
			strbuild.Append("<");
			strbuild.Append(nameof(sessiontoken.SessionTokenNum));
			strbuild.Append(">");
			strbuild.Append(sessiontoken.SessionTokenNum);
			strbuild.Append("</");
			strbuild.Append(nameof(sessiontoken.SessionTokenNum));
			strbuild.Append(">");
			strbuild.Append("<");
			strbuild.Append(nameof(sessiontoken.Token));
			strbuild.Append(">");
			// Token is escaped here and ReplaceEscapes is applied on the way back in, so the text
			// survives sitting between XML tags.
			strbuild.Append(SerializeStringEscapes.EscapeForXml(sessiontoken.Token));
			strbuild.Append("</");
			strbuild.Append(nameof(sessiontoken.Token));
			strbuild.Append(">");
			strbuild.Append("</");
			strbuild.Append(nameof(TableTypes.SessionToken));
			strbuild.Append(">");
			return strbuild.ToString();
		}

		public static TableTypes.SessionToken Deserialize(string xml) {
			TableTypes.SessionToken sessiontoken=new TableTypes.SessionToken();
			using(XmlReader reader=XmlReader.Create(new System.IO.StringReader(xml))) {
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
						case nameof(sessiontoken.SessionTokenNum):
							// Convert.ToInt64 throws on text that is not a whole number, and
							// nothing here catches it, so the exception reaches the caller.
							sessiontoken.SessionTokenNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case nameof(sessiontoken.Token):
							sessiontoken.Token=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
					}
				}
			}
			return sessiontoken;
		}

		public static List<TableTypes.SessionToken> FromDataTable(DataTable dataTable) {
			List<TableTypes.SessionToken> listSessionTokens=new List<TableTypes.SessionToken>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// Any row whose cells fail to convert is skipped without notice, so an empty table
				// and a table of only bad rows both yield an empty list.
				try {
					TableTypes.SessionToken sessiontoken=new TableTypes.SessionToken();
					sessiontoken.SessionTokenNum=Convert.ToInt64(dataTable.Rows[i][nameof(sessiontoken.SessionTokenNum)]);
					sessiontoken.Token=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i][nameof(sessiontoken.Token)]));
					listSessionTokens.Add(sessiontoken);
				}
				catch {
					//ignore
				}
			}
			return listSessionTokens;
		}
		public static DataTable ListToTable(List<TableTypes.SessionToken> listSessionTokens,string tableName="") {
			// An empty or null tableName falls back to the type name. Each column is added with
			// only a name, so it holds strings.
			if(string.IsNullOrEmpty(tableName)) {
				tableName=nameof(TableTypes.SessionToken);
			}
			DataTable dataTable=new DataTable(tableName);
			dataTable.Columns.Add(nameof(TableTypes.SessionToken.SessionTokenNum));
			dataTable.Columns.Add(nameof(TableTypes.SessionToken.Token));
			foreach(TableTypes.SessionToken sessiontoken in listSessionTokens) {
				dataTable.Rows.Add(SOut.Long(sessiontoken.SessionTokenNum),sessiontoken.Token);
			}
			return dataTable;
		}
	}
}
