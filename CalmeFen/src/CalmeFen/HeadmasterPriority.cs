namespace CalmeFen {
	///<summary>How urgent a problem with a monitored device or service is (stored as text).</summary>
	public enum HeadmasterPriority {
		Normal,
		High,
	}

	///<summary>Where a monitored device or service is checked from: inside HQ's network or from outside it (stored as text).</summary>
	public enum CheckSourceEnum {
		Internal,
		External,
		///<summary>Not checked: a device with no ping set up (MonitoredDevices.UpdateDeviceStatus refuses its reports).</summary>
		None,
	}

	///<summary>Kind of a monitored device (stored as text).</summary>
	public enum DeviceTypeEnum {
		Router,
	}
}
