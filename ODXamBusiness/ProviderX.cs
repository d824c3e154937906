namespace ODXamBusiness {
	///<summary>The provider as the mobile apps see it.</summary>
	public class ProviderX {
		public long ProvNum;
		public string FName;
		public string LName;
	}
}
