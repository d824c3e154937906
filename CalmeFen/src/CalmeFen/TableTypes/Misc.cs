using WeldaNex;

namespace CalmeFen.TableTypes {
	///<summary>For miscellaneous DTO's that don't do anything more than hold data to transport</summary>
	[TableTypeWebCore(HasJavaTableType = false, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface=true)]
	public class Misc {
		/// <summary>
		/// Holds no state; exists as a target for the generated DTO methods.
		/// </summary>
		public Misc() {}
	}
}
