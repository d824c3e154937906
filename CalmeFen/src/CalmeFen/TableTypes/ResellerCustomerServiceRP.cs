using WeldaNex;
using System;

namespace CalmeFen.TableTypes {
	///<summary>This is a consolidated object of service data to be used by Resellers to display customer services definitions.</summary>
	[TableTypeWebCore(HasJavaTableType=true,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=false,AutoGenCSharpDataInterface=false)]
	public class ResellerCustomerServiceRP {
		///<summary>The customer patnum.</summary>
		public long PatNum;
		///<summary>The reseller num this object is for.</summary>
		public long ResellerNum;
		///<summary>The repeat charge num that stores the service.</summary>
		public long RepeatChargeNum;
		///<summary>The repeat charge description.</summary>
		public string Descript;
		///<summary>The date at which this service was started.</summary>
		public DateTime DateStart;
		///<summary>The date this service was stopped. May be min val indicating it does not have an actual stop date.</summary>
		public DateTime DateStop;
		///<summary>The charge amount for this service.</summary>
		public double ChargeAmt;
		///<summary>If the registrationkey corresponds to more than one clinic, this is the corresponding clinicNum. Zero for nonmultiloc dbs.</summary>
		public long ClinicNum;
		///<summary>If the registrationkey corresponds to more than one clinic, this is the corresponding clinicTitle in the CloneClinicDescript field. Null for nonmultiloc dbs.</summary>
		public string ClinicTitle;

		///<summary></summary>
		public ResellerCustomerServiceRP() {

		}
	}
}
