/*
 * Converts an e-service account record to and from an XML string and a DataTable, with every
 * method static and no state shared between calls. Serialize writes each field as a child element
 * of an EServiceAccount root, and Deserialize reads those elements back by name, so their order
 * does not matter to it. ListToTable builds one column per field and one row per account, and
 * FromDataTable reads such rows back into objects by column name. Within the XML pair the
 * encodings must mirror each other: timestamps use one exact format, booleans are 1 or 0, Legacy
 * and HasClinics go by enum name, ListenerType goes by ordinal, and MsgChargeUSDOverride uses
 * en-US number formatting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using WeldaNex;
using CalmeFen.Extensions;
using CalmeFen.TableTypes;
using DataConnectionBase;
using System.Xml;
using System.IO;
using EServiceAccountCur=CalmeFen.TableTypes.EServiceAccount;

namespace CalmeFen.Serializing {
	/// <summary>
	/// Holds only static conversion methods and carries no data of its own; the record being
	/// converted is always passed in or returned.
	/// </summary>
	public class EServiceAccount {
		/// <summary>
		/// Builds the XML text by appending one element per field in a fixed order and returns it
		/// as a single string with no XML declaration; Deserialize is the reverse and must be kept
		/// in step whenever a field is added or renamed.
		/// </summary>
		public static string Serialize(EServiceAccountCur eserviceaccount) {
			StringBuilder strbuild=new StringBuilder();
			// A null account becomes a self-closing root element, which Deserialize recognises and
			// turns back into null, so null survives a round trip.
			if(eserviceaccount==null){
				strbuild.Append("<EServiceAccount />");
				return strbuild.ToString();
			}
			strbuild.Append("<EServiceAccount>");
			strbuild.Append("<EServiceAccountNum>").Append(eserviceaccount.EServiceAccountNum).Append("</EServiceAccountNum>");
			strbuild.Append("<Guarantor>").Append(eserviceaccount.Guarantor).Append("</Guarantor>");
			// String fields are passed through EscapeForXml because they are appended directly
			// into element text; Deserialize passes the text it reads through ReplaceEscapes.
			strbuild.Append("<IpAddress>").Append(SerializeStringEscapes.EscapeForXml(eserviceaccount.IpAddress)).Append("</IpAddress>");
			strbuild.Append("<ListenerPort>").Append(SerializeStringEscapes.EscapeForXml(eserviceaccount.ListenerPort)).Append("</ListenerPort>");
			// The timestamp is written with milliseconds in the exact pattern that Deserialize
			// gives to ParseExact, so a change to this pattern on only one side makes every read
			// of that element throw a FormatException.
			strbuild.Append("<DateTimeLastHeartbeat>").Append(eserviceaccount.DateTimeLastHeartbeat.ToString("yyyy-MM-dd HH:mm:ss.fff")).Append("</DateTimeLastHeartbeat>");
			// Booleans are written as 1 or 0, and Deserialize treats any text other than "0" as
			// true.
			strbuild.Append("<IsMobileWebEnabled>").Append(eserviceaccount.IsMobileWebEnabled?1:0).Append("</IsMobileWebEnabled>");
			strbuild.Append("<IsWebSchedEnabled>").Append(eserviceaccount.IsWebSchedEnabled?1:0).Append("</IsWebSchedEnabled>");
			strbuild.Append("<IsNexmoEnabled>").Append(eserviceaccount.IsNexmoEnabled?1:0).Append("</IsNexmoEnabled>");
			strbuild.Append("<IsPatientPortalEnabled>").Append(eserviceaccount.IsPatientPortalEnabled?1:0).Append("</IsPatientPortalEnabled>");
			strbuild.Append("<IsWebFormsEnabled>").Append(eserviceaccount.IsWebFormsEnabled?1:0).Append("</IsWebFormsEnabled>");
			strbuild.Append("<ProgramVersion>").Append(SerializeStringEscapes.EscapeForXml(eserviceaccount.ProgramVersion)).Append("</ProgramVersion>");
			// ListenerType is written as an ordinal produced by ToOrdinalFromEnum, and Deserialize
			// reads it back through ToEnumFromOrdinal, so the two conversions must agree.
			strbuild.Append("<ListenerType>").Append(WebCoreExtensions.ToOrdinalFromEnum(eserviceaccount.ListenerType)).Append("</ListenerType>");
			strbuild.Append("<DateTimeLastHeartbeatProxy>").Append(eserviceaccount.DateTimeLastHeartbeatProxy.ToString("yyyy-MM-dd HH:mm:ss.fff")).Append("</DateTimeLastHeartbeatProxy>");
			strbuild.Append("<IsConfirmationRequestEnabled>").Append(eserviceaccount.IsConfirmationRequestEnabled?1:0).Append("</IsConfirmationRequestEnabled>");
			strbuild.Append("<IsWebSchedNewPatApptEnabled>").Append(eserviceaccount.IsWebSchedNewPatApptEnabled?1:0).Append("</IsWebSchedNewPatApptEnabled>");
			strbuild.Append("<IsBundleEnabled>").Append(eserviceaccount.IsBundleEnabled?1:0).Append("</IsBundleEnabled>");
			// Legacy and HasClinics are written by member name rather than by number, so renaming
			// an enum member makes previously written XML fail in Enum.Parse.
			strbuild.Append("<Legacy>").Append(SerializeStringEscapes.EscapeForXml(eserviceaccount.Legacy.ToString())).Append("</Legacy>");
			strbuild.Append("<HasClinics>").Append(SerializeStringEscapes.EscapeForXml(eserviceaccount.HasClinics.ToString())).Append("</HasClinics>");
			strbuild.Append("<IsResellerSoftwareOnlyEnabled>").Append(eserviceaccount.IsResellerSoftwareOnlyEnabled?1:0).Append("</IsResellerSoftwareOnlyEnabled>");
			strbuild.Append("<IsWebSchedAsapEnabled>").Append(eserviceaccount.IsWebSchedAsapEnabled?1:0).Append("</IsWebSchedAsapEnabled>");
			strbuild.Append("<ProxyInstanceNum>").Append(eserviceaccount.ProxyInstanceNum).Append("</ProxyInstanceNum>");
			strbuild.Append("<Country>").Append(SerializeStringEscapes.EscapeForXml(eserviceaccount.Country)).Append("</Country>");
			// The float is formatted with the en-US number format so the decimal separator is
			// always a dot; for example, 0.05 is written as "0.05" rather than "0,05", and
			// Deserialize parses it with the same culture.
			strbuild.Append("<MsgChargeUSDOverride>").Append(eserviceaccount.MsgChargeUSDOverride.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</MsgChargeUSDOverride>");
			strbuild.Append("<SuperFamily>").Append(eserviceaccount.SuperFamily).Append("</SuperFamily>");
			strbuild.Append("<DateTimeLastHeartbeatPortalInvites>").Append(eserviceaccount.DateTimeLastHeartbeatPortalInvites.ToString("yyyy-MM-dd HH:mm:ss.fff")).Append("</DateTimeLastHeartbeatPortalInvites>");
			strbuild.Append("<IsEClipboardEnabled>").Append(eserviceaccount.IsEClipboardEnabled?1:0).Append("</IsEClipboardEnabled>");
			strbuild.Append("<RegistrationKeyNum>").Append(eserviceaccount.RegistrationKeyNum).Append("</RegistrationKeyNum>");
			strbuild.Append("<PatNum>").Append(eserviceaccount.PatNum).Append("</PatNum>");
			strbuild.Append("<RegKey>").Append(SerializeStringEscapes.EscapeForXml(eserviceaccount.RegKey)).Append("</RegKey>");
			strbuild.Append("<Note>").Append(SerializeStringEscapes.EscapeForXml(eserviceaccount.Note)).Append("</Note>");
			// DateStarted, DateDisabled and DateEnded use the same timestamp pattern as the
			// heartbeat fields, and each is paired with a ParseExact call using that pattern in
			// Deserialize.
			strbuild.Append("<DateStarted>").Append(eserviceaccount.DateStarted.ToString("yyyy-MM-dd HH:mm:ss.fff")).Append("</DateStarted>");
			strbuild.Append("<DateDisabled>").Append(eserviceaccount.DateDisabled.ToString("yyyy-MM-dd HH:mm:ss.fff")).Append("</DateDisabled>");
			strbuild.Append("<DateEnded>").Append(eserviceaccount.DateEnded.ToString("yyyy-MM-dd HH:mm:ss.fff")).Append("</DateEnded>");
			strbuild.Append("<IsForeign>").Append(eserviceaccount.IsForeign?1:0).Append("</IsForeign>");
			strbuild.Append("<UsesServerVersion>").Append(eserviceaccount.UsesServerVersion?1:0).Append("</UsesServerVersion>");
			strbuild.Append("<IsFreeVersion>").Append(eserviceaccount.IsFreeVersion?1:0).Append("</IsFreeVersion>");
			strbuild.Append("<IsOnlyForTesting>").Append(eserviceaccount.IsOnlyForTesting?1:0).Append("</IsOnlyForTesting>");
			strbuild.Append("<VotesAllotted>").Append(eserviceaccount.VotesAllotted).Append("</VotesAllotted>");
			strbuild.Append("<IsResellerCustomer>").Append(eserviceaccount.IsResellerCustomer?1:0).Append("</IsResellerCustomer>");
			strbuild.Append("<HasEarlyAccess>").Append(eserviceaccount.HasEarlyAccess?1:0).Append("</HasEarlyAccess>");
			strbuild.Append("</EServiceAccount>");
			return strbuild.ToString();
		}

		///<summary>Deserializes an EServiceAccount object. Returns null if the root element is empty.</summary>
		public static EServiceAccountCur Deserialize(string xml) {
			// The object is created before any element is read, so a field whose element is absent
			// keeps whatever value a newly constructed object holds.
			EServiceAccountCur eserviceaccount=new EServiceAccountCur();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// MoveToContent skips any declaration, comments or whitespace and stops on the
				// root element, so the empty-element test below inspects the root.
				reader.MoveToContent();
				// The self-closing root that Serialize writes for a null account lands here and is
				// returned as null.
				if(reader.IsEmptyElement) {
					return null;
				}
				// Each start element reached while reading is matched by name; the root element
				// and any unknown element match no case and are skipped.
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string elementName=reader.Name;
						// The element name is captured first because this Read moves the reader
						// onto the element's text node, where ReadContentAsString returns the
						// field value.
						reader.Read();
						switch(elementName) {
							case "EServiceAccountNum":
								eserviceaccount.EServiceAccountNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "Guarantor":
								eserviceaccount.Guarantor=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "IpAddress":
								eserviceaccount.IpAddress=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "ListenerPort":
								eserviceaccount.ListenerPort=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "DateTimeLastHeartbeat":
								eserviceaccount.DateTimeLastHeartbeat=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss.fff",null);
								break;
							case "IsMobileWebEnabled":
								// Only the exact text "0" gives false; "1", "True" or any other
								// text gives true.
								eserviceaccount.IsMobileWebEnabled=reader.ReadContentAsString()!="0";
								break;
							case "IsWebSchedEnabled":
								eserviceaccount.IsWebSchedEnabled=reader.ReadContentAsString()!="0";
								break;
							case "IsNexmoEnabled":
								eserviceaccount.IsNexmoEnabled=reader.ReadContentAsString()!="0";
								break;
							case "IsPatientPortalEnabled":
								eserviceaccount.IsPatientPortalEnabled=reader.ReadContentAsString()!="0";
								break;
							case "IsWebFormsEnabled":
								eserviceaccount.IsWebFormsEnabled=reader.ReadContentAsString()!="0";
								break;
							case "ProgramVersion":
								eserviceaccount.ProgramVersion=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "ListenerType":
								// The ordinal is parsed as an int and handed to ToEnumFromOrdinal,
								// mirroring the ToOrdinalFromEnum call in Serialize.
								eserviceaccount.ListenerType=WebCoreExtensions.ToEnumFromOrdinal<ListenerServiceType>(Convert.ToInt32(reader.ReadContentAsString()));
								break;
							case "DateTimeLastHeartbeatProxy":
								eserviceaccount.DateTimeLastHeartbeatProxy=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss.fff",null);
								break;
							case "IsConfirmationRequestEnabled":
								eserviceaccount.IsConfirmationRequestEnabled=reader.ReadContentAsString()!="0";
								break;
							case "IsWebSchedNewPatApptEnabled":
								eserviceaccount.IsWebSchedNewPatApptEnabled=reader.ReadContentAsString()!="0";
								break;
							case "IsBundleEnabled":
								eserviceaccount.IsBundleEnabled=reader.ReadContentAsString()!="0";
								break;
							case "Legacy":
								// Enum.Parse matches the member name case-sensitively and also
								// accepts a numeric string, and unmatched text throws, which
								// aborts the whole deserialization.
								eserviceaccount.Legacy=(EServiceLegacy)Enum.Parse(typeof(EServiceLegacy),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));
								break;
							case "HasClinics":
								eserviceaccount.HasClinics=(YN)Enum.Parse(typeof(YN),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));
								break;
							case "IsResellerSoftwareOnlyEnabled":
								eserviceaccount.IsResellerSoftwareOnlyEnabled=reader.ReadContentAsString()!="0";
								break;
							case "IsWebSchedAsapEnabled":
								eserviceaccount.IsWebSchedAsapEnabled=reader.ReadContentAsString()!="0";
								break;
							case "ProxyInstanceNum":
								eserviceaccount.ProxyInstanceNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "Country":
								eserviceaccount.Country=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "MsgChargeUSDOverride":
								// The en-US number format is used so that a dot-separated value
								// written by Serialize parses the same way on a machine whose
								// culture uses a comma.
								eserviceaccount.MsgChargeUSDOverride=Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								break;
							case "SuperFamily":
								eserviceaccount.SuperFamily=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "DateTimeLastHeartbeatPortalInvites":
								eserviceaccount.DateTimeLastHeartbeatPortalInvites=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss.fff",null);
								break;
							case "IsEClipboardEnabled":
								eserviceaccount.IsEClipboardEnabled=reader.ReadContentAsString()!="0";
								break;
							case "RegistrationKeyNum":
								eserviceaccount.RegistrationKeyNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "PatNum":
								eserviceaccount.PatNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "RegKey":
								eserviceaccount.RegKey=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "Note":
								eserviceaccount.Note=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "DateStarted":
								eserviceaccount.DateStarted=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss.fff",null);
								break;
							case "DateDisabled":
								eserviceaccount.DateDisabled=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss.fff",null);
								break;
							case "DateEnded":
								eserviceaccount.DateEnded=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss.fff",null);
								break;
							case "IsForeign":
								eserviceaccount.IsForeign=reader.ReadContentAsString()!="0";
								break;
							case "UsesServerVersion":
								eserviceaccount.UsesServerVersion=reader.ReadContentAsString()!="0";
								break;
							case "IsFreeVersion":
								eserviceaccount.IsFreeVersion=reader.ReadContentAsString()!="0";
								break;
							case "IsOnlyForTesting":
								eserviceaccount.IsOnlyForTesting=reader.ReadContentAsString()!="0";
								break;
							case "VotesAllotted":
								eserviceaccount.VotesAllotted=Convert.ToInt32(reader.ReadContentAsString());
								break;
							case "IsResellerCustomer":
								eserviceaccount.IsResellerCustomer=reader.ReadContentAsString()!="0";
								break;
							case "HasEarlyAccess":
								eserviceaccount.HasEarlyAccess=reader.ReadContentAsString()!="0";
								break;
						}
					}
				}
			}
			// The same object is returned whether every element was present or only some were;
			// unfilled fields are not reported.
			return eserviceaccount;
		}

		/// <summary>
		/// Builds one account per DataTable row by reading each column by name. A row whose
		/// conversions throw for any reason is skipped silently, so the returned list can be
		/// shorter than Rows.Count and its indexes need not line up with row indexes.
		/// </summary>
		public static List<EServiceAccountCur> FromDataTable(DataTable dataTable) {
			List<EServiceAccountCur> listEServiceAccounts=new List<EServiceAccountCur>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					EServiceAccountCur eserviceaccount=new EServiceAccountCur();
					// A missing column makes the indexer throw, which the catch below absorbs, so
					// a table lacking any one of these columns yields an empty list rather than an
					// error.
					eserviceaccount.EServiceAccountNum=Convert.ToInt64(dataTable.Rows[i]["EServiceAccountNum"]);
					eserviceaccount.Guarantor=Convert.ToInt64(dataTable.Rows[i]["Guarantor"]);
					// Convert.ToString turns DBNull into an empty string, so null text columns
					// produce empty strings instead of dropping the row, while a DBNull in a
					// numeric column makes Convert.ToInt64 throw and the row is skipped.
					eserviceaccount.IpAddress=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["IpAddress"]));
					eserviceaccount.ListenerPort=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ListenerPort"]));
					// Timestamps are read as text and handed to SIn.DateT instead of going through
					// the exact-pattern parse used in Deserialize.
					eserviceaccount.DateTimeLastHeartbeat=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeLastHeartbeat"]));
					// Boolean columns are converted to a 16-bit integer first, so 0 gives false
					// and any other number gives true; text such as "True" fails in ToInt16 and
					// the row is skipped.
					eserviceaccount.IsMobileWebEnabled=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsMobileWebEnabled"]));
					eserviceaccount.IsWebSchedEnabled=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsWebSchedEnabled"]));
					eserviceaccount.IsNexmoEnabled=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsNexmoEnabled"]));
					eserviceaccount.IsPatientPortalEnabled=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsPatientPortalEnabled"]));
					eserviceaccount.IsWebFormsEnabled=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsWebFormsEnabled"]));
					eserviceaccount.ProgramVersion=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ProgramVersion"]));
					// ListenerType is stored as an ordinal, the same encoding ListToTable writes.
					eserviceaccount.ListenerType=WebCoreExtensions.ToEnumFromOrdinal<ListenerServiceType>(Convert.ToInt32(dataTable.Rows[i]["ListenerType"]));
					eserviceaccount.DateTimeLastHeartbeatProxy=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeLastHeartbeatProxy"]));
					eserviceaccount.IsConfirmationRequestEnabled=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsConfirmationRequestEnabled"]));
					eserviceaccount.IsWebSchedNewPatApptEnabled=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsWebSchedNewPatApptEnabled"]));
					eserviceaccount.IsBundleEnabled=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsBundleEnabled"]));
					// Legacy and HasClinics are stored by enum name, and the name is parsed after
					// ReplaceEscapes; a name that no longer exists throws and drops the row.
					eserviceaccount.Legacy=(EServiceLegacy)Enum.Parse(typeof(EServiceLegacy),SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Legacy"])));
					eserviceaccount.HasClinics=(YN)Enum.Parse(typeof(YN),SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["HasClinics"])));
					eserviceaccount.IsResellerSoftwareOnlyEnabled=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsResellerSoftwareOnlyEnabled"]));
					eserviceaccount.IsWebSchedAsapEnabled=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsWebSchedAsapEnabled"]));
					eserviceaccount.ProxyInstanceNum=Convert.ToInt64(dataTable.Rows[i]["ProxyInstanceNum"]);
					eserviceaccount.Country=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Country"]));
					// No culture is passed here, so a string value in this column is parsed with
					// the current culture, unlike the en-US parse in Deserialize.
					eserviceaccount.MsgChargeUSDOverride=Convert.ToSingle(dataTable.Rows[i]["MsgChargeUSDOverride"]);
					eserviceaccount.SuperFamily=Convert.ToInt64(dataTable.Rows[i]["SuperFamily"]);
					eserviceaccount.DateTimeLastHeartbeatPortalInvites=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeLastHeartbeatPortalInvites"]));
					eserviceaccount.IsEClipboardEnabled=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsEClipboardEnabled"]));
					eserviceaccount.RegistrationKeyNum=Convert.ToInt64(dataTable.Rows[i]["RegistrationKeyNum"]);
					eserviceaccount.PatNum=Convert.ToInt64(dataTable.Rows[i]["PatNum"]);
					eserviceaccount.RegKey=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["RegKey"]));
					eserviceaccount.Note=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Note"]));
					eserviceaccount.DateStarted=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateStarted"]));
					eserviceaccount.DateDisabled=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateDisabled"]));
					eserviceaccount.DateEnded=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateEnded"]));
					eserviceaccount.IsForeign=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsForeign"]));
					eserviceaccount.UsesServerVersion=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["UsesServerVersion"]));
					eserviceaccount.IsFreeVersion=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsFreeVersion"]));
					eserviceaccount.IsOnlyForTesting=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsOnlyForTesting"]));
					eserviceaccount.VotesAllotted=Convert.ToInt32(dataTable.Rows[i]["VotesAllotted"]);
					eserviceaccount.IsResellerCustomer=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsResellerCustomer"]));
					eserviceaccount.HasEarlyAccess=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["HasEarlyAccess"]));
					// The account is added only after every field has converted, so no partly
					// filled object ever enters the list.
					listEServiceAccounts.Add(eserviceaccount);
				}
				catch {
					// The failing row is discarded and no error is recorded, and the loop moves on
					// to the next row.
					continue;
				}
			}
			// An empty table, or one in which every row failed, gives an empty list rather than
			// null.
			return listEServiceAccounts;
		}

		///<summary>Converts a list of EServiceAccounts into a DataTable with one column per field and one row per account.</summary>
		public static DataTable ListToTable(List<EServiceAccountCur> listEServiceAccounts,string tableName="") {
			// A null or empty name falls back to "EServiceAccount".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="EServiceAccount";
			}
			DataTable dataTable=new DataTable(tableName);
			// Columns are added without a type, so each one is a string column; their names are
			// the ones FromDataTable reads, and their order sets the positions used by Rows.Add
			// below.
			dataTable.Columns.Add("EServiceAccountNum");
			dataTable.Columns.Add("Guarantor");
			dataTable.Columns.Add("IpAddress");
			dataTable.Columns.Add("ListenerPort");
			dataTable.Columns.Add("DateTimeLastHeartbeat");
			dataTable.Columns.Add("IsMobileWebEnabled");
			dataTable.Columns.Add("IsWebSchedEnabled");
			dataTable.Columns.Add("IsNexmoEnabled");
			dataTable.Columns.Add("IsPatientPortalEnabled");
			dataTable.Columns.Add("IsWebFormsEnabled");
			dataTable.Columns.Add("ProgramVersion");
			dataTable.Columns.Add("ListenerType");
			dataTable.Columns.Add("DateTimeLastHeartbeatProxy");
			dataTable.Columns.Add("IsConfirmationRequestEnabled");
			dataTable.Columns.Add("IsWebSchedNewPatApptEnabled");
			dataTable.Columns.Add("IsBundleEnabled");
			dataTable.Columns.Add("Legacy");
			dataTable.Columns.Add("HasClinics");
			dataTable.Columns.Add("IsResellerSoftwareOnlyEnabled");
			dataTable.Columns.Add("IsWebSchedAsapEnabled");
			dataTable.Columns.Add("ProxyInstanceNum");
			dataTable.Columns.Add("Country");
			dataTable.Columns.Add("MsgChargeUSDOverride");
			dataTable.Columns.Add("SuperFamily");
			dataTable.Columns.Add("DateTimeLastHeartbeatPortalInvites");
			dataTable.Columns.Add("IsEClipboardEnabled");
			dataTable.Columns.Add("RegistrationKeyNum");
			dataTable.Columns.Add("PatNum");
			dataTable.Columns.Add("RegKey");
			dataTable.Columns.Add("Note");
			dataTable.Columns.Add("DateStarted");
			dataTable.Columns.Add("DateDisabled");
			dataTable.Columns.Add("DateEnded");
			dataTable.Columns.Add("IsForeign");
			dataTable.Columns.Add("UsesServerVersion");
			dataTable.Columns.Add("IsFreeVersion");
			dataTable.Columns.Add("IsOnlyForTesting");
			dataTable.Columns.Add("VotesAllotted");
			dataTable.Columns.Add("IsResellerCustomer");
			dataTable.Columns.Add("HasEarlyAccess");
			// An empty list produces a table with all forty columns and no rows.
			foreach(EServiceAccountCur eserviceaccount in listEServiceAccounts) {
				// Rows.Add assigns its forty values by position, so they must stay in the same
				// order as the columns above; inserting a field in only one of the two places
				// shifts every later value into the wrong column. String fields are added as they
				// are, with no escaping, while FromDataTable applies ReplaceEscapes when reading
				// them back.
				dataTable.Rows.Add(SOut.Long(eserviceaccount.EServiceAccountNum),
					SOut.Long(eserviceaccount.Guarantor),
					eserviceaccount.IpAddress,
					eserviceaccount.ListenerPort,
					SOut.DateT(eserviceaccount.DateTimeLastHeartbeat,false),
					SOut.Bool(eserviceaccount.IsMobileWebEnabled),
					SOut.Bool(eserviceaccount.IsWebSchedEnabled),
					SOut.Bool(eserviceaccount.IsNexmoEnabled),
					SOut.Bool(eserviceaccount.IsPatientPortalEnabled),
					SOut.Bool(eserviceaccount.IsWebFormsEnabled),
					eserviceaccount.ProgramVersion,
					SOut.Int(eserviceaccount.ListenerType.ToOrdinalFromEnum()),
					SOut.DateT(eserviceaccount.DateTimeLastHeartbeatProxy,false),
					SOut.Bool(eserviceaccount.IsConfirmationRequestEnabled),
					SOut.Bool(eserviceaccount.IsWebSchedNewPatApptEnabled),
					SOut.Bool(eserviceaccount.IsBundleEnabled),
					eserviceaccount.Legacy.ToString(),
					eserviceaccount.HasClinics.ToString(),
					SOut.Bool(eserviceaccount.IsResellerSoftwareOnlyEnabled),
					SOut.Bool(eserviceaccount.IsWebSchedAsapEnabled),
					SOut.Long(eserviceaccount.ProxyInstanceNum),
					eserviceaccount.Country,
					SOut.Float(eserviceaccount.MsgChargeUSDOverride),
					SOut.Long(eserviceaccount.SuperFamily),
					SOut.DateT(eserviceaccount.DateTimeLastHeartbeatPortalInvites,false),
					SOut.Bool(eserviceaccount.IsEClipboardEnabled),
					SOut.Long(eserviceaccount.RegistrationKeyNum),
					SOut.Long(eserviceaccount.PatNum),
					eserviceaccount.RegKey,
					eserviceaccount.Note,
					SOut.DateT(eserviceaccount.DateStarted,false),
					SOut.DateT(eserviceaccount.DateDisabled,false),
					SOut.DateT(eserviceaccount.DateEnded,false),
					SOut.Bool(eserviceaccount.IsForeign),
					SOut.Bool(eserviceaccount.UsesServerVersion),
					SOut.Bool(eserviceaccount.IsFreeVersion),
					SOut.Bool(eserviceaccount.IsOnlyForTesting),
					SOut.Int(eserviceaccount.VotesAllotted),
					SOut.Bool(eserviceaccount.IsResellerCustomer),
					SOut.Bool(eserviceaccount.HasEarlyAccess));
			}
			// The returned table is new on each call and shares nothing with the input list beyond
			// the values copied into it.
			return dataTable;
		}
	}
}
