namespace BrideZo {
	///<summary>Base of every FHIR resource this API serves: the logical id and the meta data.</summary>
	public class Resource {
		///<summary>Logical id of the resource, the primary key of the row it maps.</summary>
		public string id;
		public Meta meta;
	}

	///<summary>Meta data of a resource.</summary>
	public class Meta {
		///<summary>When the row behind the resource last changed.</summary>
		public System.DateTime lastUpdated;
	}

	///<summary>Human readable summary of a resource. No resource fills it yet.</summary>
	public class Narrative {
	}
}
