using System;

namespace CodeBase {
	///<summary>An exception whose message can be shown to the user as it is, with an error code for the caller.</summary>
	public class ODException:Exception {
		public int ErrorCode;

		public enum ErrorCodes {
			NotDefined=0,
			TransmissionCompleted=600,
			MobileError=601,
			MobileUserNotFound=602,
			VerifyUserCount=603,
			PayConnectNotSetup=604,
		}

		public ODException() {
		}

		public ODException(string message) : base(message) {
		}

		public ODException(string message,int errorCode) : base(message) {
			ErrorCode=errorCode;
		}

		public ODException(string message,ErrorCodes errorCode) : this(message,(int)errorCode) {
		}

		///<summary>Runs the action and ignores any exception it throws.</summary>
		public static void SwallowAnyException(Action action) {
			try {
				action();
			}
			catch(Exception ex) {
				ex.DoNothing();
			}
		}

		///<summary>Runs the action and writes any exception it throws to the ODException log.</summary>
		public static void SwallowAndLogAnyException(Action action) {
			SwallowAndLogAnyException(nameof(ODException),action);
		}

		///<summary>Runs the action and writes any exception it throws to the given log.</summary>
		public static void SwallowAndLogAnyException(string subDirectory,Action action) {
			try {
				action();
			}
			catch(Exception ex) {
				SwallowAnyException(() => Logger.WriteException(ex,subDirectory));
			}
		}
	}

	public static class ODExceptionExtensions {
		///<summary>Marks an exception as deliberately ignored.</summary>
		public static void DoNothing(this Exception ex) {
		}
	}
}
