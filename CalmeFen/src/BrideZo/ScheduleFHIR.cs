namespace BrideZo {
	///<summary>Schedule resource: one day of one provider or one operatory.</summary>
	public class ScheduleFHIR:DomainResource {
		public Reference actor;
		public Period planningHorizon;
	}
}
