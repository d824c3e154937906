using System;
using System.Collections.Generic;
using System.Linq;

namespace WeldaNex {
	///<summary>A row of the fhirsubscription table: a FHIR API client's subscription to changes of resources.</summary>
	[Serializable]
	[CrudTable]
	public class FHIRSubscription:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long FHIRSubscriptionNum;
		///<summary>The search whose results are pushed, e.g. "Patient?age=...".</summary>
		public string Criteria;
		public string Reason;
		public SubscriptionStatus SubStatus;
		public string ErrorNote;
		public SubscriptionChannelType ChannelType;
		public string ChannelEndpoint;
		public string ChannelPayLoad;
		public string ChannelHeader;
		public DateTime DateEnd;
		///<summary>Hash of the API key that made the subscription, or "none".</summary>
		public string APIKeyHash;
		///<summary>Not a column: the subscription's rows of fhircontactpoint, ordered by ItemOrder.</summary>
		public List<FHIRContactPoint> ListContactPoints=new List<FHIRContactPoint>();

		public FHIRSubscription Copy() {
			FHIRSubscription copy=(FHIRSubscription)MemberwiseClone();
			copy.ListContactPoints=ListContactPoints.Select(x => x.Copy()).ToList();
			return copy;
		}
	}

	public enum SubscriptionStatus {
		Active,
	}

	public enum SubscriptionChannelType {
		Rest_Hook,
	}
}
