namespace CalmeFen {
	public partial class ESignupCacheFPs {
		///<summary>Format of a price per message with a fraction of a cent (0.0075 shows as 0.0075).</summary>
		private const string eServiceDecimalFormat="0.00##";
		///<summary>Format of a price per message in whole cents (0.05 shows as 0.05).</summary>
		private const string eServiceCentFormat="0.00";
	}
}
