/*
 * Sets the inherited Type to "DtoGetTable" when constructed.
 */
using System;
using WeldaNex;
using DataConnectionBase;

namespace CalmeFen {
	public class DtoGetTable:DataTransferObject {
		public DtoGetTable() {
			Type="DtoGetTable";
		}
	}
}
