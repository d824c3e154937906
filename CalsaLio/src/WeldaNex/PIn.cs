/*
 * PIn derives from DataConnectionBase.SIn and adds only an empty constructor.
 */
namespace WeldaNex {
	public class PIn : global::DataConnectionBase.SIn {
		public PIn() {
		}
	}
}
