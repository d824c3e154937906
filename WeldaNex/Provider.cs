namespace WeldaNex {
	///<summary>A row of the provider table: a dentist or hygienist.</summary>
	public class Provider {
		public long ProvNum;
		public string LName;
		public string FName;
		public bool IsHidden;
		public int ItemOrder;
		///<summary>The EHR stage (1 to 3) of the provider's measures; 0 leaves it to the ShowFeatureEhrMu preference.</summary>
		public int EhrMuStage;

		///<summary>"LName, FName".</summary>
		public string GetLongDesc() {
			return LName+", "+FName;
		}
	}
}
