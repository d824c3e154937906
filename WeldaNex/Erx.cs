namespace WeldaNex {
	public class Erx {
		///<summary>The PropertyDesc of the eRx program's properties (programproperty rows).</summary>
		public class PropertyDescs {
			public const string ClinicID="ClinicID";
			public const string ClinicKey="ClinicKey";
		}

		///<summary>True when the user is not a provider, so may work in eRx only as an employee of one.</summary>
		public static bool IsUserAnEmployee(Userod userod) {
			return Providers.GetProv(userod.ProvNum)==null;
		}
	}
}
