/*
 * Converts TableTypes.SMSPhone records to and from a flat XML string, and between lists of them
 * and DataTables. Serialize writes one child element per field in a fixed order: escaped strings,
 * dates as yyyyMMddHHmmss, booleans as 1 or 0, and the provision status as its ordinal.
 * Deserialize parses those same element names back. FromDataTable and ListToTable map the same
 * fourteen fields to columns of matching names. The tag names, formats and escaping are shared by
 * Serialize and Deserialize, so changing one side means changing the other.
 */
using DataConnectionBase;
using CalmeFen.TableTypes;
using CalmeFen.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace CalmeFen.Serializing
{
	/// <summary>
	/// Holds only static conversion methods; the parameterless constructor carries no state.
	/// </summary>
	public class SMSPhone
	{

		public SMSPhone()
		{ }

		/// <summary>
		/// Builds the XML by appending text, so every string field goes through EscapeForXml before
		/// it lands between tags.
		/// </summary>
		public static string Serialize(TableTypes.SMSPhone smsphone)
		{
			StringBuilder strbuild = new StringBuilder();
			//return early if velement is null
			if (smsphone == null)
			{
				// A null record becomes a self-closing root, which Deserialize turns back into
				// null through its IsEmptyElement check.
				strbuild.Append("<SMSPhone/>");
				return strbuild.ToString();
			}
			strbuild.Append("<SMSPhone>");
			strbuild.Append("<SMSPhoneNum>").Append(smsphone.SMSPhoneNum).Append("</SMSPhoneNum>");
			strbuild.Append("<CustPatNum>").Append(smsphone.CustPatNum).Append("</CustPatNum>");
			strbuild.Append("<VLN>").Append(SerializeStringEscapes.EscapeForXml(smsphone.VLN)).Append("</VLN>");
			strbuild.Append("<ClinicNum>").Append(smsphone.ClinicNum).Append("</ClinicNum>");
			strbuild.Append("<CountryCode>").Append(SerializeStringEscapes.EscapeForXml(smsphone.CountryCode)).Append("</CountryCode>");
			// The fixed format keeps whole seconds only, so milliseconds are dropped and do not
			// come back through Deserialize.
			strbuild.Append("<DateTimeActivated>").Append(smsphone.DateTimeActivated.ToString("yyyyMMddHHmmss")).Append("</DateTimeActivated>");
			// The enum is written by member name, and Deserialize reads it back with Enum.Parse by
			// name, so renaming a member breaks older XML.
			strbuild.Append("<VendorPlatform>").Append(SerializeStringEscapes.EscapeForXml(smsphone.VendorPlatform.ToString())).Append("</VendorPlatform>");
			// Deserialize treats any text other than "0" as true, so "1" reads back as true.
			strbuild.Append("<IsTollFree>").Append(smsphone.IsTollFree ? "1" : "0").Append("</IsTollFree>");
			strbuild.Append("<ApiPassword>").Append(SerializeStringEscapes.EscapeForXml(smsphone.ApiPassword)).Append("</ApiPassword>");
			strbuild.Append("<SessionToken>").Append(SerializeStringEscapes.EscapeForXml(smsphone.SessionToken)).Append("</SessionToken>");
			// The status is stored as its ordinal rather than its name, paired with
			// ToEnumFromOrdinal on the read side.
			strbuild.Append("<ProvisionStatus>").Append(smsphone.ProvisionStatus.ToOrdinalFromEnum()).Append("</ProvisionStatus>");
			strbuild.Append("<RegistrationKeyNum>").Append(smsphone.RegistrationKeyNum).Append("</RegistrationKeyNum>");
			strbuild.Append("<DateTimeTransmit>").Append(smsphone.DateTimeTransmit.ToString("yyyyMMddHHmmss")).Append("</DateTimeTransmit>");
			strbuild.Append("<DateTimeExpired>").Append(smsphone.DateTimeExpired.ToString("yyyyMMddHHmmss")).Append("</DateTimeExpired>");
			strbuild.Append("</SMSPhone>");
			return strbuild.ToString();
		}

		public static TableTypes.SMSPhone Deserialize(string xml)
		{
			// The string is wrapped in a StringReader so XmlReader can parse it in memory; the
			// using block disposes the reader on every return path.
			using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
			{
				TableTypes.SMSPhone smsphone = new TableTypes.SMSPhone();
				// MoveToContent skips any declaration or whitespace and stops on the root element,
				// so the empty check tests the root itself.
				reader.MoveToContent();
				if (reader.IsEmptyElement)
				{
					return null;//very rare
				}
				// Each start element's name is captured before the reader moves onto its content,
				// because after that move reader.Name no longer refers to the tag.
				while (reader.Read())
				{
					if (reader.IsStartElement())
					{
						string elementName = reader.Name;
						reader.Read();//reader.Read(); covers both read null element & read content as string. Successive read on same element will fail.
						// Names that match no case fall through and are ignored, and fields with
						// no element keep the defaults of the new object.
						switch (elementName)
						{
							case "SMSPhoneNum":
								smsphone.SMSPhoneNum = Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "CustPatNum":
								smsphone.CustPatNum = Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "VLN":
								smsphone.VLN = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "ClinicNum":
								smsphone.ClinicNum = Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "CountryCode":
								smsphone.CountryCode = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "DateTimeActivated":
								smsphone.DateTimeActivated = DateTime.ParseExact(reader.ReadContentAsString(), "yyyyMMddHHmmss", null);
								break;
							case "VendorPlatform":
								// Escapes are undone before parsing, so the name matches the one
								// Serialize escaped; an unknown name makes Enum.Parse throw out of
								// this method.
								smsphone.VendorPlatform = (SMSVendor)Enum.Parse(typeof(SMSVendor),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));
								break;
							case "IsTollFree":
								smsphone.IsTollFree = reader.ReadContentAsString() != "0";
								break;
							case "ApiPassword":
								smsphone.ApiPassword = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "SessionToken":
								smsphone.SessionToken = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "ProvisionStatus":
								// The text is parsed to an int first, then mapped back to
								// ProvisionStat by position.
								smsphone.ProvisionStatus = Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<TableTypes.ProvisionStat>();
								break;
							case "RegistrationKeyNum":
								smsphone.RegistrationKeyNum = Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "DateTimeTransmit":
								smsphone.DateTimeTransmit = DateTime.ParseExact(reader.ReadContentAsString(), "yyyyMMddHHmmss", null);
								break;
							case "DateTimeExpired":
								smsphone.DateTimeExpired = DateTime.ParseExact(reader.ReadContentAsString(), "yyyyMMddHHmmss", null);
								break;
						}
					}
				}
				return smsphone;
			}
		}

		/// <summary>
		/// Reads rows by column name and returns one record for each row that converts fully.
		/// </summary>
		public static List<TableTypes.SMSPhone> FromDataTable(DataTable dataTable)
		{
			List<TableTypes.SMSPhone> smsphonelst = new List<TableTypes.SMSPhone>();

			for (int i = 0; i < dataTable.Rows.Count; i++)
			{
				// Any exception from a missing column or a bad value drops only that row, so the
				// list can be shorter than the table.
				try
				{
					TableTypes.SMSPhone smsphone = new TableTypes.SMSPhone();
					smsphone.SMSPhoneNum = Convert.ToInt64(dataTable.Rows[i]["SMSPhoneNum"]);
					smsphone.CustPatNum = Convert.ToInt64(dataTable.Rows[i]["CustPatNum"]);
					smsphone.VLN = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["VLN"]));
					smsphone.ClinicNum = Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
					smsphone.CountryCode = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CountryCode"]));
					smsphone.DateTimeActivated = SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeActivated"]));
					smsphone.VendorPlatform = (SMSVendor)Enum.Parse(typeof(SMSVendor), SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["VendorPlatform"])));
					// The stored number goes through Int16 and then to bool, so 0 gives false and
					// any nonzero value, such as 1, gives true.
					smsphone.IsTollFree = Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsTollFree"]));
					smsphone.ApiPassword = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ApiPassword"]));
					smsphone.SessionToken = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["SessionToken"]));
					smsphone.ProvisionStatus = Convert.ToInt32(dataTable.Rows[i]["ProvisionStatus"]).ToEnumFromOrdinal<TableTypes.ProvisionStat>();
					smsphone.RegistrationKeyNum = Convert.ToInt64(dataTable.Rows[i]["RegistrationKeyNum"]);
					smsphone.DateTimeTransmit = SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeTransmit"]));
					smsphone.DateTimeExpired = SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeExpired"]));
					smsphonelst.Add(smsphone);
				}
				catch
				{ }
			}
			return smsphonelst;
		}

		/// <summary>
		/// Columns are added without a type, so each one holds strings and the SOut helpers supply
		/// the text for non-string fields.
		/// </summary>
		public static DataTable ListToTable(List<TableTypes.SMSPhone> listSMSPhones, string tableName = "")
		{
			// A null or empty name falls back to "SMSPhone".
			if (string.IsNullOrEmpty(tableName))
			{
				tableName = "SMSPhone";
			}
			DataTable table = new DataTable(tableName);
			table.Columns.Add("SMSPhoneNum");
			table.Columns.Add("CustPatNum");
			table.Columns.Add("VLN");
			table.Columns.Add("ClinicNum");
			table.Columns.Add("CountryCode");
			table.Columns.Add("DateTimeActivated");
			table.Columns.Add("VendorPlatform");
			table.Columns.Add("IsTollFree");
			table.Columns.Add("ApiPassword");
			table.Columns.Add("SessionToken");
			table.Columns.Add("ProvisionStatus");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("DateTimeTransmit");
			table.Columns.Add("DateTimeExpired");

			foreach (TableTypes.SMSPhone smsphone in listSMSPhones)
			{
				// Values must follow the column order above, because Rows.Add fills columns by
				// position; string fields go in unescaped.
				table.Rows.Add(new object[]
				{
					SOut.Long(smsphone.SMSPhoneNum),
					SOut.Long(smsphone.CustPatNum),
					smsphone.VLN,
					SOut.Long(smsphone.ClinicNum),
					smsphone.CountryCode,
					SOut.DateT(smsphone.DateTimeActivated, false),
					smsphone.VendorPlatform.ToString(),
					SOut.Bool(smsphone.IsTollFree),
					smsphone.ApiPassword,
					smsphone.SessionToken,
					SOut.Int(smsphone.ProvisionStatus.ToOrdinalFromEnum()),
					SOut.Long(smsphone.RegistrationKeyNum),
					SOut.DateT(smsphone.DateTimeTransmit, false),
					SOut.DateT(smsphone.DateTimeExpired, false),
				});
			}
			// An empty list yields a table with all fourteen columns and no rows.
			return table;
		}



	}
}
