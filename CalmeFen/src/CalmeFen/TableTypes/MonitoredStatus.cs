/*
 * Records one status reading for a monitored device or service. FKey and FKeyType point at the
 * monitored row, and the remaining fields hold its state, code, error text and time.
 */
using System;
using WeldaNex;
using Newtonsoft.Json;

namespace CalmeFen.TableTypes {
	public enum FKeyTypeHM {
		Device,
		Service,
	}
	
	/// <summary>
	/// Newtonsoft skips every JsonIgnore field, so the JSON form carries only Status, StatusCode,
	/// ErrorDesc and DateTimeStatus.
	/// </summary>
	[TableTypeWebCore(HasJavaTableType=false, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods=false, AutoGenCSharpDataInterface=true)]
	[CrudTable(HasBatchWriteMethods=true)]
	public class MonitoredStatus:TableBase {
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey=true)]
		[JsonIgnore]
		public long MonitoredStatuseNum;
		/// <summary>
		/// Has meaning only with FKeyType, since one number can name a device or a service.
		/// </summary>
		[JsonIgnore]
		public long FKey;
		///<summary>What table does the FKey refer to.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.EnumAsCsv)]
		[JsonIgnore]
		public FKeyTypeHM FKeyType; 
		[CrudColumn(SpecialType=CrudSpecialColType.EnumAsCsv)]
		public MonitoredStatusEnum Status;
		public int StatusCode;
		public string ErrorDesc;
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime DateTimeStatus;
	}
}
