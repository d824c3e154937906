namespace CalmeFen {
	///<summary>Reason categories of the signals that HQ's own services post about themselves.</summary>
	public static class EServiceCode {
		///<summary>The error alerts that HQ mails to its subscribers.</summary>
		public const int ErrorsHQ=1;
	}
}
