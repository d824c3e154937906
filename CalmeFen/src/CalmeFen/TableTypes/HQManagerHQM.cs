using System;

namespace CalmeFen.TableTypes {
	///<summary>Object used as a data transfer object for HQManager & HQ dashboard entries.</summary>
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface=true)]
	public class HQManagerHQM {
		/// <summary>
		/// Empty marker type; its members come from the DTO generation that the attribute enables.
		/// </summary>
		public HQManagerHQM() {}
	}
}
