/*
 * Exposes the patient pay-split lookup as a remote call, returning the result of
 * Remoting.Meth.GetObject as a serialized string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CalmeFen;
using CalmeFen.Remoting;
using WeldaNex;
using CodeBase;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Web.Http;

namespace CalmeFen {
	public class PaySplitPPDto {
		public static string GetPaySplitsForPat(Credentials credentials, long patNum, List<long> listDependents, long transmissionNum) {
			// The names list and the values array are matched by position, so "patNum" must stay
			// paired with patNum and "listDependents" with listDependents.
			return Remoting.Meth.GetObject(credentials, MethodBase.GetCurrentMethod(), transmissionNum, new List<string>() { "patNum", "listDependents" }, MethodBase.GetCurrentMethod().GetCustomAttribute<SerializeMethodAttribute>(), new object[] { patNum, listDependents }).Serialize();
		}
	}
}
