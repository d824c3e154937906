namespace WeldaNex {
	///<summary>A row of the ehrprovkey table: the EHR key bought for a provider, named by first and last name, for one year.</summary>
	public class EhrProvKey {
		public string LName;
		public string FName;
		///<summary>The year of the key less 2000: 14 is 2014.</summary>
		public int YearValue;
		public string ProvKey;
	}
}
