using System;

namespace CodeBase {
	///<summary>A date that is today when none was given, for optional date arguments (default(DateDefaultToday) is today).</summary>
	public struct DateDefaultToday {
		private DateTime _date;
		private bool _isSet;

		public DateTime Date {
			get {
				return _isSet ? _date : DateTime.Today;
			}
		}

		public static implicit operator DateDefaultToday(DateTime date) {
			return new DateDefaultToday() { _date=date,_isSet=true };
		}
	}
}
