using System;

namespace CalmeFen {
	///<summary>On a Dto method: names the serializer (a class in CalmeFen.Serializing) the server writes the method's result with.
	///A Dto method without it gets its result written as a plain "Object".</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class SerializeMethodAttribute:Attribute {
		public string ObjectType;

		public SerializeMethodAttribute(string objectType) {
			ObjectType=objectType;
		}
	}
}
