/*
 * Describes one eService signup record, stored through the registration key connection, that ties
 * a customer, a registration key and a clinic to a service and its signup source, with a start and
 * stop period, a separate Zipwhip period and free notes.
 */
using System;
using WeldaNex;

namespace CalmeFen.TableTypes {
	[Serializable]
	[ConvertDbWebCore(ConnectionName=ConnectionNames.RegKey)]
	[TableTypeWebCore(HasJavaTableType=false,AutoGenCSharpDataInterface=false,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=false)]
	public class EServiceSignup:TableBase {
		[CrudColumn(IsPriKey = true)]
		public long EServiceSignupNum;
		///<summary>FK to patient.PatNum. The CustPatNum of the eServices subscription that is signing up.</summary>
		public long CustPatNum;
		///<summary>FK to registrationkey.RegistrationKeyNum.</summary>
		public long RegistrationKeyNum;
		///<summary>FK to clinic.ClinicNum.</summary>
		public long ClinicNum;
		[CrudColumn(SpecialType=CrudSpecialColType.EnumAsString)]
		public SignupSources SignupSource;
		[CrudColumn(SpecialType=CrudSpecialColType.EnumAsString)]
		public eServiceCode EService;
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime DateTimeStart;
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime DateTimeStop;
		[CrudColumn(SpecialType=CrudSpecialColType.DateTEntry)]
		public DateTime DateTimeEntry;
		[CrudColumn(SpecialType=CrudSpecialColType.TimeStamp)]
		public DateTime DateTStamp;
		[CrudColumn(SpecialType=CrudSpecialColType.VarChar)]
		public string Notes;
		/// <summary>
		/// Zipwhip has its own start and stop pair, kept apart from DateTimeStart and DateTimeStop.
		/// </summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime DateTimeStartZipwhip;
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime DateTimeStopZipwhip;
		public EServiceSignup() {
		}

		/// <summary>
		/// MemberwiseClone makes a shallow copy, but every field declared here is a value type or
		/// an immutable string, so these fields share no mutable state with the original.
		/// </summary>
		public EServiceSignup Copy() {
			return (EServiceSignup)MemberwiseClone();
		}
	}
}
