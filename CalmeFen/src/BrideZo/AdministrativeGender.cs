namespace BrideZo {
	public enum AdministrativeGender {
		male,
		female,
		unknown,
	}

	public enum NameUse {
		usual,
	}

	///<summary>A language the patient speaks.</summary>
	public class Communication {
		public CodeableConcept language;
		public bool preferred;
	}

	///<summary>A contact party of a patient. Patients carry none yet.</summary>
	public class Contact {
	}

	///<summary>A link from a patient to another patient resource. Patients carry none yet.</summary>
	public class Link {
	}
}
