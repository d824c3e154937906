namespace CalmeFen.TableTypes {
	///<summary>The patient portal's record sent over the HQ network; it carries no fields.</summary>
	public class PatientPortalPP {
	}
}
