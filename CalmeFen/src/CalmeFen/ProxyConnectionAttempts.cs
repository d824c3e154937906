/*
 * Reads and writes proxyconnectionattempt rows. Each method checks the remoting role first. On a
 * ClientWeb client it forwards the same call, named through reflection, via Meth and returns.
 * Otherwise it runs SQL directly through the Crud class or DataCore. An attempt is linked to a
 * proxy instance by ProxyInstanceNum, which UpdateConnectionAttempt sets and
 * CleanUpStaleConnectionsForProxyInstanceNum uses to delete that instance's rows.
 */
using CalmeFen.TableTypes;
using CalmeFen.Crud;
using WeldaNex;
using DataConnectionBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CalmeFen {
	public class ProxyConnectionAttempts {
		public ProxyConnectionAttempts() {
		}


		///<summary>Gets all ProxyConnectionAttempts from the db.</summary>
		public static List<ProxyConnectionAttempt> GetAll() {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				return Meth.GetObject<List<ProxyConnectionAttempt>>(MethodBase.GetCurrentMethod());
			}
			// Rows come back oldest first, ordered by ConnectionTime.
			return ProxyConnectionAttemptCrud.SelectMany("SELECT * FROM proxyconnectionattempt ORDER BY ConnectionTime");
		}

		///<summary>Gets one ProxyConnectionAttempt from the db.</summary>
		public static ProxyConnectionAttempt GetOne(string eConnectorIP) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				return Meth.GetObject<ProxyConnectionAttempt>(MethodBase.GetCurrentMethod(), eConnectorIP);
			}
			// Sorting by ConnectionTime descending with LIMIT 1 returns only the most recent
			// attempt for the IP. The IP goes through SOut.String before it is placed inside the
			// quoted literal.
			return ProxyConnectionAttemptCrud.SelectOne("SELECT * FROM proxyconnectionattempt WHERE EConnectorIP='" + SOut.String(eConnectorIP) + "' ORDER BY ConnectionTime DESC LIMIT 1");
		}

		///<summary>Inserts a proxyconnectionattempt into the db.</summary>
		public static long Insert(ProxyConnectionAttempt proxyConnectionAttempt) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				// The key returned by the server is written back onto the passed object, so the
				// caller's object carries its new number.
				proxyConnectionAttempt.ProxyConnectionAttemptNum=Meth.GetLong(MethodBase.GetCurrentMethod(),proxyConnectionAttempt);
				return proxyConnectionAttempt.ProxyConnectionAttemptNum;
			}
			return ProxyConnectionAttemptCrud.Insert(proxyConnectionAttempt);
		}

		/// <summary>
		/// Links an existing attempt to a proxy instance; the cleanup method below deletes rows by
		/// that link.
		/// </summary>
		public static void UpdateConnectionAttempt(long proxyConnectionAttemptNum, long proxyInstanceNum) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				Meth.GetVoid(MethodBase.GetCurrentMethod(),proxyConnectionAttemptNum,proxyInstanceNum);
				return;
			}
			DataCore.NonQ("UPDATE proxyconnectionattempt SET ProxyInstanceNum="+SOut.Long(proxyInstanceNum)
				+" WHERE ProxyConnectionAttemptNum="+SOut.Long(proxyConnectionAttemptNum));
		}

		///<summary>Deletes ProxyConnectionAttempts from the db that match the passed in proxyInstanceNum. Used when app crashes and is restarted to clean up stale registrations.</summary>
		public static void CleanUpStaleConnectionsForProxyInstanceNum(long proxyInstanceNum) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				Meth.GetVoid(MethodBase.GetCurrentMethod(),proxyInstanceNum);
				return;
			}
			// Deletes every attempt for the instance, no matter how old it is.
			DataCore.NonQ("DELETE FROM proxyconnectionattempt WHERE ProxyInstanceNum="+SOut.Long(proxyInstanceNum));
		}
	}
}
