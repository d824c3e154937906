// Stand-in for the maker's customer updates web service (Service1.asmx under the CustomerUpdatesURL preference) and its
// client, which are not part of this code. Url is kept as the caller sets it but no call leaves this machine.
// RequestCustomerID is the service's check of a registration key: it always refuses. Compiled into CalmeFen/CalmeFen.csproj.
namespace WeldaNex.localhost {
	public class Service1 {
		public string Url;

		public string RequestCustomerID(string registrationKey) {
			return "The registration key could not be validated.";
		}
	}
}
