/*
 * Groups a registration key, clinic, user name, email address and phone number, and a code and
 * message for each.
 */
using WeldaNex;

namespace CalmeFen.TableTypes {
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = false, AutoGenCSharpDataInterface = false)]
	public class EClipboard2FactorAuthFP {
		public long RegKeyNum;
		public long ClinicNum;
		public string UserName;
		public string AuthCodeEmail;
		public string AuthMessageEmail;
		public string AuthCodePhone;
		public string AuthMessagePhone;
		public string Email;
		public string PhoneNumber;

		/// <summary>
		/// Shallow copy via MemberwiseClone; every field is a long or an immutable string, so the
		/// copy shares no mutable state.
		/// </summary>
		public EClipboard2FactorAuthFP Copy() {
			return (EClipboard2FactorAuthFP)this.MemberwiseClone();
		}
	}
}
