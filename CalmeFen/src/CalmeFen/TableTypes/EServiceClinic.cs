using System;
using WeldaNex;

namespace CalmeFen.TableTypes {
	[Serializable]
	[ConvertDbWebCore(ConnectionName=ConnectionNames.RegKey)]
	[CrudTable(IsSynchable=true)]
	public class EServiceClinic:TableBase {
		/// <summary>
		/// Primary key; the table is synchable, so rows can be replicated elsewhere.
		/// </summary>
		[CrudColumn(IsPriKey = true)]
		public long EServiceClinicNum;
		///<summary>FK to patient.PatNum and ClinicNum.</summary>
		public long CustPatNum;
		///<summary>FK to registrationkey.RegistrationKeyNum.</summary>
		public long RegistrationKeyNum;
		///<summary>FK to clinic.ClinicNum.</summary>
		public long ClinicNum;
		///<summary>Only used in eService setup. The custom nickname for the ClinicNum.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.VarChar)]
		public string ClinicTitle;
		///<summary>Whether or not the CustPatNum is hidden in eService setup, CustPatNum is hidden when assigned to a clinic that is also hidden after replicating.</summary>
		public bool IsHidden;
		///<summary>Replicated. CustPatNum's display order in eService setup, inherits clinic ItemOrder.</summary>
		public int ItemOrder;

		public EServiceClinic Copy() {
			// The copy is shallow, but every field here is a value type or string, so the two
			// objects stay independent.
			return (EServiceClinic)MemberwiseClone();
		}
	}
}
