namespace WeldaNex {
	///<summary>A user of the program.</summary>
	public class Userod {
		///<summary>FK to provider.ProvNum when the user is a provider, else 0.</summary>
		public long ProvNum;
		public long UserNum;
		public string UserName;
		///<summary>The eService a program acts as when it runs as UserNum 0.</summary>
		public EServiceTypes EServiceType;
		///<summary>The user may only see the clinics linked to it in the userclinic table.</summary>
		public bool ClinicIsRestricted;
		///<summary>The user's default clinic; 0 for none.</summary>
		public long ClinicNum;
		public bool IsHidden;
		///<summary>The salted hash of the password, as Authentication writes it.</summary>
		public string Password;
	}
}
