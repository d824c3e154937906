using System;
using WeldaNex;

namespace CalmeFen.TableTypes {
	///<summary>Defines which error codes will cause email alerts to be sent out to a specific subscriber.</summary>
	[Serializable]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.WEB)]
	public class ErrorAlertSubscription:TableBase {
		/// <summary>
		/// Each row links one subscriber to one error code, so a subscriber watching several codes
		/// needs several rows.
		/// </summary>
		[CrudColumn(IsPriKey=true)]
		public long ErrorAlertSubscriptionNum;
		///<summary>FK to erroralertsubscriber.ErrorAlertSubscriberNum.</summary>
		public long ErrorAlertSubscriberNum;
		///<summary>The error code that the subscriber is alerted about.</summary>
		public BroadcasterErrorCodes BroadcasterErrorCode;

		/// <summary>
		/// Shallow copy; all fields are value types.
		/// </summary>
		public ErrorAlertSubscription Copy() {
			return(ErrorAlertSubscription)this.MemberwiseClone();
		}
	}

}
