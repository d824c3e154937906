/*
 * Holds one date search parameter (a date, a prefix and a precision) and turns lists of them into
 * concrete days or period bounds. ListContainsFiniteRange only inspects the prefixes of a list.
 * GetListDates collects exact dates, fills in the days between the bounds it derives, then filters
 * by the remaining prefixes. ToBeginningOfPeriod and ToEndOfPeriod widen a single value to the
 * start or end of the period its Precision names.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrideZo {
	public partial class DateQueryParam {
		///<summary>The actual date value.</summary>
		public DateTime Date;
		///<summary>This represents the Prefix before the actual date value, such as ge, lt, etc.</summary>
		public string Prefix;
		///<summary>The precision of this actual date value.</summary>
		public DatePrecision Precision;

		///<summary>Determines whether the supplied list of dates has a finite range of dates.</summary>
		public static bool ListContainsFiniteRange(List<DateQueryParam> listDateParams) {
			// Returns true only when no parameter uses either of the first two prefixes and one of
			// three cases holds: every parameter shares one prefix; one of a pair of prefixes
			// appears with none of a second pair; or one of a third pair appears with none of a
			// fourth pair. An empty list gives a zero count and a true All, so it returns true.
			if(listDateParams.Count(x => x.Prefix == ResourceStringCacheHolder.CacheResourceString(1170000930, 615795035, 1588033894) || x.Prefix == ResourceStringCacheHolder.CacheResourceString(2081077601, 615795035, 1588033890)) == 0
				&& (listDateParams.All(x => x.Prefix == ResourceStringCacheHolder.CacheResourceString(350014216, 615795039, 1588033894))
					|| (listDateParams.Any(x => x.Prefix == ResourceStringCacheHolder.CacheResourceString(227773191, 615795031, 1588033894) || x.Prefix == ResourceStringCacheHolder.CacheResourceString(172165954, 615795027, 1588033894))
						&& !listDateParams.Any(x => x.Prefix == ResourceStringCacheHolder.CacheResourceString(1564351042, 615795023, 1588033894) || x.Prefix == ResourceStringCacheHolder.CacheResourceString(1773752810, 615795019, 1588033894)))
					|| (listDateParams.Any(x => x.Prefix == ResourceStringCacheHolder.CacheResourceString(1053886887, 615795015, 1588033894) || x.Prefix == ResourceStringCacheHolder.CacheResourceString(1990572497, 615795011, 1588033894))
						&& !listDateParams.Any(x => x.Prefix == ResourceStringCacheHolder.CacheResourceString(356771377, 615795071, 1588033894) || x.Prefix == ResourceStringCacheHolder.CacheResourceString(2096406531, 615795067, 1588033894))))) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Each prefix branch below either moves one of the two bounds or adds the date directly;
		/// the bounds then become a run of whole days.
		/// </summary>
		public static List<DateTime> GetListDates(List<DateQueryParam> listDateParams) {
			List<DateTime> listDates = new List<DateTime>();
			//Find the lowest and highest between two dates in the lists.
			DateTime lowestAfter = DateTime.MaxValue;
			// Starting at the extremes means that unless both bounds get set, lowestAfter stays
			// above highestBefore and the loop at the end adds nothing.
			DateTime highestBefore = DateTime.MinValue;
			foreach(DateQueryParam dateParam in listDateParams) {
				string prefix = dateParam.Prefix;
				if(prefix == EmbeddedStringDecoder5.DecodeResourceString5(1869035699, 1875358572, 74584672)) {
					if(dateParam.Date < lowestAfter) {
						// The comparison uses the raw date, but the stored bound is the next day,
						// so a parameter on day 10 starts the range at day 11.
						lowestAfter = dateParam.Date.AddDays(1);
					}
				}
				else if(prefix == EmbeddedStringDecoder5.DecodeResourceString5(1724305194, 1875358576, 74584672)) {
					if(dateParam.Date < lowestAfter) {
						lowestAfter = dateParam.Date;
					}
				}
				else if(prefix == EmbeddedStringDecoder5.DecodeResourceString5(216945529, 1875358580, 74584672)) {
					if(dateParam.Date > highestBefore) {
						// Mirrors the lower bound: a parameter on day 20 caps the range at day 19.
						highestBefore = dateParam.Date.AddDays(-1);
					}
				}
				else if(prefix == EmbeddedStringDecoder5.DecodeResourceString5(358472182, 1875358584, 74584672)) {
					if(dateParam.Date > highestBefore) {
						highestBefore = dateParam.Date;
					}
				}
				else if(prefix == EmbeddedStringDecoder5.DecodeResourceString5(965447699, 1875358588, 74584672) || prefix == "") {
					listDates.Add(dateParam.Date);
				}
			}
			//Add all of the dates between highestBefore and lowestAfter.
			for(DateTime dtLeftOff = lowestAfter; dtLeftOff <= highestBefore; dtLeftOff = dtLeftOff.AddDays(1)) {
				listDates.Add(dtLeftOff);
			}
			//Remove the dates excluded by the matching date parameters.
			foreach(DateQueryParam dateParam in listDateParams.Where(x => x.Prefix == ResourceStringCacheHolder.CacheResourceString(574370916, 615795059, 1588033894) || x.Prefix == ResourceStringCacheHolder.CacheResourceString(547780838, 615795059, 1588033890))) {
				// Keeps only dates equal to this parameter's date, so two such parameters with
				// different dates leave the list empty.
				listDates.RemoveAll(x => x != dateParam.Date);
			}
			foreach(DateQueryParam dateParam in listDateParams.Where(x => x.Prefix == ResourceStringCacheHolder.CacheResourceString(505722720, 615795063, 1588033894))) {
				// Equality compares full DateTime values, so a stored date with a time of day is
				// removed only on an exact match.
				listDates.RemoveAll(x => x == dateParam.Date);
			}
			return listDates;
		}

		///<summary>Returns the beginning of the period as a DateTime object.</summary>
		public DateTime ToBeginningOfPeriod() {
			// Truncates Date to the precision, keeping the larger fields and zeroing the smaller
			// ones. TimeOnly and any unlisted value return Date unchanged.
			switch(Precision) {
				case DatePrecision.Year:
					return new DateTime(Date.Year, 1, 1);
				case DatePrecision.Month:
					return new DateTime(Date.Year, Date.Month, 1);
				case DatePrecision.Day:
					return new DateTime(Date.Year, Date.Month, Date.Day);
				case DatePrecision.Hour:
					return new DateTime(Date.Year, Date.Month, Date.Day, Date.Hour, 0, 0);
				case DatePrecision.Minute:
					return new DateTime(Date.Year, Date.Month, Date.Day, Date.Hour, Date.Minute, 0);
				case DatePrecision.Second:
					return new DateTime(Date.Year, Date.Month, Date.Day, Date.Hour, Date.Minute, Date.Second);
				case DatePrecision.TimeOnly:
				default:
					return Date;
			}
		}

		///<summary>Returns the end of the period as a DateTime object.</summary>
		public DateTime ToEndOfPeriod() {
			switch(Precision) {
				case DatePrecision.Year:
					// Ends every period at second 59 with no fractional part, so for Year the
					// result is the 31st of December at 23:59:59.
					return new DateTime(Date.Date.Year, 12, 31, 23, 59, 59);
				case DatePrecision.Month:
					// DaysInMonth picks the last day, so a Month value in February of a leap year
					// ends on the 29th.
					return new DateTime(Date.Date.Year, Date.Date.Month, DateTime.DaysInMonth(Date.Date.Year, Date.Date.Month), 23, 59, 59);
				case DatePrecision.Day:
					return new DateTime(Date.Date.Year, Date.Date.Month, Date.Date.Day, 23, 59, 59);
				case DatePrecision.Hour:
					return new DateTime(Date.Year, Date.Month, Date.Day, Date.Hour, 59, 59);
				case DatePrecision.Minute:
					return new DateTime(Date.Year, Date.Month, Date.Day, Date.Hour, Date.Minute, 59);
				case DatePrecision.Second:
					return new DateTime(Date.Year, Date.Month, Date.Day, Date.Hour, Date.Minute, Date.Second);
				case DatePrecision.TimeOnly:
				default:
					return Date;
			}
		}

	}
}
