namespace CalmeFen.TableTypes {
	///<summary>The WebServiceHQ record that Serializing.WebServiceHQ reads and writes. It carries no fields.</summary>
	public class WebServiceHQ {
	}
}
