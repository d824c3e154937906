using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace CodeBase {
	public static class ODPrimitiveExtensions {
		private const double EPSILON=0.00001;

		///<summary>True if item equals any of the values.</summary>
		public static bool In<T>(this T item,params T[] values) {
			return MiscUtils.In(item,values);
		}

		public static bool In<T>(this T item,IEnumerable<T> values) {
			return MiscUtils.In(item,values);
		}

		///<summary>True if lower&lt;=value&lt;=upper.</summary>
		public static bool Between(this int value,int lower,int upper) {
			return value>=lower && value<=upper;
		}

		///<summary>The text before the first occurrence of find. Throws if find is not in the text.</summary>
		public static string SubstringBefore(this string text,string find) {
			return text.Substring(0,IndexOfOrThrow(text,find));
		}

		///<summary>The text after the first occurrence of find. Throws if find is not in the text.</summary>
		public static string SubstringAfter(this string text,string find) {
			return text.Substring(IndexOfOrThrow(text,find)+find.Length);
		}

		private static int IndexOfOrThrow(string text,string find) {
			int index=text.IndexOf(find);
			if(index<0) {
				throw new ArgumentException("'"+find+"' was not found in the text.");
			}
			return index;
		}

		///<summary>Returns text with line added on a new line. An empty line is not added; an empty text becomes just the line.</summary>
		public static string AppendLine(this string text,string line) {
			if(string.IsNullOrEmpty(line)) {
				return text;
			}
			return string.IsNullOrEmpty(text) ? line : text+"\r\n"+line;
		}

		///<summary>Replaces every match of the pattern in the builder with the replacement, taken literally. Returns the same builder.</summary>
		public static StringBuilder RegReplace(this StringBuilder strb,string pattern,string replacement,RegexOptions regexOptions=RegexOptions.None) {
			string retVal=Regex.Replace(strb.ToString(),pattern,match => replacement,regexOptions);
			return strb.Clear().Append(retVal);
		}

		///<summary>True if the values differ by less than 0.00001.</summary>
		public static bool IsEqual(this float value,float other) {
			return Math.Abs((double)value-other)<EPSILON;
		}

		public static bool IsEqual(this double value,double other) {
			return Math.Abs(value-other)<EPSILON;
		}

		///<summary>True if the value is less than the other by 0.00001 or more.</summary>
		public static bool IsLessThan(this double value,double other) {
			return value<other-EPSILON;
		}

		public static bool IsZero(this float value) {
			return value.IsEqual(0);
		}

		///<summary>True if the amount has a fraction of a cent, like 0.0075.</summary>
		public static bool HasPartialCent(this float value) {
			double cents=(double)value*100;
			return Math.Abs(cents-Math.Round(cents))>=0.0001;
		}

		///<summary>The text of the value's Description attribute. Without one, the value's name, or "" when useNameIfNoDescription is false.</summary>
		public static string GetDescription(this Enum value,bool useNameIfNoDescription=true) {
			DescriptionAttribute attribute=(DescriptionAttribute)value.GetType().GetField(value.ToString())?
				.GetCustomAttributes(typeof(DescriptionAttribute),false).FirstOrDefault();
			if(attribute!=null) {
				return attribute.Description;
			}
			return useNameIfNoDescription ? value.ToString() : "";
		}

		///<summary>The flags value with flag set.</summary>
		public static T AddFlag<T>(this T value,T flag) where T:struct,Enum {
			return (T)Enum.ToObject(typeof(T),Convert.ToInt64(value)|Convert.ToInt64(flag));
		}

		///<summary>The flags value with flag cleared.</summary>
		public static T RemoveFlag<T>(this T value,T flag) where T:struct,Enum {
			return (T)Enum.ToObject(typeof(T),Convert.ToInt64(value)&~Convert.ToInt64(flag));
		}
	}

	public static class ODCollectionExtensions {
		public static bool IsNullOrEmpty<T>(this IEnumerable<T> items) {
			return items==null || !items.Any();
		}

		public static void ForEach<T>(this IEnumerable<T> items,Action<T> action) {
			MiscUtils.ForEach(items,action);
		}

		///<summary>True if both lists are not null, have the same count, and every item of each has a match in the other. Order does not matter.</summary>
		public static bool TryCompareList<T1,T2>(this List<T1> list,List<T2> listOther,Func<T1,T2,bool> isMatch) {
			if(list==null || listOther==null || list.Count!=listOther.Count) {
				return false;
			}
			return list.All(x => listOther.Any(y => isMatch(x,y))) && listOther.All(y => list.Any(x => isMatch(x,y)));
		}
	}
}
