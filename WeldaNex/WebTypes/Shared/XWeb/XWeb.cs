namespace WeldaNex.WebTypes.Shared.XWeb {
	///<summary>The xWeb record sent between the portal and the office; it carries no fields.</summary>
	public class XWeb {
	}

	///<summary>Who asked for a charge on a card kept on file.</summary>
	public enum ChargeSource {
		OpenDental,
		PatientPortal
	}
}

namespace WeldaNex.WebTypes.Shared.XWeb {
	///<summary>What the office's XWeb settings allow for a clinic.</summary>
	public class WebPaymentProperties {
		public bool IsPaymentsAllowed;
	}
}
