/*
 * Sets the inherited Type to "DtoGetVoid" when constructed.
 */
using System;

namespace CalmeFen {
	public class DtoGetVoid : DataTransferObject {
		public DtoGetVoid() {
			Type = "DtoGetVoid";
		}
	}
}
