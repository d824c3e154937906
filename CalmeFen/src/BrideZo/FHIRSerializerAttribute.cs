using System;

namespace BrideZo{
	internal class FHIRSerializerAttribute:Attribute{
		#region Properties
		/// <summary>
		/// Both flags default to false, so an attribute with no settings changes nothing.
		/// </summary>
		private bool _jsonIgnore=false;
		private bool _excludeIfNegative=false;

		///<summary>Defaults to false. If true, the json serializer will ignore this property.  Example of this is the json serializer serializes oneof/resources as the primitive name and
		///then the actual primitive value not properties with names pulled from the actual json.</summary>
		public bool JsonIgnore {
			get {
				return _jsonIgnore;
			}
			set {
				_jsonIgnore = value;
			}
		}

		///<summary>Defaults to false. Set to true for integer or primitive types that could be negative.
		///Even for objects we may want to exclude the negative value from the ouput if they don't have any meaning.</summary>
		public bool ExcludeIfNegative {
			get {
				return _excludeIfNegative;
			}
			set {
				_excludeIfNegative = value;
			}
		}
		#endregion

		#region Constructors
		public FHIRSerializerAttribute(){}
		#endregion
	}
}
