using System;
using WeldaNex;

namespace CalmeFen.TableTypes {
	///<summary></summary>
	[Serializable()]
	[ConvertDbWebCore(ConnectionName=ConnectionNames.Customer)]
	public class ProxySummary:TableBase {
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey=true)]
		public long ProxySummaryNum;
		///<summary></summary>
		public long ProxyInstanceNum;
		///<summary>A concatenated string of the following data for each user:{UserId - Count of total successful connections}{2/23/2022}{Thurs 1:12:19 PM} for each user (login codes go in place of user ids for patients). No information is pertinent for the password.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.TextIsClob)]
		public string ConnectionSummary;

		///<summary>Returns a copy of this object.</summary>
		public ProxySummary Copy() {
			// Shallow copy; ConnectionSummary is an immutable string, so the copy is independent.
			return (ProxySummary)this.MemberwiseClone();
		}
	}
}
