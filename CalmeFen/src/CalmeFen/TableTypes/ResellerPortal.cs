namespace CalmeFen.TableTypes {
	///<summary>The reseller portal as a type passed to and from the web service; it carries no fields (see Serializing.ResellerPortal).</summary>
	public class ResellerPortal {
	}
}
