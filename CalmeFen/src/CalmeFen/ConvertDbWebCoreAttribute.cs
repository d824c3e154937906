/*
 * A class-level attribute, allowed once per class, that holds one connection name in a plain
 * read/write property.
 */
using System;

namespace CalmeFen {
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class ConvertDbWebCoreAttribute : Attribute {
		private WeldaNex.ConnectionNames _conName;

		public WeldaNex.ConnectionNames ConnectionName {
			get { return _conName; }
			set { _conName = value; }
		}
	}
}
