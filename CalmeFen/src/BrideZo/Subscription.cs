using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WeldaNex;

namespace BrideZo {
	///<summary>Server push subscription criteria.</summary>
	[KnownType(typeof(Subscription))]
	public class Subscription:DomainResource {
		///<summary>Contains the search syntax used to identify the resource.</summary>
		public string criteria;
		///<summary>Contact details for source (e.g. troubleshooting).</summary>
		public List<ContactPoint> contact=new List<ContactPoint>();
		///<summary>A description of why this subscription is defined.</summary>
		public string reason;
		///<summary>The status of the subscription, which marks the server state for managing the subscription. You can request to change the state only.</summary>
		public SubscriptionStatus status;
		///<summary>A record of the last error that occurred when the server processed a notification.</summary>
		public string error;
		///<summary>Details where to send notifications when resources are received that meet the criteria.</summary>
		public Channel channel=new Channel();
		///<summary>When to automatically delete the subscription.</summary>
		public DateTime end;
		///<summary>A tag to add to any resource that matches the criteria, after the subscription is processed.</summary>
		public List<Coding> tag=new List<Coding>();
	}
}
