/*
 * Declares one private static string array in the partial EhrCodeList class.
 */
using WeldaNex;

namespace EHR {
		public partial class EhrCodeList {
		private static string[] n= {
			"RxNorm"
		};
	}
}
