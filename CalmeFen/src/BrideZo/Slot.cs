using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WeldaNex;

namespace BrideZo {
	///<summary>Slot Resource.</summary>
	[KnownType(typeof(Slot))]
	public class Slot:DomainResource {
		///<summary>External Ids for this item.</summary>
		public List<Identifier> identifier=new List<Identifier>();
		///<summary>The type of appointments that can be booked into this slot (ideally this would be an identifiable service - which is at a location, rather than the location itself). If provided then this overrides the value provided on the availability resource.</summary>
		public List<CodeableConcept> type=new List<CodeableConcept>();//0..*
		///<summary>The schedule resource that this slot defines an interval of status information.</summary>
		public Reference schedule=new Reference();//1..1
		///<summary>The free/busy status of the appointment.</summary>
		public SlotStatus status;//1..1
		///<summary>Date/Time that the slot is to begin.</summary>
		public DateTime start;//1..1
		///<summary>Date/Time that the slot is to conclude.</summary>
		public DateTime end;//1..1
		///<summary>This slot has already been overbooked, appointments are unlikely to be accepted for this time.</summary>
		public bool overbooked;
		///<summary>Comments on the slot to describe any extended information. Such as custom constraints on the slot.</summary>
		public string comment;
	}

}
