using WeldaNex;
using Newtonsoft.Json;

namespace CalmeFen.TableTypes {
	/// <summary>Stored in memory on Gateway. Not an actual table.</summary>
	[TableTypeWebCore(HasJavaTableType = false, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = false, AutoGenCSharpDataInterface = true)]
	public class SessionToken:TableBase {
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey=true)]
		[JsonIgnore]
		public long SessionTokenNum;
		/// <summary>
		/// Token text; SessionTokenNum is excluded from json, so only Token is serialized.
		/// </summary>
		public string Token;
	}
}
