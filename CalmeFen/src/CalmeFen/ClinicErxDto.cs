/*
 * Forwards a ClinicErx received from HQ to ClinicErxs through a remoting void call with empty
 * credentials, then returns the serialized result.
 */
using WeldaNex;
using System.Collections.Generic;
using System.Linq;

namespace CalmeFen {
	///<summary>Methods called from HQ.</summary>
	public class ClinicErxDto {
		public static string SyncClinicErx(ClinicErx clinicErxFromHq,long transmissionNum) {
			return CalmeFen.Remoting.Meth.GetVoid(new Credentials(),nameof(ClinicErxs),transmissionNum,new List<string> {
				nameof(clinicErxFromHq),
			},
			new object[]{
				clinicErxFromHq
			}).Serialize();
		}
	}
}
