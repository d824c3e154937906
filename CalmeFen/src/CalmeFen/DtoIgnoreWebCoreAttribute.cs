/*
 * A method attribute that flags whether a method is ignored for C#, Java or both, with static
 * helpers that test the flags.
 */
using System;

namespace CalmeFen
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public class DtoIgnoreWebCoreAttribute : Attribute {
		[Flags]
		public enum IgnoreType : int {
			IgnoreNo		= 0,
			IgnoreCSharp	= 1,			
			IgnoreJava		= 2,
			IgnoreBoth		= 3,//IgnoreCSharp | IgnoreJava
		}
		IgnoreType ignore = IgnoreType.IgnoreNo;
		public IgnoreType Ignore {
			set { ignore = value; }
			get { return ignore; }
		}
		public static bool AllowCSharp(IgnoreType flags) {
			return !IsSet(flags,IgnoreType.IgnoreCSharp);
		}
		public static bool AllowJava(IgnoreType flags) {
			return !IsSet(flags,IgnoreType.IgnoreJava);
		}
		public static bool AllowNone(IgnoreType flags) {
			return (!AllowJava(flags) && !AllowCSharp(flags));
		}
		static bool IsSet(IgnoreType flags,IgnoreType checkFlag) {
			// All bits of checkFlag must be set; for example, IgnoreBoth (3) & IgnoreJava (2)
			// gives 2, so AllowJava returns false.
			return ((flags & checkFlag) == checkFlag);
		}
	}
}
