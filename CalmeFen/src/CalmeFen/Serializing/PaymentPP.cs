/*
 * Converts PaymentPP records to and from XML strings and DataTable rows. Serialize writes six
 * child elements, and Deserialize reads them back by element name, so their order inside the root
 * does not matter and unknown names are passed over. In XML, dates use the round-trip "o" format
 * and amounts use en-US number formatting, so a value written on one machine parses the same on
 * another. FromDataTable and ListToTable map the same six fields to columns, and FromDataTable
 * drops any row that throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq.Expressions;
using System.Text;
using System.Xml;
using CodeBase;
using DataConnectionBase;
using CalmeFen.Extensions;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing
{
	///<summary>Used for serizlizing/deserializing PaymentPP passed across HQ network</summary>
	public class PaymentPP
	{
		public PaymentPP()
		{
		}

		///<summary>Serializes paymentpp class object so that it is sent over the wire for our desktop clients. Leave serialization alone.</summary>
		public static string Serialize(TableTypes.PaymentPP paymentpp)
		{
			StringBuilder strb=new StringBuilder();
			// A null payment becomes a self-closing root element. Deserialize recognizes that
			// element and returns null, so null survives the round trip.
			if(paymentpp==null)
			{
				strb.Append("<PaymentPP/>");
				return strb.ToString();
			}
			strb.Append("<PaymentPP>");
			strb.Append("<PayNum>").Append(paymentpp.PayNum).Append("</PayNum>");
			strb.Append("<PatNamePayor>").Append(SerializeStringEscapes.EscapeForXml(paymentpp.PatNamePayor)).Append("</PatNamePayor>");
			strb.Append("<PayDate>").Append(paymentpp.PayDate.ToString("o")).Append("</PayDate>");
			strb.Append("<PayAmt>").Append(paymentpp.PayAmt.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</PayAmt>");//some countries use commas in this field.
			strb.Append("<PayMethod>").Append(SerializeStringEscapes.EscapeForXml(paymentpp.PayMethod)).Append("</PayMethod>");
			// The status is written as the number from ToOrdinalFromEnum. Deserialize and
			// FromDataTable turn it back with ToEnumFromOrdinal, so the two must stay paired.
			strb.Append("<ProcessStatus>").Append(paymentpp.ProcessStatus.ToOrdinalFromEnum()).Append("</ProcessStatus>");
			strb.Append("</PaymentPP>");
			return strb.ToString();
		}

		///<summary>Deserializes paymentpp class object on the client side of the HQ web service that was sent over the wire from the cloud server.</summary>
		public static TableTypes.PaymentPP Deserialize(string xml)
		{
			TableTypes.PaymentPP paymentpp=new TableTypes.PaymentPP();
			using(XmlReader reader=XmlReader.Create(new System.IO.StringReader(xml)))
			{
				reader.MoveToContent();
				// This matches the null case at the top of Serialize. An empty root yields null,
				// not a default object.
				if(reader.IsEmptyElement)
				{
					return null;
				}
				while(reader.Read())
				{
					if(!reader.IsStartElement())
					{
						continue;
					}
					string name=reader.Name;
					// This step moves from the start tag onto its text, so ReadContentAsString in
					// the matching case reads the element's value.
					reader.Read();
					switch(name)
					{
						case "PayNum":
							paymentpp.PayNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "PatNamePayor":
							paymentpp.PatNamePayor=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "PayDate":
							// ParseExact with "o" only accepts the round-trip format written by
							// Serialize. Any other date text throws rather than being guessed.
							paymentpp.PayDate=DateTime.ParseExact(reader.ReadContentAsString(),"o",null);
							break;
						case "PayAmt":
							// This uses the same en-US format as Serialize. For example, "1234.5"
							// still parses as 1234.5 on a machine whose culture uses a comma for
							// decimals.
							paymentpp.PayAmt=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
						case "PayMethod":
							paymentpp.PayMethod=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "ProcessStatus":
							paymentpp.ProcessStatus=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.ProcessStat>();
							break;
					}
				}
			}
			return paymentpp;
		}

		/// <summary>Gets PaymentPP objects from the passed in .NET DataTable.</summary>
		public static List<TableTypes.PaymentPP> FromDataTable(DataTable dataTable)
		{
			List<TableTypes.PaymentPP> listPaymentPPs=new List<TableTypes.PaymentPP>();
			for(int i=0;i<dataTable.Rows.Count;i++)
			{
				// Any conversion failure, such as a DBNull in PayNum, drops only that row. Earlier
				// and later rows are still returned.
				try {
					TableTypes.PaymentPP paymentpp=new TableTypes.PaymentPP();
					paymentpp.PayNum=Convert.ToInt64(dataTable.Rows[i]["PayNum"]);
					paymentpp.PatNamePayor=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PatNamePayor"]));
					// Table dates go through SIn.DateT, not the "o" format. This pairs with
					// SOut.DateT in ListToTable.
					paymentpp.PayDate=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["PayDate"]));
					paymentpp.PayAmt=Convert.ToDouble(dataTable.Rows[i]["PayAmt"]);
					paymentpp.PayMethod=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PayMethod"]));
					paymentpp.ProcessStatus=Convert.ToInt32(dataTable.Rows[i]["ProcessStatus"]).ToEnumFromOrdinal<WeldaNex.ProcessStat>();
					listPaymentPPs.Add(paymentpp);
				}
				catch {
					//just move on to the next one
				}
			}
			return listPaymentPPs;
		}

		/// <summary>Gets a .NET DataTable from generic List of PaymentPP objects.</summary>
		public static DataTable ListToTable(List<TableTypes.PaymentPP> listPaymentPPs,string tableName="")
		{
			if(string.IsNullOrEmpty(tableName))
			{
				tableName="PaymentPP";
			}
			DataTable dataTable=new DataTable(tableName);
			dataTable.Columns.Add("PayNum");
			dataTable.Columns.Add("PatNamePayor");
			dataTable.Columns.Add("PayDate");
			dataTable.Columns.Add("PayAmt");
			dataTable.Columns.Add("PayMethod");
			dataTable.Columns.Add("ProcessStatus");
			foreach(TableTypes.PaymentPP paymentpp in listPaymentPPs)
			{
				// Numeric and date values pass through the SOut helpers, which FromDataTable reads
				// back with Convert and SIn.
				dataTable.Rows.Add(SOut.Long(paymentpp.PayNum),paymentpp.PatNamePayor,SOut.DateT(paymentpp.PayDate,false),
					SOut.Double(paymentpp.PayAmt,true),paymentpp.PayMethod,SOut.Int(paymentpp.ProcessStatus.ToOrdinalFromEnum()));
			}
			return dataTable;
		}

	}
}
