/*
 * Converts BlobFileST records, three fields each carried as text, between XML and DataTable forms.
 * The XML path escapes the fields with SerializeStringEscapes on write and unescapes them on read.
 * Deserialize matches child elements by name, so missing ones keep their defaults. ListToTable and
 * FromDataTable map the same three names to string columns.
 */
#region using
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using CalmeFen.TableTypes;
#endregion

namespace CalmeFen.Serializing {
	public class BlobFileST {
		///<summary>Create an XML string from a single BlobFileST.</summary>
		public static string Serialize(CalmeFen.TableTypes.BlobFileST blobfilest) {
			StringBuilder stringbuilderResult=new StringBuilder();
			// A null record becomes an open/close pair, which Deserialize reads back as a default
			// object rather than null, because only a self-closing root returns null.
			if(blobfilest==null) {
				stringbuilderResult.Append("<BlobFileST></BlobFileST>");
				return stringbuilderResult.ToString();
			}
			stringbuilderResult.Append("<BlobFileST>");
			stringbuilderResult.Append("<FileName>").Append(SerializeStringEscapes.EscapeForXml(blobfilest.FileName)).Append("</FileName>");
			stringbuilderResult.Append("<FileContents>").Append(SerializeStringEscapes.EscapeForXml(blobfilest.FileContents)).Append("</FileContents>");
			stringbuilderResult.Append("<FileType>").Append(SerializeStringEscapes.EscapeForXml(blobfilest.FileType)).Append("</FileType>");
			stringbuilderResult.Append("</BlobFileST>");
			return stringbuilderResult.ToString();
		}

		///<summary>Create a CalmeFen.TableTypes.BlobFileST from an XML string.  Missing nodes keep the object's default values.</summary>
		public static CalmeFen.TableTypes.BlobFileST Deserialize(string xml) {
			CalmeFen.TableTypes.BlobFileST blobfilest=new CalmeFen.TableTypes.BlobFileST();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;//I don't think we'll ever need to test this.
				}
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					string strNodeName=reader.Name;
					// After Read the reader sits on the element's text, and ReadContentAsString
					// returns it and leaves the reader at the end tag for the next pass of the
					// loop.
					reader.Read();
					switch(strNodeName) {
						case "FileName":
							blobfilest.FileName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "FileContents":
							blobfilest.FileContents=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "FileType":
							blobfilest.FileType=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
					}
				}
			}
			return blobfilest;
		}

		public static List<CalmeFen.TableTypes.BlobFileST> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.BlobFileST> listBlobFileSTs=new List<CalmeFen.TableTypes.BlobFileST>();
			// A row that throws during conversion, for example because a column is missing, is
			// skipped without any error.
			for(int r=0;r<dataTable.Rows.Count;r++) {
				try {
					CalmeFen.TableTypes.BlobFileST blobfilest=new CalmeFen.TableTypes.BlobFileST();
					blobfilest.FileName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[r]["FileName"]));
					blobfilest.FileContents=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[r]["FileContents"]));
					blobfilest.FileType=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[r]["FileType"]));
					listBlobFileSTs.Add(blobfilest);
				}
				catch {

				}
			}
			return listBlobFileSTs;
		}

		/// <summary>
		/// A null or empty tableName falls back to the class name, and a null list throws when the
		/// foreach starts.
		/// </summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.BlobFileST> listBlobFileSTs,string tableName="") {
			if(String.IsNullOrEmpty(tableName)) {
				tableName="BlobFileST";
			}
			DataTable dataTable=new DataTable(tableName);
			dataTable.Columns.Add("FileName");
			dataTable.Columns.Add("FileContents");
			dataTable.Columns.Add("FileType");
			foreach(CalmeFen.TableTypes.BlobFileST blobfilest in listBlobFileSTs) {
				// Values go in column order, FileName, FileContents, FileType, to match the
				// Columns.Add calls above.
				dataTable.Rows.Add(new object[] {
					blobfilest.FileName,
					blobfilest.FileContents,
					blobfilest.FileType,
				});
			}
			return dataTable;
		}
	}
}
