using System;
using WeldaNex;
using System.Xml.Serialization;

namespace CalmeFen.TableTypes {
	[Serializable()]
	[ConvertDbWebCore(ConnectionName=ConnectionNames.RegKey)]
	public class EServiceSignalHQ:TableBaseTransmit {
		[CrudColumn(IsPriKey = true)]
		public long EServiceSignalHQNum;
		///<Summary>FK to patient.PatNum. Associates this record to a specific cusomer.</Summary>
		public long CustPatNum;
		///<summary>Used to distinguish the originating service. Found in :CalmeFen.TableTypes.EServiceSignalHQs.EServiceCodes</summary>
		public int ServiceCode;
		/// <summary>
		/// Stored as a plain int; it has meaning only together with ServiceCode.
		/// </summary>
		public int ReasonCategory;
		///<summary>Any code. For each service, will describe what type of error it was. Found in the eService subclasses.</summary>
		public int ReasonCode;
		/// <summary>
		/// Stored without EnumAsString, so its numeric value is saved and members must not be
		/// renumbered.
		/// </summary>
		public eServiceSignalSeverity Severity;
		[CrudColumn(SpecialType=CrudSpecialColType.VarChar)]
		public string Description;
		///<summary>When the event occurred.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime SigDateTime;
		///<summary>Used to track when this signal was copied to ODSignal2.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.VarChar)]
		public string Tag;
		///<summary>Set to true if the signal originated in ODSignal2.</summary>
		public bool IsProcessed;
		///<summary>When an admin gets notified of an error, we set the date this frequency began. Emails will not be sent until it is time for the email frequency to end. 
		///Currently the email frequency is hardcoded to one week from this time. Null if an email for this signal has never been sent.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime DateTimeErrorEmailSent;

		///<summary>Used in Signal2 to see the status of the eservice of this signal.</summary>
		[XmlIgnore]
		public string EServiceStatus {
			// Not persisted and skipped by XML serialization, so it is empty on any record just
			// loaded.
			get {
				return _eServiceStatus;
			}
			set {
				_eServiceStatus=value;
			}
		}
		private string _eServiceStatus;

		public EServiceSignalHQ Copy() {
			// Shallow copy; all fields are values or strings, so the copy is independent of this
			// object.
			return (EServiceSignalHQ)this.MemberwiseClone();
		}
	}
}
