using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads and writes rows of the creditcard table.</summary>
	public class CreditCards {
		///<summary>The card, or null.</summary>
		public static CreditCard GetOne(long creditCardNum) {
			return RowCrud.SelectOne<CreditCard>(creditCardNum);
		}

		///<summary>Keeps the card of an XWeb response on file for its patient, by the alias the processor gave it; a response without an alias keeps nothing.</summary>
		public static void InsertFromXWeb(XWebResponse xWebResponse) {
			if(string.IsNullOrEmpty(xWebResponse.Alias)) {
				return;
			}
			CreditCard creditCard=new CreditCard();
			creditCard.PatNum=xWebResponse.PatNum;
			creditCard.ClinicNum=xWebResponse.ClinicNum;
			creditCard.CCNumberMasked=xWebResponse.MaskedAcctNum;
			creditCard.CCExpiration=xWebResponse.AccountExpirationDate;
			creditCard.XChargeToken=xWebResponse.Alias;
			creditCard.PayConnectToken="";
			creditCard.CCSource=xWebResponse.CCSource;
			RowCrud.Insert(creditCard);
		}
	}
}
