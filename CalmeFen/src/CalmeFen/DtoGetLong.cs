/*
 * A data transfer object that adds no fields and names its own type in Type.
 */
using System;

namespace CalmeFen {
	public class DtoGetLong:DataTransferObject {
		public DtoGetLong() {
			Type="DtoGetLong";
		}
	}
}
