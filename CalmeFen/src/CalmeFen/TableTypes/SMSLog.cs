using System;
using WeldaNex;
using CodeBase;

namespace CalmeFen.TableTypes {
	///<summary></summary>
	[Serializable()]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.Customer)]
	[TableTypeWebCore(HasJavaTableType=false,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=false,AutoGenCSharpDataInterface = true)]
	public class SMSLog:TableBase {
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey=true)]
		public long SMSLogNum;
		///<summary>Not a FK, the MessageId returned for the met timestamp</summary>
		public string GuidMessage;
		///<summary></summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime DateTimeEntry;
		///<summary>What log key we are entering</summary>
		public LogCodes LogCode;
		///<summary>The BroadcasterThreadDef enum member corresponding to the broadcaster thread that was the source of this entry.</summary>
		public BroadcasterThreadDefs OriginatedFrom;
		///<summary>Contains extra information about the communication that is specified by the LogCode. Primarily used for the PatNum</summary>
		public long TagLong;
		///<summary>Blank for most LogCodes, used when sending Errors we want to capture the exceptions message</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string TagString;

		///<summary></summary>
		public SMSLog() { }

		///<summary></summary>
		public SMSLog Clone() {
			// Shallow copy, used so log entries can be duplicated without sharing state.
			return (SMSLog)this.MemberwiseClone();
		}
	}
}
