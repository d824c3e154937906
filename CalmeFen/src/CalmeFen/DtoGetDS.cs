/*
 * Sets the inherited Type to "DtoGetDS" when constructed.
 */
using System;

namespace CalmeFen {
	public class DtoGetDS:DataTransferObject {
		public DtoGetDS() {
			Type="DtoGetDS";
		}
	}
}
