using WeldaNex.Crud;

namespace WeldaNex {
	public class EmailAddresses {
		///<summary>The emailaddress row, or null.</summary>
		public static EmailAddress GetOne(long emailAddressNum) {
			return RowCrud.SelectOne<EmailAddress>(emailAddressNum);
		}
	}
}
