/*
 * Converts treatment plan objects to and from two transport forms: a flat XML string and a
 * DataTable of rows. Serialize and Deserialize are a matched pair that share element names, the
 * "yyyyMMddHHmmss" date layout, "1"/"0" booleans, enum ordinals and the SerializeStringEscapes
 * escape and unescape steps. ListToTable and FromDataTable are a second pair keyed by column
 * names. A null plan round-trips through XML as the self-closing "<TreatPlan />" element. Bad rows
 * coming back from a table are dropped rather than reported.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Data;
using System.Text;
using DataConnectionBase;
using System.IO;
using WeldaNex;
using CalmeFen.Extensions;

namespace CalmeFen.Serializing {
	public class TreatPlan {
		public static string Serialize(WeldaNex.TreatPlan treatplan) {
			StringBuilder xmlBldr=new StringBuilder();
			// A null plan still produces a root element, so the receiver can tell "no plan" apart
			// from a broken payload.
			if(treatplan==null) {
				xmlBldr.Append(""
					+"<TreatPlan "
					+"/>");
			}
			else {
				xmlBldr.Append(""
					+"<TreatPlan>");
				// Every child element is written on each call, in this order. Free-text fields
				// pass through EscapeForXml so the markup stays well formed. Dates use a fixed
				// fourteen-digit layout that Deserialize parses with the same pattern string, and
				// SigIsTopaz becomes "1" or "0".
				xmlBldr.Append(""
					+"<TreatPlanNum>"+treatplan.TreatPlanNum.ToString()+"</TreatPlanNum>"
					+"<PatNum>"+treatplan.PatNum.ToString()+"</PatNum>"
					+"<DateTP>"+treatplan.DateTP.ToString("yyyyMMddHHmmss")+"</DateTP>"
					+"<Heading>"+SerializeStringEscapes.EscapeForXml(treatplan.Heading)+"</Heading>"
					+"<Note>"+SerializeStringEscapes.EscapeForXml(treatplan.Note)+"</Note>"
					+"<Signature>"+SerializeStringEscapes.EscapeForXml(treatplan.Signature)+"</Signature>"
					+"<SigIsTopaz>"+(treatplan.SigIsTopaz?"1":"0")+"</SigIsTopaz>"
					+"<ResponsParty>"+treatplan.ResponsParty.ToString()+"</ResponsParty>"
					+"<DocNum>"+treatplan.DocNum.ToString()+"</DocNum>"
					+"<TPStatus>"+WebCoreExtensions.ToOrdinalFromEnum<TreatPlanStatus>(treatplan.TPStatus).ToString()+"</TPStatus>"
					+"<SecUserNumEntry>"+treatplan.SecUserNumEntry.ToString()+"</SecUserNumEntry>"
					+"<SecDateEntry>"+treatplan.SecDateEntry.ToString("yyyyMMddHHmmss")+"</SecDateEntry>"
					+"<SecDateTEdit>"+treatplan.SecDateTEdit.ToString("yyyyMMddHHmmss")+"</SecDateTEdit>"
					+"<UserNumPresenter>"+treatplan.UserNumPresenter.ToString()+"</UserNumPresenter>"
					+"<TPType>"+WebCoreExtensions.ToOrdinalFromEnum<TreatPlanType>(treatplan.TPType).ToString()+"</TPType>"
					+"<SignaturePractice>"+SerializeStringEscapes.EscapeForXml(treatplan.SignaturePractice)+"</SignaturePractice>"
					+"<DateTSigned>"+treatplan.DateTSigned.ToString("yyyyMMddHHmmss")+"</DateTSigned>"
					+"<DateTPracticeSigned>"+treatplan.DateTPracticeSigned.ToString("yyyyMMddHHmmss")+"</DateTPracticeSigned>"
					+"<SignatureText>"+SerializeStringEscapes.EscapeForXml(treatplan.SignatureText)+"</SignatureText>"
					+"<SignaturePracticeText>"+SerializeStringEscapes.EscapeForXml(treatplan.SignaturePracticeText)+"</SignaturePracticeText>"
					+"</TreatPlan>");
			}
			return xmlBldr.ToString();
		}
		
		/// <summary>
		/// Builds a fresh plan and fills only the fields whose elements appear. Any missing element
		/// leaves that field at the value a new TreatPlan starts with, and unrecognised element
		/// names fall through the switch untouched.
		/// </summary>
		public static WeldaNex.TreatPlan Deserialize(string xml) {
			WeldaNex.TreatPlan treatplan=new WeldaNex.TreatPlan();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// Skips any declaration or whitespace so the reader sits on the root element
				// before the empty-element check.
				reader.MoveToContent();
				// Mirrors the null case in Serialize: a self-closing root means no plan, so null
				// is returned instead of a default object.
				if(reader.IsEmptyElement) {//<TreatPlan />
					return null;
				}
				while(reader.Read()) {
					// End tags, text nodes and the root's own position are skipped, so only child
					// start tags reach the switch.
					if(!reader.IsStartElement()) {
						continue;
					};
					string nodeName=reader.Name;
					// After this read the reader sits on the element's text, which
					// ReadContentAsString consumes. The element name has to be captured first
					// because this read moves the reader off the element.
					reader.Read();//Move to the text within the element so we can read it.
					switch(nodeName) {
						case "TreatPlanNum":
							// A value that is not a whole number makes Convert.ToInt64 throw, and
							// nothing in this method catches it, so the whole call fails.
							treatplan.TreatPlanNum=(Int64)Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "PatNum":
							treatplan.PatNum=(Int64)Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "DateTP":
							// The null format provider means the current culture is used on both
							// the writing and the parsing side.
							treatplan.DateTP=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
						case "Heading":
							treatplan.Heading=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "Note":
							treatplan.Note=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "Signature":
							treatplan.Signature=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "SigIsTopaz":
							// Only the exact text "0" gives false; "1", or any other text, gives
							// true.
							treatplan.SigIsTopaz=reader.ReadContentAsString()!="0";
							break;
						case "ResponsParty":
							treatplan.ResponsParty=(Int64)Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "DocNum":
							treatplan.DocNum=(Int64)Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "TPStatus":
							// The text is the ordinal written by Serialize. It is turned back into
							// an int and then into a TreatPlanStatus value.
							treatplan.TPStatus=WebCoreExtensions.ToEnumFromOrdinal<TreatPlanStatus>(Convert.ToInt32(reader.ReadContentAsString()));
							break;
						case "SecUserNumEntry":
							treatplan.SecUserNumEntry=(Int64)Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "SecDateEntry":
							treatplan.SecDateEntry=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
						case "SecDateTEdit":
							treatplan.SecDateTEdit=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
						case "UserNumPresenter":
							treatplan.UserNumPresenter=(Int64)Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "TPType":
							treatplan.TPType=WebCoreExtensions.ToEnumFromOrdinal<TreatPlanType>(Convert.ToInt32(reader.ReadContentAsString()));
							break;
						case "SignaturePractice":
							treatplan.SignaturePractice=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "DateTSigned":
							treatplan.DateTSigned=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
						case "DateTPracticeSigned":
							treatplan.DateTPracticeSigned=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
						case "SignatureText":
							treatplan.SignatureText=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "SignaturePracticeText":
							treatplan.SignaturePracticeText=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
					}
				}
			}
			return treatplan;
		}

		///<summary>Used to rebuild a list of WeldaNex.TreatPlan after the data has been converted into a DataTable for sending over Http requests or invoke calls.</summary>
		public static List<WeldaNex.TreatPlan> FromDataTable(DataTable dataTable) {
			// Each row becomes one plan. Failed rows are skipped, so the list can be shorter than
			// Rows.Count.
			List<WeldaNex.TreatPlan> listTreatPlans=new List<WeldaNex.TreatPlan>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					WeldaNex.TreatPlan treatplan=new WeldaNex.TreatPlan();
					// Any failing conversion in this block sends control to the catch. For
					// example, a DBNull in a numeric column makes Convert.ToInt64 throw and drops
					// that row.
					treatplan.TreatPlanNum                      =Convert.ToInt64(dataTable.Rows[i]["TreatPlanNum"]);
					treatplan.PatNum                            =Convert.ToInt64(dataTable.Rows[i]["PatNum"]);
					treatplan.DateTP                            =SIn.DateT  (Convert.ToString(dataTable.Rows[i]["DateTP"]));
					// Convert.ToString turns DBNull into an empty string, so text columns never
					// stop a row.
					treatplan.Heading                           =SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Heading"]));
					treatplan.Note                              =SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Note"]));
					treatplan.Signature                         =SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Signature"]));
					// The column holds a number in text form. It is parsed to a short and then
					// tested for non-zero, so "0" gives false and "1" gives true.
					treatplan.SigIsTopaz                        =Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["SigIsTopaz"]));
					treatplan.ResponsParty                      =Convert.ToInt64(dataTable.Rows[i]["ResponsParty"]);
					treatplan.DocNum                            =Convert.ToInt64(dataTable.Rows[i]["DocNum"]);
					// The stored ordinal is mapped back to the enum, matching the SOut.Int call in
					// ListToTable.
					treatplan.TPStatus                          =WebCoreExtensions.ToEnumFromOrdinal<TreatPlanStatus>(Convert.ToInt32(dataTable.Rows[i]["TPStatus"]));
					treatplan.SecUserNumEntry                   =Convert.ToInt64(dataTable.Rows[i]["SecUserNumEntry"]);
					treatplan.SecDateEntry                      =SIn.DateT  (Convert.ToString(dataTable.Rows[i]["SecDateEntry"]));
					treatplan.SecDateTEdit                      =SIn.DateT  (Convert.ToString(dataTable.Rows[i]["SecDateTEdit"]));
					treatplan.UserNumPresenter                  =Convert.ToInt64(dataTable.Rows[i]["UserNumPresenter"]);
					treatplan.TPType                            =WebCoreExtensions.ToEnumFromOrdinal<TreatPlanType>(Convert.ToInt32(dataTable.Rows[i]["TPType"]));
					treatplan.SignaturePractice                 =SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["SignaturePractice"]));
					treatplan.DateTSigned                       =SIn.DateT  (Convert.ToString(dataTable.Rows[i]["DateTSigned"]));
					treatplan.DateTPracticeSigned               =SIn.DateT  (Convert.ToString(dataTable.Rows[i]["DateTPracticeSigned"]));
					treatplan.SignatureText                     =SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["SignatureText"]));
					treatplan.SignaturePracticeText             =SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["SignaturePracticeText"]));
					listTreatPlans.Add(treatplan);
				}
				catch{
					continue;
				}
			}
			return listTreatPlans;
		}

		/// <summary>Converts a list of all the properties that we need for sync into a DataTable.  If a tableName is not provided the table will be named, "TreatPlan" by default.</summary>
		public static DataTable ListToTable(List<WeldaNex.TreatPlan> listTreatPlans,string tableName="") {
			// Null and empty both fall back to the default name.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="TreatPlan";
			}
			DataTable table=new DataTable(tableName);
			// Columns are added without a type, so each holds strings. These names are the keys
			// FromDataTable looks up, so renaming one here breaks that lookup.
			table.Columns.Add("TreatPlanNum");
			table.Columns.Add("PatNum");
			table.Columns.Add("DateTP");
			table.Columns.Add("Heading");
			table.Columns.Add("Note");
			table.Columns.Add("Signature");
			table.Columns.Add("SigIsTopaz");
			table.Columns.Add("ResponsParty");
			table.Columns.Add("DocNum");
			table.Columns.Add("TPStatus");
			table.Columns.Add("SecUserNumEntry");
			table.Columns.Add("SecDateEntry");
			table.Columns.Add("SecDateTEdit");
			table.Columns.Add("UserNumPresenter");
			table.Columns.Add("TPType");
			table.Columns.Add("SignaturePractice");
			table.Columns.Add("DateTSigned");
			table.Columns.Add("DateTPracticeSigned");
			table.Columns.Add("SignatureText");
			table.Columns.Add("SignaturePracticeText");
			// An empty list yields a table with all columns and no rows.
			foreach(WeldaNex.TreatPlan treatplan in listTreatPlans) {
				// Values are positional, so this array must keep the same order as the Columns.Add
				// calls above. Enums go in as ordinals, and text fields are stored as they are,
				// without EscapeForXml.
				table.Rows.Add(new object[] {
					SOut.Long(treatplan.TreatPlanNum),
					SOut.Long(treatplan.PatNum),
					SOut.DateT(treatplan.DateTP,false),
					treatplan.Heading,
					treatplan.Note,
					treatplan.Signature,
					SOut.Bool(treatplan.SigIsTopaz),
					SOut.Long(treatplan.ResponsParty),
					SOut.Long(treatplan.DocNum),
					SOut.Int(WebCoreExtensions.ToOrdinalFromEnum<TreatPlanStatus>(treatplan.TPStatus)),
					SOut.Long(treatplan.SecUserNumEntry),
					SOut.DateT(treatplan.SecDateEntry,false),
					SOut.DateT(treatplan.SecDateTEdit,false),
					SOut.Long(treatplan.UserNumPresenter),
					SOut.Int(WebCoreExtensions.ToOrdinalFromEnum<TreatPlanType>(treatplan.TPType)),
					treatplan.SignaturePractice,
					SOut.DateT(treatplan.DateTSigned,false),
					SOut.DateT(treatplan.DateTPracticeSigned,false),
					treatplan.SignatureText,
					treatplan.SignaturePracticeText
				});
			}
			return table;
		}
		
	}
}
