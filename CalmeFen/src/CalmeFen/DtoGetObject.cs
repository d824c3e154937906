/*
 * Sets Type to "DtoGetObject"; the ObjectType field names the object.
 */
using System;

namespace CalmeFen {
	public class DtoGetObject:DataTransferObject {
		public string ObjectType;

		public DtoGetObject() {
			Type="DtoGetObject";
		}
	}
}
