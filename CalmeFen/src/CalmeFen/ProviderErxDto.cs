/*
 * Sends a provider eRx sync and its transmission number through Remoting.Meth.GetVoid with new
 * Credentials, then returns the serialized result.
 */
using WeldaNex;
using System.Collections.Generic;
using System.Reflection;
using CodeBase;
using CalmeFen.Remoting;

namespace CalmeFen {
	public class ProviderErxDto {

		public static string SyncProviderErx(ProviderErx providerErxFromHq,long transmissionNum) {
			return Remoting.Meth.GetVoid(new Credentials(),MethodBase.GetCurrentMethod().Name,transmissionNum,new List<string>() { "ProviderErx" },providerErxFromHq).Serialize();
		}
	}
}
