/*
 * Maps a Provider to an ODXamBusiness.ProviderX and copies only its number, first name and last
 * name.
 */
using CalmeFen;
using WeldaNex;
using CodeBase;

namespace CalmeFen {
	public class ProviderXs {
		public ProviderXs() {
		}

#region Misc Methods

		[XamarinMethod(MinVersionStr="19.1.1",ExcludeFromDTO=true)]
		public static ODXamBusiness.ProviderX CreateProvXFromProv_19_1_1(Provider provider) {
			// A null provider gives back null instead of throwing.
			if(provider==null)
			{
				return null;
			}
			return new ODXamBusiness.ProviderX() {
				ProvNum=provider.ProvNum,
				FName=provider.FName,
				LName=provider.LName
			};
		}

#endregion Misc Methods
	}
}
