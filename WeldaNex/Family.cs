using System.Collections.Generic;
using System.Linq;

namespace WeldaNex {
	///<summary>The patients that share a guarantor.</summary>
	public class Family {
		public List<Patient> ListPats=new List<Patient>();

		///<summary>The member of the family, or null.</summary>
		public Patient GetPatient(long patNum) {
			return ListPats.FirstOrDefault(x => x.PatNum==patNum);
		}
	}
}
