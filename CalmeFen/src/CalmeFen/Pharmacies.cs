/*
 * Forwards pharmacy lookups to WeldaNex.Pharmacies: one pharmacy by number, all pharmacies without
 * the cache, or the pharmacies for one clinic.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CalmeFen.Remoting;
using WeldaNex;
using CodeBase;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;

namespace CalmeFen {
	public class Pharmacies {
		
		/// <summary>
		/// Returns whatever WeldaNex.Pharmacies.GetOne gives for pharmacyNum.
		/// </summary>
		public static Pharmacy GetOne(Credentials credentials,long pharmacyNum) {
			return WeldaNex.Pharmacies.GetOne(pharmacyNum);
		}
		
		public static List<Pharmacy> GetAllNoCache(Credentials credentials) {
			return WeldaNex.Pharmacies.GetAllNoCache();
		}
		
		public static List<Pharmacy> GetForClinic(Credentials credentials,long clinicNum) {
			return WeldaNex.Pharmacies.GetPharmaciesForClinic(clinicNum);
		}
		
	}
}
