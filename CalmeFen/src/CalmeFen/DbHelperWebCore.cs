/*
 * Holds .NET and MySQL date-time format strings and wraps a column name in MySQL DATE_FORMAT.
 */
namespace CalmeFen {
	public class DbHelperWebCore {
		public const string DotNetDateTimeFormat="yyyy-MM-dd HH:mm:ss";
		public const string MySqlDateTimeFormat="%Y-%m-%d %H:%i:%s";
		public static string DateFormatColumnForMySql(string colName) {
			return "DATE_FORMAT(" + colName + ",'%Y-%m-%d %H:%i:%s')";
		}

	}
}
