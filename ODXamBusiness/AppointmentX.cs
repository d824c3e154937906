using System;

namespace ODXamBusiness {
	///<summary>The appointment as the mobile apps see it.</summary>
	public class AppointmentX {
		public long AptNum;
		public DateTime AptDateTime;
		public ProviderX Provider;
	}
}
