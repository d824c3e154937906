/*
 * Gets every provider by passing the call straight to WeldaNex.Providers.GetAll.
 */
using WeldaNex;
using System.Collections.Generic;

namespace CalmeFen {
	public class Providers {
		public Providers() { }

		public static List<Provider> GetAll(Credentials credentials) {
			return WeldaNex.Providers.GetAll();
		}
	}
}
