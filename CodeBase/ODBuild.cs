namespace CodeBase {
	///<summary>How this build was made.</summary>
	public class ODBuild {
		///<summary>True in a Debug build (DEBUG defined), false in a Release build.</summary>
		public static bool IsDebug() {
#if DEBUG
			return true;
#else
			return false;
#endif
		}
	}
}
