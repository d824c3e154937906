/*
 * Returns the saved credit cards of one patient, reading them through the "webforms" connection
 * and turning the table rows into card objects.
 */
using CodeBase;
using DataConnectionBase;
using WeldaNex;
using System.Collections.Generic;

namespace CalmeFen {
	public class XChargeCreditCardPPs {
		public static List<TableTypes.XChargeCreditCardPP> GetXChargeCCsForPat(Credentials credentials,long patNum) {
			// Only rows with ccSource 2 for the given patient are returned; the patient number is
			// written into the SQL through SOut.Long.
			return Serializing.XChargeCreditCardPP.FromDataTable(aaShared.GetDataTable(
				"select xChargeCreditCardPP.facilityId,xChargeCreditCardPP.cardDesc,xChargeCreditCardPP.cardHolderName,xChargeCreditCardPP.exp,xChargeCreditCardPP.maskedNumber,xChargeCreditCardPP.payorId,xChargeCreditCardPP.paymentMethodGuid"
				+" from xChargeCreditCardPP where xChargeCreditCardPP.ccSource=2 and xChargeCreditCardPP.patNum="+SOut.Long(patNum)
				,"webforms"));
		}
	}
}
