using System;
using WeldaNex;

namespace CalmeFen.TableTypes {
	///<summary>Defines severity levels for error codes.</summary>
	[Serializable]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.WEB)]
	public class ErrorCodeSeverity:TableBase {
		/// <summary>
		/// Maps an error code to a severity, which is compared against a subscriber's
		/// SeverityLevel.
		/// </summary>
		[CrudColumn(IsPriKey=true)]
		public long ErrorCodeSeverityNum;
		///<summary>The error code that was encountered.</summary>
		public BroadcasterErrorCodes BroadcasterErrorCode;
		///<summary>The severity level of this error code.</summary>
		public eServiceSignalSeverity Severity;

		/// <summary>
		/// Shallow copy; all fields are value types.
		/// </summary>
		public ErrorCodeSeverity Copy() {
			return(ErrorCodeSeverity)this.MemberwiseClone();
		}
	}

}
