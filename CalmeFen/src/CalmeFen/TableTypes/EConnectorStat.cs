using WeldaNex;
using System;
using System.Collections.Generic;

namespace CalmeFen.TableTypes {
	/// <summary>
	/// Holds one json blob of stats per registration key rather than one row per stat.
	/// </summary>
	[ConvertDbWebCore(ConnectionName = ConnectionNames.HQ)]
	[Serializable]
	public class EConnectorStat:TableBase {
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey = true)]
		public long EConnectorStatNum;
		///<summary>FK to registrationkey.RegistrationKeyNum. EConnectorStat link to Proxy.RegistrationKeyNum</summary>
		public long RegistrationKeyNum;
		///<summary>Json serialized EConnectorStats List</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string EConnectorStatStr;
	}
}
