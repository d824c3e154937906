/*
 * Sets whether the smsaccount row for a registration key is active. ActivateAccount and
 * InactivateAccount both find the row with GetOneByRegKeyNum and then either insert a new row or
 * rewrite its DateInactive and ReasonInactive through Update. A DateInactive of DateTime.MinValue
 * marks an account as active.
 */
using CodeBase;
using DataConnectionBase;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalmeFen {
	public class SMSAccounts {
		public static void InactivateAccount(long regKeyNum,string reasonInactive,DateTime dateTimeInactive) {
			SMSAccount sMSAccount=GetOneByRegKeyNum(regKeyNum);
			// Inactivating a key that has no account row does nothing, and no row is created for
			// it.
			if(sMSAccount==null) {
				return;
			}
			sMSAccount.DateInactive=dateTimeInactive;
			sMSAccount.ReasonInactive=reasonInactive;
			Update(sMSAccount);
		}

		public static void ActivateAccount(long regKeyNum,long custPatNum) {
			SMSAccount sMSAccount=GetOneByRegKeyNum(regKeyNum);
			if(sMSAccount==null) {//new account
				sMSAccount=new SMSAccount();
				sMSAccount.CustPatNum=custPatNum;
				sMSAccount.RegistrationKeyNum=regKeyNum;
				// MinValue is the active marker that InactivateAccount later replaces with a real
				// time.
				sMSAccount.DateInactive=DateTime.MinValue;
				Insert(sMSAccount);
				return;
			}
			//existing account
			sMSAccount.DateInactive=DateTime.MinValue;
			// The reason is cleared so a reactivated account does not keep the text from its last
			// inactivation.
			sMSAccount.ReasonInactive="";
			Update(sMSAccount);
		}

		public static SMSAccount GetOneByRegKeyNum(long regKeyNum) {
			return Crud.SMSAccountCrud.SelectOne("SELECT * FROM smsaccount WHERE RegistrationKeyNum = "+SOut.Long(regKeyNum));
		}

		///<summary>Updates an existing SMSNexmoAccount in the database.</summary>
		public static void Update(SMSAccount sMSNexmoAccount) {
			Crud.SMSAccountCrud.Update(sMSNexmoAccount);
		}

		public static long Insert(SMSAccount sMSNexmoAccount) {
			return Crud.SMSAccountCrud.Insert(sMSNexmoAccount);
		}

		public static List<SMSAccount> GetAll() {
			return (Crud.SMSAccountCrud.SelectMany("SELECT * FROM smsaccount"));
		}
	}
}
