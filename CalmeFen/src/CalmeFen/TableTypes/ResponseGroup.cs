using WeldaNex;
using System;
using Newtonsoft.Json;

namespace CalmeFen.TableTypes {
	/// <summary>
	/// A row assigns one employee contact to the device or service named by FKey and FKeyType.
	/// </summary>
	[TableTypeWebCore(HasJavaTableType = false, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = false, AutoGenCSharpDataInterface = true)]
	[CrudTable(HasBatchWriteMethods=true)]
	public class ResponseGroup:TableBase{
		///<summary>Primary key.</summary>
		[JsonIgnore]
		[CrudColumn(IsPriKey=true)]
		public long ResponseGroupNum;
		///<summary>FK to employeecontact.EmployeeContactNum.</summary>
		public long EmployeeContactNum;
		/// <summary>
		/// Position of this contact within its group.
		/// </summary>
		public int ResponseOrder;
		///<summary>Generic FKey.</summary>
		public long FKey;
		///<summary>Enum or something identifying the FKey.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.EnumAsCsv)]
		public FKeyTypeHM FKeyType;
		///<summary>The employee assigned to this response group object.</summary>
		[CrudColumn(IsNotDbColumn=true)]
		public EmployeeContact Contact;
	}
}
