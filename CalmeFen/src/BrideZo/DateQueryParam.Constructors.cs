using System;
using System.Globalization;
using System.Linq;
using System.Net;

namespace BrideZo {
	public partial class DateQueryParam {
		public DateQueryParam(DateTime date,string prefix,DatePrecision precision) {
			Date=date;
			Prefix=prefix;
			Precision=precision;
		}

		///<summary>Parses a search date such as "2013", "ge2013-06", "lt2013-06-05T14:30". A two letter prefix is optional. The precision is how much
		///of the date was given. Throws a BadRequest FHIRException if the rest is no date.</summary>
		public DateQueryParam(string value) {
			value=(value??"").Trim();
			Prefix="";
			if(value.Length>=2 && char.IsLetter(value[0]) && char.IsLetter(value[1])) {
				Prefix=value.Substring(0,2).ToLower();
				value=value.Substring(2);
			}
			value=value.ToUpper();//The callers may pass the whole parameter lower case, e.g. "2019-01-13t10:00".
			string[] formats;
			if(value.Length==4) {
				Precision=DatePrecision.Year;
				formats=new[] { "yyyy" };
			}
			else if(value.Length==7) {
				Precision=DatePrecision.Month;
				formats=new[] { "yyyy-MM" };
			}
			else if(value.Length==10) {
				Precision=DatePrecision.Day;
				formats=new[] { "yyyy-MM-dd" };
			}
			else if(!value.Contains("-") && value.Contains(":")) {
				Precision=DatePrecision.TimeOnly;
				formats=new[] { "HH:mm","HH:mm:ss" };
			}
			else {
				//Date and time: the precision is the last part given.
				string time=value.Substring(Math.Min(11,value.Length));
				int countColons=time.Count(x => x==':');
				Precision=(countColons==0 ? DatePrecision.Hour : (countColons==1 ? DatePrecision.Minute : DatePrecision.Second));
				formats=new[] { "yyyy-MM-ddTHH","yyyy-MM-ddTHH:mm","yyyy-MM-ddTHH:mm:ss","yyyy-MM-dd HH","yyyy-MM-dd HH:mm","yyyy-MM-dd HH:mm:ss" };
			}
			DateTime date;
			if(!DateTime.TryParseExact(value,formats,CultureInfo.InvariantCulture,DateTimeStyles.None,out date)
				&& !DateTime.TryParse(value,CultureInfo.InvariantCulture,DateTimeStyles.None,out date))
			{
				throw new FHIRException("Invalid date in search parameter: "+value,IssueSeverity.error,IssueType.value,HttpStatusCode.BadRequest);
			}
			Date=date;
		}
	}

	///<summary>How much of a search date was given.</summary>
	public enum DatePrecision {
		Year,
		Month,
		Day,
		Hour,
		Minute,
		Second,
		TimeOnly,
	}
}
