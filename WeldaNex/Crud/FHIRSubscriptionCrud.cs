/*
 * Loads subscriptions from any command, then fills in each one's contact points with a second
 * query keyed on their numbers, sorted by ItemOrder.
 */
using System.Collections.Generic;
using System.Linq;

namespace WeldaNex.Crud {
	public class FHIRSubscriptionCrud {
		///<summary>The subscriptions the command selects (columns of fhirsubscription), each with its contact points.</summary>
		public static List<FHIRSubscription> SelectMany(string command) {
			List<FHIRSubscription> listSubs=RowCrud.TableToList<FHIRSubscription>(DataCore.GetTable(command));
			// An empty result skips the second query, whose IN () list would otherwise be empty.
			if(listSubs.Count==0) {
				return listSubs;
			}
			List<FHIRContactPoint> listPoints=RowCrud.SelectMany<FHIRContactPoint>("FHIRSubscriptionNum IN ("
				+string.Join(",",listSubs.Select(x => DataConnectionBase.SOut.Long(x.FHIRSubscriptionNum)))+")");
			foreach(FHIRSubscription sub in listSubs) {
				sub.ListContactPoints=listPoints.FindAll(x => x.FHIRSubscriptionNum==sub.FHIRSubscriptionNum).OrderBy(x => x.ItemOrder).ToList();
			}
			return listSubs;
		}
	}
}
