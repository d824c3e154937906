/*
 * Exposes the payment lookup by PayNum as a remote call whose result is serialized to a string.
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
	public class PaymentPPDto {
		public static string GetPaymentsByPayNums(Credentials credentials,List<long> listPayNums,long transmissionNum) {
			// The single argument name "listPayNums" is paired by position with the one value in
			// the object array.
			return Remoting.Meth.GetObject(credentials, MethodBase.GetCurrentMethod(),transmissionNum,new List<string>(){ "listPayNums" },MethodBase.GetCurrentMethod().GetCustomAttribute<SerializeMethodAttribute>(),new object[] { listPayNums }).Serialize();
		}
	}
}
