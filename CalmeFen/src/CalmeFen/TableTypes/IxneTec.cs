using WeldaNex;

namespace CalmeFen.TableTypes {
	///<summary>Data management for occurrence reports.</summary>
	[TableTypeWebCore(HasJavaTableType=false,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=true,AutoGenCSharpDataInterface=true)]
	public class IxneTec {
		///<summary></summary>
		public IxneTec() {
		}
	}
}
