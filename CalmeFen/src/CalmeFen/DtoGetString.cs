/*
 * A data transfer object that adds no fields and names its own type in Type.
 */
using System;

namespace CalmeFen {
	public class DtoGetString:DataTransferObject {
		public DtoGetString() {
			Type="DtoGetString";
		}
	}
}
