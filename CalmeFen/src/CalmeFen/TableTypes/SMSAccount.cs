using System;
using CodeBase;
using WeldaNex;

namespace CalmeFen.TableTypes{
	///<summary>An abstraction for a customer's zipwhip account, stores only information needed to track regkeys in HQ.</summary>
	[Serializable()]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.Customer)]
	[TableTypeWebCore(HasJavaTableType=false,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=false,AutoGenCSharpDataInterface = true)]
	public class SMSAccount:TableBase{
		///<summary>PK</summary>
		[CrudColumn(IsPriKey=true)]
		public long SMSAccountNum;
		///<summary>This is a unique identifier for each SMS Account from HQ</summary>
		public long RegistrationKeyNum;
		///<summary>The customer's patient num.</summary>
		public long CustPatNum;
		///<summary>Date time SMS Account was activated.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateTEntry)]
		public DateTime DateTimeInitial;
		///<summary>Date time SMS Account was inactivated.  Mimics dates inactive on clinic side except without official clinic representation.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime DateInactive;
		///<summary></summary>
		[CrudColumn(SpecialType=CrudSpecialColType.TextIsClob)]
		public string ReasonInactive;

		///<summary>Constructor</summary>
		public SMSAccount(){
		}

		///<summary></summary>
		public SMSAccount Clone(){
			// Shallow copy; all fields are values or strings.
			return (SMSAccount)this.MemberwiseClone();
		}
	}
}
