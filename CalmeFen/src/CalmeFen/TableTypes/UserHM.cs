using CalmeFen;

namespace CalmeFen.TableTypes {
	///<summary>Query row representation after stripping everything except user number and user name.
	///Used for the Email Message Window for the "Data" dropdown.</summary>
	[TableTypeWebCore(HasJavaTableType=true,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=false,AutoGenCSharpDataInterface=false)]
	public class UserHM {
		///<summary>Primary key.</summary>
		public long UserNum;
		/// <summary>
		/// The user name shown in the "Data" dropdown.
		/// </summary>
		public string UserName;
		/// <summary>
		/// Parameterless constructor, kept for serialization.
		/// </summary>
		public UserHM(){

		}
	}
}
