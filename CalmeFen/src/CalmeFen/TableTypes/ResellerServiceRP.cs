namespace CalmeFen.TableTypes {
	///<summary>The <see cref="ResellerServiceRP"/> class represents the information that the reseller portal needs about a particular ResellerService fee charge.</summary>
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = false, AutoGenCSharpDataInterface = false)]
	public class ResellerServiceRP {

		///<summary>The PK for this item.</summary>
		public long ResellerServiceNum;
		///<summary>The reseller associated with this item.</summary>
		public long ResellerNum;
		///<summary>The description of this reseller service item.</summary>
		public string Description;
		///<summary>The fee.</summary>
		public double Fee;

	}
}
