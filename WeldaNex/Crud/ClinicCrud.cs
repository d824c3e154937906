using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace WeldaNex.Crud {
	public class ClinicCrud {
		///<summary>The row with the key, or null.</summary>
		public static Clinic SelectOne(long clinicNum) {
			return RowCrud.SelectOne<Clinic>(clinicNum);
		}
	}
}
