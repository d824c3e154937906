namespace CodeBase {
	///<summary>What kind of build this is, from the symbols it was compiled with: DEBUG for a debug build, ALPHA for an alpha build.</summary>
	public static class ODBuild {
		public static bool IsDebug() {
#if DEBUG
			return true;
#else
			return false;
#endif
		}

		public static bool IsAlpha() {
#if ALPHA
			return true;
#else
			return false;
#endif
		}
	}
}
