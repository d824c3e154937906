namespace WeldaNex {
	/// <summary>
	/// This class adds nothing to its base, and its constructor takes no arguments.
	/// </summary>
	public class PIn : WeldaNex.DataConnectionBase.SIn {
		public PIn() {
		}
	}
}
