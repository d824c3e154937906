namespace ODXamBusiness {
	///<summary>The platform a mobile app runs on.</summary>
	public enum ApplicationPlatform {
		Android,
		iOS
	}
}
