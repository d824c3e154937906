/*
 * A CRUD row holding a contact name and phone number, whose primary key JsonIgnore leaves out of
 * JSON output.
 */
using WeldaNex;
using Newtonsoft.Json;

namespace CalmeFen.TableTypes {
	[TableTypeWebCore(HasJavaTableType = false, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = false, AutoGenCSharpDataInterface = true)]
	public class EmployeeContact : TableBase {
		[CrudColumn(IsPriKey = true)]
		[JsonIgnore]
		public long EmployeeContactNum;
		public string Name;
		public string PhoneNumber;
	}
}
