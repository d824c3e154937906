/*
 * Stores FHIR subscriptions together with their contact points, which live in a child table keyed
 * by FHIRSubscriptionNum. Loading attaches the points sorted by ItemOrder. Saving writes the
 * subscription row first and then inserts every point under its number. Updating or deleting first
 * removes the old points by that number.
 */
using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>The fhirsubscription rows with their contact points.</summary>
	public class FHIRSubscriptions {
		///<summary>The subscription with its contact points, or null.</summary>
		public static FHIRSubscription GetOne(long fHIRSubscriptionNum) {
			FHIRSubscription sub=RowCrud.SelectOne<FHIRSubscription>(fHIRSubscriptionNum);
			if(sub!=null) {
				sub.ListContactPoints=GetContactPoints(sub.FHIRSubscriptionNum);
			}
			return sub;
		}

		public static long Insert(FHIRSubscription sub) {
			// The subscription row goes in first, so its FHIRSubscriptionNum is set before
			// InsertContactPoints copies it onto each point.
			RowCrud.Insert(sub);
			InsertContactPoints(sub);
			return sub.FHIRSubscriptionNum;
		}

		///<summary>Writes the row and replaces its contact points.</summary>
		public static void Update(FHIRSubscription sub) {
			FHIRSubscription subOld=RowCrud.SelectOne<FHIRSubscription>(sub.FHIRSubscriptionNum);
			Update(sub,subOld??sub);
		}

		///<summary>Writes the columns that differ from subOld and replaces the contact points.</summary>
		public static void Update(FHIRSubscription sub,FHIRSubscription subOld) {
			RowCrud.Update(sub,subOld);
			// Points are replaced rather than compared, so a point dropped from ListContactPoints
			// is gone from the table after the update.
			DataCore.NonQ("DELETE FROM fhircontactpoint WHERE FHIRSubscriptionNum="+SOut.Long(sub.FHIRSubscriptionNum));
			InsertContactPoints(sub);
		}

		public static void Delete(long fHIRSubscriptionNum) {
			DataCore.NonQ("DELETE FROM fhircontactpoint WHERE FHIRSubscriptionNum="+SOut.Long(fHIRSubscriptionNum));
			DataCore.NonQ("DELETE FROM fhirsubscription WHERE FHIRSubscriptionNum="+SOut.Long(fHIRSubscriptionNum));
		}

		private static List<FHIRContactPoint> GetContactPoints(long fHIRSubscriptionNum) {
			return RowCrud.SelectMany<FHIRContactPoint>("FHIRSubscriptionNum="+SOut.Long(fHIRSubscriptionNum)).OrderBy(x => x.ItemOrder).ToList();
		}

		private static void InsertContactPoints(FHIRSubscription sub) {
			foreach(FHIRContactPoint point in sub.ListContactPoints) {
				// Each point is rebound to this subscription, whatever key or subscription number
				// it carried when it was loaded or copied.
				point.FHIRContactPointNum=0;
				point.FHIRSubscriptionNum=sub.FHIRSubscriptionNum;
				RowCrud.Insert(point);
			}
		}
	}
}
