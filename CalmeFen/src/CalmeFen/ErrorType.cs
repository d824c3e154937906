namespace CalmeFen {
	///<summary>Reason codes of the signals that HQ's own services post about themselves.</summary>
	public static class ErrorType {
		///<summary>An error met while posting the error alerts.</summary>
		public const int PostErrorsHQ=1;
	}
}
