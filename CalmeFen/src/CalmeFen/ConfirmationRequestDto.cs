namespace CalmeFen {
	/// <summary>This class is used to convert a terminated confirmation to a serialized DTO.</summary>
	public class ConfirmationRequestDto {
		public ConfirmationRequestDto() { }
		/// <summary>
		/// Serializes a call to ConfirmationRequests.UpdateConfirmation carrying the terminated
		/// record and the transmission number, to be sent later by the transmission.
		/// </summary>
		public static string UpdateConfirmation(TableTypes.ConfirmationTerminated terminated, long transmissionNum) {
			return Remoting.Meth.GetVoid(new Credentials(), "ConfirmationRequests.UpdateConfirmation", transmissionNum,
				new System.Collections.Generic.List<string>() { "ConfirmationTerminated" }, new object[] { terminated })
				.Serialize();
		}
	}
}
