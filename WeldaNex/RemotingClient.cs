namespace WeldaNex {
	///<summary>How this process reaches the database.</summary>
	public enum RemotingRole {
		///<summary>Connects to the database itself.</summary>
		ClientDirect,
		///<summary>Goes through a web service, so may not send SQL.</summary>
		ClientWeb,
		///<summary>Is the web service that clients go through.</summary>
		ServerWeb
	}

	public class RemotingClient {
		///<summary>ClientDirect unless the program sets it.</summary>
		public static RemotingRole RemotingRole { get; set; }=RemotingRole.ClientDirect;
	}
}
