using System.Collections.Generic;
using CodeBase;
using WeldaNex;
using CalmeFen.Remoting;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public class EServiceSignalDto {
		public EServiceSignalDto() {
		}

		///<summary>Returns the serialized remote call that inserts the given eServiceSignal for the customer.</summary>
		public static string InsertEServiceSignal(EServiceSignal eServiceSignal,long transmissionNum) {
			// Credentials are created empty, and the returned string is stored as the transmission
			// payload rather than called directly.
			return Remoting.Meth.GetLong(new Credentials(),"EServiceSignals.InsertEServiceSignal",transmissionNum,
				new List<string>(){"eServiceSignal"},eServiceSignal).Serialize();
		}
	}
}
