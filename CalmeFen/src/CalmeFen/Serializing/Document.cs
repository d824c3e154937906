/*
 * Converts a WeldaNex.Document to and from a flat XML string and to and from a DataTable.
 * Serialize writes one child element per field, and Deserialize reads the same element names back.
 * Both sides escape and unescape free text with SerializeStringEscapes, write and parse dates as
 * "yyyy-MM-dd HH:mm:ss", store booleans as 1/0 and store ImgType as an ordinal, so any change to
 * one side must be made on the other. FromDataTable builds documents from rows with the same
 * column names that ListToTable creates, dropping any row that fails to convert. A null document
 * becomes "<Document/>", which Deserialize turns back into null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using System.Text;
using CalmeFen.Extensions;
using WeldaNex;
using DataConnectionBase;

namespace CalmeFen.Serializing {
	/// <summary>
	/// Holds only static methods and no state, so calls can be made in any order.
	/// </summary>
	public class Document {

		/// <summary>
		/// Builds the XML by hand instead of with an XmlWriter, so only the fields passed through
		/// EscapeForXml are protected against markup characters. Numbers, dates and flags are
		/// appended as is.
		/// </summary>
		public static string Serialize(WeldaNex.Document document) {
			StringBuilder strBuild = new StringBuilder();
			// A null input is written as an empty root element. Deserialize checks for exactly
			// this with IsEmptyElement and returns null, so the null round-trips.
			if(document==null) {
				strBuild.Append("<Document/>");
			}
			else {
				strBuild.Append("<Document>");
				// Element order does not matter to Deserialize, which matches each element by
				// name, but each name here must match its case label there exactly.
				strBuild.Append("<DocNum>")				 		.Append(document.DocNum)																											.Append("</DocNum>");
				strBuild.Append("<Description>")		 		.Append(SerializeStringEscapes.EscapeForXml(document.Description))				.Append("</Description>");
				// The format has no fractional seconds, so milliseconds are lost. For example,
				// 10:15:30.750 comes back as 10:15:30.
				strBuild.Append("<DateCreated>")		 		.Append(document.DateCreated.ToString("yyyy-MM-dd HH:mm:ss"))							.Append("</DateCreated>");
				strBuild.Append("<DocCategory>")		 		.Append(document.DocCategory)																											.Append("</DocCategory>");
				strBuild.Append("<PatNum>")						 		.Append(document.PatNum)																													.Append("</PatNum>");
				strBuild.Append("<FileName>")						 		.Append(SerializeStringEscapes.EscapeForXml(document.FileName))						.Append("</FileName>");
				// Written as the enum's ordinal rather than its name. Deserialize and
				// FromDataTable turn it back with ToEnumFromOrdinal, so the two extensions must
				// stay inverse.
				strBuild.Append("<ImgType>")						 		.Append(document.ImgType.ToOrdinalFromEnum())															.Append("</ImgType>");
				// Booleans become 1 or 0. The reader treats any text other than "0" as true.
				strBuild.Append("<IsFlipped>")						 		.Append(document.IsFlipped ? 1 : 0)																				.Append("</IsFlipped>");
				strBuild.Append("<DegreesRotated>")					 		.Append(document.DegreesRotated)																					.Append("</DegreesRotated>");
				strBuild.Append("<ToothNumbers>")					 		.Append(SerializeStringEscapes.EscapeForXml(document.ToothNumbers))				.Append("</ToothNumbers>");
				strBuild.Append("<Note>")						 				.Append(SerializeStringEscapes.EscapeForXml(document.Note))								.Append("</Note>");
				strBuild.Append("<SigIsTopaz>")						 		.Append(document.SigIsTopaz ? 1 : 0)																			.Append("</SigIsTopaz>");
				strBuild.Append("<Signature>")						 		.Append(SerializeStringEscapes.EscapeForXml(document.Signature))					.Append("</Signature>");
				strBuild.Append("<CropX>")							 		.Append(document.CropX)																												.Append("</CropX>");
				strBuild.Append("<CropY>")							 		.Append(document.CropY)																												.Append("</CropY>");
				strBuild.Append("<CropW>")							 		.Append(document.CropW)																												.Append("</CropW>");
				strBuild.Append("<CropH>")							 		.Append(document.CropH)																												.Append("</CropH>");
				strBuild.Append("<WindowingMin>")				 		.Append(document.WindowingMin)																								.Append("</WindowingMin>");
				strBuild.Append("<WindowingMax>")				 		.Append(document.WindowingMax)																								.Append("</WindowingMax>");
				strBuild.Append("<MountItemNum>")				 		.Append(document.MountItemNum)																								.Append("</MountItemNum>");
				strBuild.Append("<DateTStamp>")						 		.Append(document.DateTStamp.ToString("yyyy-MM-dd HH:mm:ss"))					.Append("</DateTStamp>");
				strBuild.Append("<RawBase64>")						 		.Append(SerializeStringEscapes.EscapeForXml(document.RawBase64))			.Append("</RawBase64>");
				strBuild.Append("<Thumbnail>")						 		.Append(SerializeStringEscapes.EscapeForXml(document.Thumbnail))			.Append("</Thumbnail>");
				strBuild.Append("<ExternalGUID>")					 		.Append(SerializeStringEscapes.EscapeForXml(document.ExternalGUID))		.Append("</ExternalGUID>");
				// Unlike ImgType, this enum is written by name. Renaming a member of
				// ExternalSourceType makes older XML fail in Enum.Parse.
				strBuild.Append("<ExternalSource>")					 		.Append(SerializeStringEscapes.EscapeForXml(document.ExternalSource.ToString()))	.Append("</ExternalSource>");
				strBuild.Append("</Document>");
			}
			return strBuild.ToString();
		}

		/// <summary>
		/// Starts from a new Document, so any element that is absent from the XML leaves that
		/// property at its default, and unknown element names fall through the switch and are
		/// ignored.
		/// </summary>
		public static WeldaNex.Document Deserialize(string xml) {
			WeldaNex.Document document=new WeldaNex.Document();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// Skips any XML declaration and whitespace so the reader sits on the root element
				// before the empty check.
				reader.MoveToContent();
				// An empty root is the form Serialize writes for a null document.
				if(reader.IsEmptyElement) {
					return null;
				}
				// Walks every node in document order. Only start elements are handled, so end tags
				// and text already consumed are skipped.
				while(reader.Read()) {
					if(!reader.IsStartElement()) continue;
					string element=reader.Name;
					// Moves from the start tag onto its text node, so the case below can read the
					// element's value.
					reader.Read();
					switch(element) {
						case "DocNum":
							// Parse errors are not caught here, so one malformed number, for
							// example "12a", throws out of Deserialize and no document is
							// returned.
							document.DocNum=Convert.ToInt64(reader.ReadContentAsString());//re-read the same node containing the text value
							break;
						case "Description":
							document.Description=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());//re-read the same node containing the text value
							break;
						case "DateCreated":
							// Must use the same format string as Serialize. A value with
							// milliseconds or in another layout throws a FormatException.
							document.DateCreated=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);//re-read the same node containing the text value
							break;
						case "DocCategory":
							document.DocCategory=Convert.ToInt64(reader.ReadContentAsString());//re-read the same node containing the text value
							break;
						case "PatNum":
							document.PatNum=Convert.ToInt64(reader.ReadContentAsString());//re-read the same node containing the text value
							break;
						case "FileName":
							document.FileName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());//re-read the same node containing the text value
							break;
						case "ImgType":
							document.ImgType=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<ImageType>();//re-read the same node containing the text value
							break;
						case "IsFlipped":
							// Only the exact text "0" gives false. Both "1" and "true" give true.
							document.IsFlipped=reader.ReadContentAsString()!="0";//re-read the same node containing the text value
							break;
						case "DegreesRotated":
							document.DegreesRotated=Convert.ToInt32(reader.ReadContentAsString());//re-read the same node containing the text value
							break;
						case "ToothNumbers":
							document.ToothNumbers=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());//re-read the same node containing the text value
							break;
						case "Note":
							document.Note=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());//re-read the same node containing the text value
							break;
						case "SigIsTopaz":
							document.SigIsTopaz=reader.ReadContentAsString()!="0";//re-read the same node containing the text value
							break;
						case "Signature":
							document.Signature=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());//re-read the same node containing the text value
							break;
						case "CropX":
							document.CropX=Convert.ToInt32(reader.ReadContentAsString());//re-read the same node containing the text value
							break;
						case "CropY":
							document.CropY=Convert.ToInt32(reader.ReadContentAsString());//re-read the same node containing the text value
							break;
						case "CropW":
							document.CropW=Convert.ToInt32(reader.ReadContentAsString());//re-read the same node containing the text value
							break;
						case "CropH":
							document.CropH=Convert.ToInt32(reader.ReadContentAsString());//re-read the same node containing the text value
							break;
						case "WindowingMin":
							document.WindowingMin=Convert.ToInt32(reader.ReadContentAsString());//re-read the same node containing the text value
							break;
						case "WindowingMax":
							document.WindowingMax=Convert.ToInt32(reader.ReadContentAsString());//re-read the same node containing the text value
							break;
						case "MountItemNum":
							document.MountItemNum=Convert.ToInt64(reader.ReadContentAsString());//re-read the same node containing the text value
							break;
						case "DateTStamp":
							document.DateTStamp=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);//re-read the same node containing the text value
							break;
						case "RawBase64":
							document.RawBase64=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());//re-read the same node containing the text value
							break;
						case "Thumbnail":
							document.Thumbnail=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());//re-read the same node containing the text value
							break;
						case "ExternalGUID":
							document.ExternalGUID=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());//re-read the same node containing the text value
							break;
						case "ExternalSource":
							// Enum.Parse is case-sensitive here and throws on a name that
							// ExternalSourceType does not define.
							document.ExternalSource=(ExternalSourceType)Enum.Parse(typeof(ExternalSourceType),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));//re-read the same node containing the text value
							break;
					}
				}
			}
			return document;
		}

		/// <summary>
		/// Converts each row independently inside its own try block, so the returned list can be
		/// shorter than the row count. If a column is missing, every row throws and the list comes
		/// back empty.
		/// </summary>
		public static List<WeldaNex.Document> FromDataTable(DataTable dataTable) {
			List<WeldaNex.Document> listDocuments=new List<WeldaNex.Document>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					WeldaNex.Document document=new WeldaNex.Document();
					document.DocNum				 		= Convert.ToInt64(dataTable.Rows[i]["DocNum"]);
					// Convert.ToString turns DBNull into an empty string, so a null text column
					// becomes "" rather than null.
					document.Description		 		= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Description"]));
					document.DateCreated		 		= SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateCreated"]));
					document.DocCategory		 		= Convert.ToInt64(dataTable.Rows[i]["DocCategory"]);
					document.PatNum				 		= Convert.ToInt64(dataTable.Rows[i]["PatNum"]);
					document.FileName			 		= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["FileName"]));
					document.ImgType			 		= Convert.ToInt32(dataTable.Rows[i]["ImgType"]).ToEnumFromOrdinal<ImageType>();
					// The value is first read as a 16-bit number and then treated as true when
					// non-zero. For example, "1" gives true and "0" gives false, while text such
					// as "True" throws and the row is dropped.
					document.IsFlipped			 		= Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsFlipped"]));
					document.DegreesRotated		 		= Convert.ToInt32(dataTable.Rows[i]["DegreesRotated"]);
					document.ToothNumbers		 		= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ToothNumbers"]));
					document.Note				 		= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Note"]));
					document.SigIsTopaz			 		= Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["SigIsTopaz"]));
					document.Signature			 		= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Signature"]));
					document.CropX				 		= Convert.ToInt32(dataTable.Rows[i]["CropX"]);
					document.CropY				 		= Convert.ToInt32(dataTable.Rows[i]["CropY"]);
					document.CropW				 		= Convert.ToInt32(dataTable.Rows[i]["CropW"]);
					document.CropH				 		= Convert.ToInt32(dataTable.Rows[i]["CropH"]);
					document.WindowingMin		 		= Convert.ToInt32(dataTable.Rows[i]["WindowingMin"]);
					document.WindowingMax		 		= Convert.ToInt32(dataTable.Rows[i]["WindowingMax"]);
					document.MountItemNum		 		= Convert.ToInt64(dataTable.Rows[i]["MountItemNum"]);
					document.DateTStamp			 		= SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTStamp"]));
					document.RawBase64			 		= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["RawBase64"]));
					document.Thumbnail			 		= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Thumbnail"]));
					document.ExternalGUID		 		= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ExternalGUID"]));
					// An empty or unknown name throws in Enum.Parse, which drops the whole row,
					// not just this field.
					document.ExternalSource		 		= (ExternalSourceType)Enum.Parse(typeof(ExternalSourceType),SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ExternalSource"])));
					listDocuments.Add(document);
				}
				catch {//Do nothing.
				}
			}
			return listDocuments;
		}

		/// <summary>
		/// An empty or null table name falls back to "Document". Each column is added by name only,
		/// which makes it a string column, so every value below is stored as text.
		/// </summary>
		public static DataTable ListToTable(List<WeldaNex.Document> listDocuments,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="Document";
			}
			DataTable table= new DataTable(tableName);
			table.Columns.Add("DocNum");
			table.Columns.Add("Description");
			table.Columns.Add("DateCreated");
			table.Columns.Add("DocCategory");
			table.Columns.Add("PatNum");
			table.Columns.Add("FileName");
			table.Columns.Add("ImgType");
			table.Columns.Add("IsFlipped");
			table.Columns.Add("DegreesRotated");
			table.Columns.Add("ToothNumbers");
			table.Columns.Add("Note");
			table.Columns.Add("SigIsTopaz");
			table.Columns.Add("Signature");
			table.Columns.Add("CropX");
			table.Columns.Add("CropY");
			table.Columns.Add("CropW");
			table.Columns.Add("CropH");
			table.Columns.Add("WindowingMin");
			table.Columns.Add("WindowingMax");
			table.Columns.Add("MountItemNum");
			table.Columns.Add("DateTStamp");
			table.Columns.Add("RawBase64");
			table.Columns.Add("Thumbnail");
			table.Columns.Add("ExternalGUID");
			table.Columns.Add("ExternalSource");
			// An empty list gives a table with all 25 columns and no rows.
			foreach(WeldaNex.Document document in listDocuments) {
				// Values are positional and must stay in the same order as the columns added
				// above. Inserting a field in one place and not the other shifts every later value
				// into the wrong column.
				table.Rows.Add(SOut.Long(document.DocNum)
					,document.Description
					,SOut.DateT(document.DateCreated,false)
					,SOut.Long(document.DocCategory)
					,SOut.Long(document.PatNum)
					,document.FileName
					,SOut.Int(document.ImgType.ToOrdinalFromEnum())
					,SOut.Bool(document.IsFlipped)
					,SOut.Int(document.DegreesRotated)
					,document.ToothNumbers
					,document.Note
					,SOut.Bool(document.SigIsTopaz)
					,document.Signature
					,SOut.Int(document.CropX)
					,SOut.Int(document.CropY)
					,SOut.Int(document.CropW)
					,SOut.Int(document.CropH)
					,SOut.Int(document.WindowingMin)
					,SOut.Int(document.WindowingMax)
					,SOut.Long(document.MountItemNum)
					,SOut.DateT(document.DateTStamp,false)
					,document.RawBase64
					,document.Thumbnail
					,document.ExternalGUID
					,document.ExternalSource.ToString()
					);
			}
			// The table is newly created on each call and owned by the caller.
			return table;
		}

	}
}
