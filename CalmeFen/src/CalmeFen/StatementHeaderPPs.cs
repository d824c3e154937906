/*
 * Builds a patient's list of sent statements, newest first. It loads the patients returned for the
 * given patient and selects all their sent statements in one query. It then matches each statement
 * back to its patient for the name, guarantor and estimated balance, and loads any attached
 * document one row at a time.
 */
using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;
using WeldaNex;
using WeldaNex.Crud;

namespace CalmeFen {
	public class StatementHeaderPPs {
		///<summary>The sent statements of the patient and of the family members the patient is guarantor of, newest first, each with its document.</summary>
		public static List<TableTypes.StatementHeaderPP> GetStatementHeadersForPat(Credentials credentials,long patNum) {
			List<Patient> listPats=WeldaNex.Patients.GetPatientsForPhi(patNum);
			// With no patients there is nothing for the IN list, so the query is skipped and an
			// empty list is returned.
			if(listPats.Count==0) {
				return new List<TableTypes.StatementHeaderPP>();
			}
			List<Statement> listStatements=RowCrud.SelectMany<Statement>("IsSent=1 AND PatNum IN ("+string.Join(",",listPats.Select(x => SOut.Long(x.PatNum)))+")");
			return listStatements.OrderByDescending(x => x.DateSent).Select(x => {
				// This match always finds a patient, because the query only selected statements
				// whose PatNum is in listPats.
				Patient pat=listPats.First(y => y.PatNum==x.PatNum);
				return new TableTypes.StatementHeaderPP {
					StatementNum=x.StatementNum,
					PatNum=x.PatNum,
					Guarantor=pat.Guarantor,
					DocNum=x.DocNum,
					PatName=pat.GetNameFL(),
					DateSent=x.DateSent,
					Desc=x.Note,
					BalTotal=x.BalTotal,
					InsEst=x.InsEst,
					BalanceEst=pat.EstBalance,
					DocumentCur=x.DocNum==0 ? null : RowCrud.SelectOne<Document>(x.DocNum)
				};
			}).ToList();
		}
	}
}
