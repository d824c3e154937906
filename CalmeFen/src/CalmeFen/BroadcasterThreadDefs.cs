namespace CalmeFen {
	///<summary>The thread or service an SMS log entry came from (smslog.OriginatedFrom, stored as its ordinal).</summary>
	public enum BroadcasterThreadDefs {
		WebServiceHQ,
		SendMasterThread,
		ReceiptThread,
		MOUnsentThread,
		TransmitMasterThread,
		AccountMaintThread,
	}
}
