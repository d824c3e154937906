namespace CalmeFen.TableTypes {
	///<summary>The Headmaster record that Serializing.HeadmasterHM reads and writes. It carries no fields.</summary>
	public class HeadmasterHM {
	}
}
