namespace WeldaNex.WebTypes.Shared.XWeb {
	///<summary>The XWeb payment gateway of the office.</summary>
	public class XWebs {
		///<summary>Set from the QuareVia config file (QuareVia/XWeb/UseXWebTestGateway): send payments to XWeb's test gateway instead of its live one.</summary>
		public static bool UseXWebTestGateway;
	}
}
