namespace CodeBase {
	///<summary>How this build of the code was made.</summary>
	public class ODBuild {
		///<summary>True for a Debug build (the DEBUG symbol), as dotnet build makes by default.</summary>
		public static bool IsDebug() {
#if DEBUG
			return true;
#else
			return false;
#endif
		}
	}
}
