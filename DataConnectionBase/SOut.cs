using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace DataConnectionBase {
	///<summary>Formats values as text for MySQL commands (and for tables of strings). Numbers always use "." as the decimal mark.</summary>
	public class SOut {
		///<summary>The image saved in the given format, as base64. Null gives "".</summary>
		public static string Bitmap(Image image,ImageFormat format) {
			if(image==null) {
				return "";
			}
			using(MemoryStream stream=new MemoryStream()) {
				image.Save(stream,format);
				return Convert.ToBase64String(stream.ToArray());
			}
		}

		///<summary>"1" or "0".</summary>
		public static string Bool(bool myBool) {
			return myBool ? "1" : "0";
		}

		public static string Byte(byte myByte) {
			return myByte.ToString(CultureInfo.InvariantCulture);
		}

		///<summary>'yyyy-MM-dd', quoted unless encapsulate is false.</summary>
		public static string Date(DateTime myDate,bool encapsulate=true) {
			return Quote(myDate.ToString("yyyy-MM-dd",CultureInfo.InvariantCulture),encapsulate);
		}

		///<summary>'yyyy-MM-dd HH:mm:ss', quoted unless encapsulate is false.</summary>
		public static string DateT(DateTime myDateT,bool encapsulate=true) {
			return Quote(myDateT.ToString("yyyy-MM-dd HH:mm:ss",CultureInfo.InvariantCulture),encapsulate);
		}

		///<summary>With doRounding, rounded to 2 decimal places (money); else every digit is kept.</summary>
		public static string Double(double myDouble,bool doRounding) {
			return doRounding ? myDouble.ToString("0.00",CultureInfo.InvariantCulture) : myDouble.ToString("R",CultureInfo.InvariantCulture);
		}

		public static string Float(float myFloat) {
			return myFloat.ToString(CultureInfo.InvariantCulture);
		}

		public static string Int(int myInt) {
			return myInt.ToString(CultureInfo.InvariantCulture);
		}

		public static string Long(long myLong) {
			return myLong.ToString(CultureInfo.InvariantCulture);
		}

		///<summary>Escapes \ ' " and NUL for use inside quotes; adds no quotes. Null gives "".</summary>
		public static string String(string myString) {
			if(myString==null) {
				return "";
			}
			return myString.Replace("\\","\\\\").Replace("'","\\'").Replace("\"","\\\"").Replace("\0","\\0");
		}

		///<summary>"[-]HH:mm:ss" without quotes; hours may pass 23, as MySQL TIME allows.</summary>
		public static string Time(TimeSpan myTimeSpan) {
			TimeSpan time=myTimeSpan.Duration();
			return (myTimeSpan<TimeSpan.Zero ? "-" : "")+((long)time.TotalHours).ToString("00",CultureInfo.InvariantCulture)+time.ToString("\\:mm\\:ss",CultureInfo.InvariantCulture);
		}

		private static string Quote(string value,bool encapsulate) {
			return encapsulate ? "'"+value+"'" : value;
		}
	}
}
