/*
 * Pairs an ISO31661 country code with a Desc string; the type holds data only.
 */
using WeldaNex;

namespace CalmeFen.TableTypes {
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = false, AutoGenCSharpDataInterface = false)]
	public class CountryCodeFP {
		public ISO31661 CountryCode;
		public string Desc;
	}
}
