/*
 * Sets the inherited Type to "DtoGetBool" when constructed.
 */
using System;

namespace CalmeFen {
	public class DtoGetBool:DataTransferObject {
		public DtoGetBool() {
			Type="DtoGetBool";
		}
	}
}
