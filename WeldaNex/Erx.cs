namespace WeldaNex {
	public class Erx {
		///<summary>The PropertyDesc of the eRx program's properties (programproperty rows).</summary>
		public class PropertyDescs {
			public const string ClinicID="ClinicID";
			public const string ClinicKey="ClinicKey";
		}
	}
}
