/*
 * Carries a practice's header data: titles, web address, contact details, email and two payment
 * flags.
 */
namespace CalmeFen.TableTypes {
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class HeaderInfoPP {
		public string PracticeTitle;
		public string HeaderSubTitle;
		public string PracticeURL;
		public string ContactAddress;
		public string ContactAddress2;
		public string ContactCity;
		public string ContactState;
		public string ContactZip;
		public string ContactPhone;
		public string ContactFax;
		/// <summary>
		/// The pay-to fields are a second, separate address set, so it can differ from the contact
		/// address.
		/// </summary>
		public string PayToAddress;
		public string PayToAddress2;
		public string PayToCity;
		public string PayToState;
		public string PayToZip;
		public string PracticeEmail;
		/// <summary>
		/// Payments are allowed or refused separately from login and from the portal.
		/// </summary>
		public bool IsPaymentsAllowedFromLogin;
		public bool IsPaymentsAllowedFromPortal;
	}
}
