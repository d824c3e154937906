/*
 * Builds a DataTable of user rows, one untyped string column per field, with numbers and flags
 * formatted by the shared SOut writer.
 */
using System.Collections.Generic;
using System.Data;
using DataConnectionBase;

namespace CalmeFen.Serializing {
	public class Userod {
		///<summary>An empty or null tableName falls back to "Userod". The password is not written.</summary>
		public static DataTable ListToTable(List<WeldaNex.Userod> listUserods,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="Userod";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("UserNum");
			table.Columns.Add("UserName");
			table.Columns.Add("ProvNum");
			table.Columns.Add("ClinicNum");
			table.Columns.Add("IsHidden");
			table.Columns.Add("ClinicIsRestricted");
			foreach(WeldaNex.Userod userod in listUserods) {
				// Values are matched to columns by position, so this argument order must follow
				// the Columns.Add order above; UserName goes in unformatted.
				table.Rows.Add(SOut.Long(userod.UserNum),
					userod.UserName,
					SOut.Long(userod.ProvNum),
					SOut.Long(userod.ClinicNum),
					SOut.Bool(userod.IsHidden),
					SOut.Bool(userod.ClinicIsRestricted));
			}
			return table;
		}
	}
}
