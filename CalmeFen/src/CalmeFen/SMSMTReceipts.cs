/*
 * Lists every row, deletes one by key, or inserts one row of the smsmtreceipt table, each method
 * handing straight to SMSMTReceiptCrud.
 */
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using System.Collections.Generic;
using System.Linq;

namespace CalmeFen {
	public class SMSMTReceipts {
		public static List<SMSMTReceipt> GetAll() {
			#region Lines
			#endregion Lines
			#region Main
			// No filter or order is applied, so the whole table is read at once.
			return SMSMTReceiptCrud.SelectMany("SELECT * FROM smsmtreceipt");
			#endregion Main
		}

		public static void Delete(long sMSNexmoMTReceiptNum) {
			#region Lines
			#endregion Lines
			#region Main
			SMSMTReceiptCrud.Delete(sMSNexmoMTReceiptNum);
			#endregion Main
		}

		public static long Insert(SMSMTReceipt sMSNexmoMTReceipt) {
			#region Lines
			#endregion Lines
			#region Main
			return SMSMTReceiptCrud.Insert(sMSNexmoMTReceipt);
			#endregion Main
		}

	}
}
