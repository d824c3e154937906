namespace WeldaNex {
	///<summary>Formats values for commands as SOut does.</summary>
	public class POut:global::DataConnectionBase.SOut {
	}
}
