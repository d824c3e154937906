using System;

namespace WeldaNex {
	///<summary>Marks a class as the row type of a table, for the code that writes its Crud class.</summary>
	[AttributeUsage(AttributeTargets.Class,AllowMultiple=false)]
	public class CrudTableAttribute:Attribute {
		///<summary>The Crud class gets a Sync method.</summary>
		public bool IsSynchable { get; set; }
		///<summary>The Crud class gets methods that write many rows in one command.</summary>
		public bool HasBatchWriteMethods { get; set; }
	}

	///<summary>How the Crud class treats one field.</summary>
	[AttributeUsage(AttributeTargets.Field,AllowMultiple=false)]
	public class CrudColumnAttribute:Attribute {
		public bool IsPriKey { get; set; }
		///<summary>The field is not stored.</summary>
		public bool IsNotDbColumn { get; set; }
		public CrudSpecialColType SpecialType { get; set; }
	}

	///<summary>Columns that are stored or filled other than by their type.</summary>
	public enum CrudSpecialColType {
		None,
		///<summary>A date set by the database when the row is inserted.</summary>
		DateEntry,
		///<summary>A date with a time.</summary>
		DateT,
		///<summary>A date and time set by the database when the row is inserted.</summary>
		DateTEntry,
		///<summary>A list of enum values stored as their names, comma separated.</summary>
		EnumAsCsv,
		///<summary>An enum stored as its name.</summary>
		EnumAsString,
		///<summary>Text that may be long; sent as a parameter.</summary>
		TextIsClob,
		///<summary>Set by the database whenever the row changes.</summary>
		TimeStamp,
		///<summary>Text kept short (varchar).</summary>
		VarChar
	}
}
