namespace CalmeFen.TableTypes {
	/// <summary>
	/// All four flags default to false, so an office that sets nothing allows no children, skips
	/// the info check and requires neither verification step.
	/// </summary>
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class HomeActWS {
		///<summary>Indicates whether or not the office wants to allow the website to collect info on children for the child registration.</summary>
		public bool DoAllowChildren;
		///<summary>Indicates whether or not the office wants the patient to verify their information before booking the appointment on the website.</summary>
		public bool DoVerifyInfo;
		///<summary>Indicates whether or not email verification is required for this office before booking an appointment.</summary>
		public bool Do2StepEmailAuth;
		///<summary>Indicates whether or not text verification is required for this office before booking an appointment.</summary>
		public bool Do2StepTextAuth;
	}
}
