namespace BrideZo {
	/// <summary>
	/// Who took part in a procedure and in what capacity; only the actor is required, role and
	/// onBehalfOf may be null.
	/// </summary>
	public class ProcedurePerformer {
		///<summary>The specific type of performance (e.g. ambulating, listening). Optional.</summary>
		public CodeableConcept role;
		///<summary>The practitioner who was involved in the procedure. Required.</summary>
		public Reference actor;
		///<summary>The organization the device or practitioner was acting on behalf of. Optional.</summary>
		public Reference onBehalfOf;

		public ProcedurePerformer() {
		}
	}
}
