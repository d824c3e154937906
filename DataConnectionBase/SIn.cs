using System;
using System.Globalization;

namespace DataConnectionBase {
	///<summary>Reads values that come from the database or from text. An empty or null string reads as the type's default.</summary>
	public class SIn {
		///<summary>"1" or "true" (any case) is true.</summary>
		public static bool Bool(string myString) {
			return myString=="1" || string.Equals(myString,"true",StringComparison.OrdinalIgnoreCase);
		}

		public static byte Byte(string myString,bool hasExceptions=true) {
			return Parse(myString,hasExceptions,s => byte.Parse(s,CultureInfo.InvariantCulture));
		}

		///<summary>Reads the date part. Unreadable or zero dates give DateTime.MinValue.</summary>
		public static DateTime Date(string myString) {
			return DateT(myString).Date;
		}

		///<summary>Also reads a date quoted as SOut writes it. Unreadable or zero dates give DateTime.MinValue.</summary>
		public static DateTime DateT(string myString) {
			myString=myString?.Trim('\'');
			if(string.IsNullOrEmpty(myString) || myString.StartsWith("0000-00-00")) {
				return DateTime.MinValue;
			}
			if(DateTime.TryParse(myString,out DateTime date) || DateTime.TryParse(myString,CultureInfo.InvariantCulture,DateTimeStyles.None,out date)) {
				return date;
			}
			return DateTime.MinValue;
		}

		public static double Double(string myString,bool hasExceptions=true) {
			return Parse(myString,hasExceptions,ParseDouble);
		}

		///<summary>Reads an enum stored as its number or its name.</summary>
		public static T Enum<T>(string myString) where T:struct,Enum {
			if(int.TryParse(myString,out int num)) {
				return (T)System.Enum.ToObject(typeof(T),num);
			}
			return (T)System.Enum.Parse(typeof(T),myString,true);
		}

		///<summary>Reads an enum stored by name (isEnumAsString, ignoring case) or by number.</summary>
		public static T Enum<T>(string myString,bool isEnumAsString) where T:struct,Enum {
			if(isEnumAsString) {
				return (T)System.Enum.Parse(typeof(T),myString,true);
			}
			return (T)System.Enum.ToObject(typeof(T),Int(myString));
		}

		///<summary>Returns defaultValue when the number is not a value of the enum.</summary>
		public static T Enum<T>(int myInt,T defaultValue) where T:struct,Enum {
			if(!System.Enum.IsDefined(typeof(T),myInt)) {
				return defaultValue;
			}
			return (T)System.Enum.ToObject(typeof(T),myInt);
		}

		public static float Float(string myString) {
			return (float)Parse(myString,true,ParseDouble);
		}

		public static int Int(string myString,bool hasExceptions=true) {
			return Parse(myString,hasExceptions,s => int.Parse(s,CultureInfo.InvariantCulture));
		}

		public static long Long(string myString,bool hasExceptions=true) {
			return Parse(myString,hasExceptions,s => long.Parse(s,CultureInfo.InvariantCulture));
		}

		///<summary>Null reads as "".</summary>
		public static string String(string myString) {
			return myString??"";
		}

		///<summary>Reads "[-][d.]hh:mm:ss" and also MySQL times of 24 hours or more ("30:00:00").</summary>
		public static TimeSpan Time(string myString) {
			if(string.IsNullOrEmpty(myString)) {
				return TimeSpan.Zero;
			}
			if(TimeSpan.TryParse(myString,CultureInfo.InvariantCulture,out TimeSpan time)) {
				return time;
			}
			string[] parts=myString.TrimStart('-').Split(':');
			time=new TimeSpan(int.Parse(parts[0]),parts.Length>1 ? int.Parse(parts[1]) : 0,parts.Length>2 ? (int)double.Parse(parts[2],CultureInfo.InvariantCulture) : 0);
			return myString.StartsWith("-") ? time.Negate() : time;
		}

		///<summary>Reads "1.5", or a number written by the current culture ("1,5").</summary>
		private static double ParseDouble(string s) {
			if(double.TryParse(s,NumberStyles.Float,CultureInfo.InvariantCulture,out double num)) {
				return num;
			}
			return double.Parse(s,NumberStyles.Float,CultureInfo.CurrentCulture);
		}

		///<summary>Empty reads as 0. A malformed string throws when hasExceptions, else reads as 0.</summary>
		private static T Parse<T>(string myString,bool hasExceptions,Func<string,T> parse) {
			if(string.IsNullOrWhiteSpace(myString)) {
				return default(T);
			}
			try {
				return parse(myString.Trim());
			}
			catch(Exception) {
				if(hasExceptions) {
					throw;
				}
				return default(T);
			}
		}
	}
}
