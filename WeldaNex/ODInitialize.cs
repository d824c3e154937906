namespace WeldaNex {
	public class ODInitialize {
		///<summary>Set by tests that must not start other processes, like the email process.</summary>
		public static bool IsRunningInUnitTest;
	}
}
