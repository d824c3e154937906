/*
 * Sets the inherited Type to "DtoGetInt" when constructed.
 */
using System;

namespace CalmeFen {
	public class DtoGetInt:DataTransferObject {
		public DtoGetInt() {
			Type="DtoGetInt";
		}
	}
}
