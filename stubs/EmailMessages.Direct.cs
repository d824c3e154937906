// Stand-in for Direct secure messaging: finding the recipient's certificate (DNS/LDAP trust-anchor discovery) and sending
// S/MIME mail through a Direct HISP, an outside service with certificates not part of this code. It adds no trust and sends
// nothing, so a Direct send is refused ("Unable to add trust ..."). Compiled into WeldaNex/WeldaNex.csproj.
namespace WeldaNex {
	public partial class EmailMessages {
		///<summary>Adds trust for the recipient's Direct address. The stand-in finds no certificate and returns false.</summary>
		public static bool TryAddTrustDirect(string toAddress) {
			return false;
		}

		///<summary>Sends the message by Direct from the address. Returns "" when sent, else the reason. The stand-in sends nothing.</summary>
		public static string SendEmailDirect(EmailMessage emailMessage,EmailAddress emailAddress) {
			return "Direct messaging is not available.";
		}
	}
}
