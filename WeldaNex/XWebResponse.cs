using System;

namespace WeldaNex {
	///<summary>A row of the xwebresponse table: one request to the XWeb card processor and what it answered.</summary>
	[Serializable]
	[CrudTable]
	public class XWebResponse:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long XWebResponseNum;
		public long PatNum;
		public long ProvNum;
		public long ClinicNum;
		public long PaymentNum;
		public DateTime DateTEntry;
		public DateTime DateTUpdate;
		public XWebTransactionStatus TransactionStatus;
		public int ResponseCode;
		[CrudColumn(SpecialType=CrudSpecialColType.EnumAsString)]
		public XWebResponseCodes XWebResponseCode;
		public string ResponseDescription;
		public string OTK;
		public string HpfUrl;
		public DateTime HpfExpiration;
		public string TransactionID;
		public string TransactionType;
		public string Alias;
		public string CardType;
		public string CardBrand;
		public string CardBrandShort;
		public string MaskedAcctNum;
		public double Amount;
		public string ApprovalCode;
		public string CardCodeResponse;
		public int ReceiptID;
		///<summary>The card's expiration as the processor sends it, MMYY.</summary>
		public string ExpDate;
		public string EntryMethod;
		public string ProcessorResponse;
		public int BatchNum;
		public double BatchAmount;
		public DateTime AccountExpirationDate;
		public string DebugError;
		public string PayNote;
		public CreditCardSource CCSource;

		///<summary>The result of the processor's numeric code: the code is the ordinal of the result, any other number is an Error.</summary>
		public static XWebResponseCodes ConvertResponseCode(int responseCode) {
			if(Enum.IsDefined(typeof(XWebResponseCodes),responseCode)) {
				return (XWebResponseCodes)responseCode;
			}
			return XWebResponseCodes.Error;
		}

		///<summary>The first day of the month of an MMYY expiration; MinValue when it can't be read.</summary>
		public static DateTime ConvertExpDate(string expDate) {
			int month;
			int year;
			if(expDate==null || expDate.Length!=4 || !int.TryParse(expDate.Substring(0,2),out month) || !int.TryParse(expDate.Substring(2,2),out year)
				|| month<1 || month>12)
			{
				return DateTime.MinValue;
			}
			return new DateTime(2000+year,month,1);
		}

		///<summary>Sets the fields that are ours, not the processor's, so that a processor's answer can stand for the stored row.</summary>
		public void SetPersistentFields(long xWebResponseNum,string transactionType,long patNum,long provNum,long clinicNum,double amount,string otk,string hpfUrl,
			DateTime hpfExpiration,string debugError,string payNote,CreditCardSource ccSource)
		{
			XWebResponseNum=xWebResponseNum;
			TransactionType=transactionType;
			PatNum=patNum;
			ProvNum=provNum;
			ClinicNum=clinicNum;
			Amount=amount;
			OTK=otk;
			HpfUrl=hpfUrl;
			HpfExpiration=hpfExpiration;
			DebugError=debugError;
			PayNote=payNote;
			CCSource=ccSource;
		}

		///<summary>The note of the payment made from this response: the patient's note, and with doIncludeCard the card and the approval.</summary>
		public string GetFormattedNote(bool doIncludeCard) {
			string note="XWeb "+TransactionType+": "+Amount.ToString("F2");
			if(doIncludeCard) {
				note+="\r\nCard: "+CardBrand+" "+MaskedAcctNum+"\r\nTransaction ID: "+TransactionID+"\r\nApproval code: "+ApprovalCode;
			}
			if(!string.IsNullOrEmpty(PayNote)) {
				note+="\r\n"+PayNote;
			}
			return note;
		}
	}

	///<summary>The state of an XWeb transaction. Stored as its ordinal.</summary>
	public enum XWebTransactionStatus {
		Waiting,
		Success,
		Declined,
		Cancelled,
		Failed
	}

	///<summary>The result the processor gave. Its ordinal is the processor's numeric code.</summary>
	public enum XWebResponseCodes {
		Success,
		Declined,
		Cancelled,
		Error,
		XWebDisabled,
		AuthFail,
		PendingHPF
	}
}
