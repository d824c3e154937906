namespace BrideZo {
	public partial class Reference {
		///<summary>A relative reference to a resource of this server, e.g. "Patient/12".</summary>
		public Reference(ResourceType resourceType,string id,string display):this(resourceType.ToString()+"/"+id,display) {
		}
	}
}
