using System;

namespace CalmeFen {
	public partial class DtoObject {
		///<summary>For reading a dto back.</summary>
		public DtoObject() {
		}

		public DtoObject(object obj,string typeName) {
			Obj=obj;
			TypeName=typeName;
		}
	}
}
