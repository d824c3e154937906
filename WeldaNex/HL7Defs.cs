using DataConnectionBase;

namespace WeldaNex {
	///<summary>Reads the hl7def table: the HL7 interfaces set up in the office.</summary>
	public class HL7Defs {
		///<summary>True when an HL7 interface is enabled.</summary>
		public static bool IsExistingHL7Enabled() {
			return SIn.Int(DataCore.GetScalar("SELECT COUNT(*) FROM hl7def WHERE IsEnabled=1"),false)>0;
		}
	}
}
