using System;
using System.Linq;

namespace CalmeFen {
	///<summary>Tells ConvertDatabaseToJava program, which C# tables, to auto generate *base oracle and mysql classes from.
	///These superclasses hold all the generated methods, leaving internal specalization abilities for the subclass table .cs files.</summary>
	[AttributeUsage(AttributeTargets.Class,AllowMultiple=false)]
	public class TableTypeWebCoreAttribute:System.Attribute {
		///<summary>Tells ConvertDatabaseToJava if they need to generate a java file for a .net C# class.
		///Some .net classes have no equavilent java class e.g. DataTable objects.</summary>
		public bool HasJavaTableType { get; set; }
		///<summary>Tell ConvertDatabaseToC# whether or not to auto generate a DtoData object that C# code needs.
		///True, by default. You must register your C# CrudData Interface API Call in SerializationMappings.cs.</summary>
		public bool AutoGenCSharpDataInterface { get; set; }
		///<summary>Tells ConvertDatabaseToJava whether or not to auto generate per class Dto wrappers.
		///True, by default just for simpler java runtime gets and sets.</summary>
		public bool AutoGenJavaDtoMethods { get; set; }
		///<summary>Tells ConvertDatabaseToC# whether or not to generate service invocation methods into wrappers for calling remote data to CustomerPortal C# hibernate code.
		///True, by default. Set false when writing a special RAE method in a TableObject class for a table and special RAE request must be invoked manually.</summary>
		public bool AutoGenCSharpDtoMethods { get; set; }
	}
}
