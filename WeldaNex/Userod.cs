namespace WeldaNex {
	///<summary>A user of the program.</summary>
	public class Userod {
		///<summary>FK to provider.ProvNum when the user is a provider, else 0.</summary>
		public long ProvNum;
	}
}
