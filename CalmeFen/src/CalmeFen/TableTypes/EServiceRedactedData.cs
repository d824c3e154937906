using System;
using WeldaNex;

namespace CalmeFen.TableTypes {
	///<summary>Redacted eService data for sms listener logging.  Does not contain any patient info or patient identifiers.  Must never be synchable to bridges.</summary>
	[Serializable]
	[ConvertDbWebCore(ConnectionName=ConnectionNames.RegKey)]
	public class EServiceRedactedData:TableBase/*Intentionally not TableBaseTransmit because this can never be identifiable information*/ {
		[CrudColumn(IsPriKey=true)]
		///<summary>PK</summary>
		public long EServiceRedactedDataNum;
		///<summary>FK to RegistrationKey.RegistrationKeyNum</summary>
		public long RegistrationKeyNum;
		///<summary>FK to eServiceAccount.PatNum</summary>
		public long PatNum;
		///<summary>Enum:EServiceRedactedType Redacted data of selected type</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.EnumAsString)]
		public EServiceRedactedType RedactedType;
		///<summary>Text to be parsed into relevant data.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.VarChar)]
		public string DataRaw;
		///<summary>DateTime of when this record was inserted.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateTEntry)]
		public DateTime DateTEntry;

		public EServiceRedactedData() {
		}
	}
}
