namespace CalmeFen {
	///<summary>The ReasonCode of the broadcaster's eservicesignalhq rows (RegistrationKeyNum -1) that tell a message from a listener reached the cloud router.</summary>
	public enum BroadcasterEventTypes {
		CloudRouterReceivedMsgFromListener,
		CloudRouteriReceivedMsgFromiListener,
	}
}
