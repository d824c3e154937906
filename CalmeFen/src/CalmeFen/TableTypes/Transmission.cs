using System;
using System.Linq;
using CalmeFen;
using WeldaNex;

namespace CalmeFen.TableTypes {
    /// <summary>
    /// Used for payment, twilio and tabletransmit table referencing.
    /// </summary>
    [Serializable()]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.CustomerPortal)]
	public class Transmission : TableBase {
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey = true )]
		public long TransmissionNum;
		///<summary>FK to registrationkey.RegistrationKeyNum</summary>
		public long RegistrationKeyNum;
		///<summary>PayInitiate = 0, PayConfirm = 1, PayCancel = 2 -OR- ReceivedByMessageQueueFromOD = 0, StageFromOD = 1, MessageQueueToOD = 2, MessageQueueError = 3, ReceiptFromOD = 4</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.EnumAsString)]//ORACLE IS STUPID WITH ENUMS IN C#.
		public TransmissionTableType TableType;
		///<summary>FKey from stage_from_od table.</summary>
		public long FKeyNum;
		///<summary>Incremented everytime we try and push message_queue_to_od to HQ, hits this web service.</summary>
		public int TransmissionAttempts;
		/// <summary>
		/// Time the transmission row was created.
		/// </summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime DateTimeEntry;
		///<summary>Used when a transaction header needs to be resent to HQ in the event the customer says it didn't get their payment.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime DateTimeNextRetry;
		///<summary>When this payment header's expiration is elapsed, qdt_from_hq is synced with DB.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime DateTimeExpiration;
		/// <summary>
		/// A free text clob tied to the transmission.
		/// </summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string Tag;
		///<summary>Holds ConvertDBToJson.PayTransToJson</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string Dto;
		/// <summary>
		/// Parameterless constructor, kept for serialization.
		/// </summary>
		public Transmission() {
		}

		/// <summary>
		/// Shallow copy. All fields are value types, enums or strings.
		/// </summary>
		public Transmission Copy() {
			return (Transmission)this.MemberwiseClone();
		}
	}
}
