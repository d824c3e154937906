/*
 * Sets the inherited Type to "DtoGetTableLow" when constructed.
 */
using System;
using WeldaNex;
using DataConnectionBase;

namespace CalmeFen {
	public class DtoGetTableLow:DataTransferObject {
		public DtoGetTableLow() {
			Type="DtoGetTableLow";
		}
	}
}
