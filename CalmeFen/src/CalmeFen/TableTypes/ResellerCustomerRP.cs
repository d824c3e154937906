using System;
using System.Collections.Generic;
using WeldaNex;

namespace CalmeFen.TableTypes {
	///<summary>This is a consolidated object of data to be used by Resellers to display customers within the reseller portal.</summary>
	[TableTypeWebCore(HasJavaTableType=true,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=true,AutoGenCSharpDataInterface=true)]
	public class ResellerCustomerRP {
		///<summary>Customer patnum.</summary>
		public long PatNum;
		///<summary>The reseller num this object is for.</summary>
		public long ResellerNum;
		///<summary>Registration key for this customer.</summary>
		public long RegistrationKeyNum;
		///<summary>The registration key.</summary>
		public string RegKey;
		///<summary>The patient's last name.</summary>
		public string LName;
		///<summary>The patient's first name.</summary>
		public string FName;
		///<summary>Current charge amount for this customer.</summary>
		public double TotalFee;
		///<summary>The url to send customers to when generating a signup portal. May throw exception if not defined or empty.</summary>
		public string SignupPortalUrl;
		///<summary>Services that can be displayed for the reseller.</summary>
		public List<ResellerCustomerServiceRP> ListServices;
		///<summary>True if this customer has clinics. Separate bool to avoid needing to query each time the list of clinics is needed.</summary>
		public bool HasClinics;
		///<summary>The date that the registration key end dates. Used to rebrand registration keys in the TicketsEditUser.</summary>
		public DateTime DateRegKeyEnd;
		///<summary>The date that the registration key gets disabled starting. Used to rebrand registration keys in the TicketsEditUser.</summary>
		public DateTime DateRegKeyDisbled;

		///<summary></summary>
		public ResellerCustomerRP() {

		}
	}
}
