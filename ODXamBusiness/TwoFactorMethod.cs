namespace ODXamBusiness {
	///<summary>How a two factor authentication code is sent.</summary>
	public enum TwoFactorMethod {
		Email,
		SMS
	}
}
