using System;
using WeldaNex;

namespace CalmeFen.TableTypes {

	///<summary>A subscriber that is sent error alert notifications.</summary>
	[Serializable]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.WEB)]
	public class ErrorAlertSubscriber:TableBase {
		/// <summary>
		/// One subscriber may have many ErrorAlertSubscription rows, one per error code.
		/// </summary>
		[CrudColumn(IsPriKey=true)]
		public long ErrorAlertSubscriberNum;
		///<summary>Arbitrary name of subscriber. Can be a role such as administrator, DBA or support.</summary>
		public string SubscriberName;
		///<summary>The email address of the subscriber.</summary>
		public string SubscriberEmail;
		///<summary>If a notification triggered has this severity or higher, the subscriber is sent a notification.</summary>
		public eServiceSignalSeverity SeverityLevel;

		/// <summary>
		/// Shallow copy; all fields are value types or strings.
		/// </summary>
		public ErrorAlertSubscriber Copy() {
			return(ErrorAlertSubscriber)this.MemberwiseClone();
		}
	}

}
