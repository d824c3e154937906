using System;

namespace CalmeFen {

	///<summary>Holds an enum type and a column name for a class.</summary>
	[AttributeUsage(AttributeTargets.Class,AllowMultiple=false)]
	public class EnumAsTableWebCoreAttribute:Attribute {
		private Type _enumType;
		private string _columnName;

		public Type EnumType { 
			get { 
				return _enumType; 
			} 
			set { 
				_enumType=value; 
			} 
		}

		public string columnName { 
			get { 
				return _columnName; 
			}
			set {
				_columnName=value;
			}
		}
	}
}
