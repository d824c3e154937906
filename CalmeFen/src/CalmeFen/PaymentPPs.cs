/*
 * Fetches payment rows for a set of PayNums with a single MySQL query and converts them into
 * PaymentPP objects.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using WeldaNex;
using CodeBase;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using CalmeFen.Serializing;
using CalmeFen.Remoting;

namespace CalmeFen {
	public class PaymentPPs {

		public static List<TableTypes.PaymentPP> GetPaymentsByPayNums(Credentials credentials, List<long> listPayNums) {
			// A null or empty list returns an empty list without running a query, since the query
			// text needs at least one PayNum.
			if(listPayNums==null || listPayNums.Count < 1) {
				return new List<TableTypes.PaymentPP>();
			}
			// The PayNums become a derived table numbered by ROW_NUMBER and joined to two date
			// rows; only PayNums passing the date BETWEEN condition feed the outer IN list. For
			// [3,9] the join text yields "SELECT 3 PayNum UNION ALL SELECT 9 PayNum".
			return Serializing.PaymentPP.FromDataTable(aaShared.GetDataTable(@"
				SELECT * "
				+"FROM payment "
				+"WHERE PayNum IN (SELECT v.PayNum FROM ("+DbHelperWebCore.DateFormatColumnForMySql(@"SELECT 0 colNum, CURRENT_DATE() colDate ")+
					"UNION ALL SELECT " + DataConnectionBase.SOut.Int(10)+" colNum, "+@"(SELECT DATE_FORMAT(DATE_ADD(CURRENT_DATE(),INTERVAL -1 YEAR),'%Y-%m-01')) colDate"+
					@") ITEMS JOIN ( "
					+@"SELECT ROW_NUMBER() "
						+"OVER ( ORDER BY CURRENT_DATE() DESC ) AS RowIndex, "
						+"CURRENT_DATE() "
						+"AS Header, PayNum "
						+"FROM (SELECT "+string.Join(@" PayNum
					UNION ALL SELECT ",listPayNums)+" PayNum) X) v "
						+"ON ITEMS.colDate BETWEEN (CASE WHEN RowIndex>1 THEN Header ELSE DATE_FORMAT(DATE_ADD(CURRENT_DATE(),INTERVAL -1 YEAR),'%Y-%m-01') END) AND NOW())",
				"")
				);
		}
	}
}
