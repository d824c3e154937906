using System;
using System.Linq;
using WeldaNex.WebTypes.WebSched.TimeSlot;

namespace CalmeFen.TableTypes {
	///<summary>Sending time slot data from the vendor in bulk.</summary>
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = false, AutoGenCSharpDataInterface = false)]
	public class TimeSlotWS {
		///<summary>Everything that the browser needs to know about a timeslot.</summary>
		public TimeSlot TimeSlot;
		///<summary>Short Guid.</summary>
		public string ShortGuid;
	}
}
