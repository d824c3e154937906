/*
 * Groups what a new-patient web scheduling page needs: a message, reason definitions, providers
 * and two flags.
 */
using System.Collections.Generic;
using WeldaNex;

namespace CalmeFen.TableTypes {
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class NewPatActWS {
		public string WebSchedNewPatApptMessage;
		public List<Def> ListReasonDefs;
		public bool DoFormatPhone;
		public bool DoAllowProvSelection;
		public List<ProviderWS> ListProviders;
	}
}
