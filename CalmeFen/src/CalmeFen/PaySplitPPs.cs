/*
 * Loads paysplit rows for one patient, or for the patient plus listed dependents, through
 * aaShared.GetDataTable and converts the table into PaySplitPP objects.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using WeldaNex;
using CodeBase;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using WeldaNex.Crud;
using CalmeFen.Serializing;

namespace CalmeFen {
	public class PaySplitPPs {

		public static List<TableTypes.PaySplitPP> GetPaySplitsForPat(Credentials credentials,long patNum,List<long> listDependents) {
			WeldaNex.Patient pat=WeldaNex.Patients.GetPat(patNum);
			// The patient only counts as having dependents when they are their own guarantor;
			// otherwise listDependents is ignored.
			bool hasDependents = pat.Guarantor==patNum;
			// The union's second branch selects rows with PatNum 0, but the outer WHERE keeps only
			// rows whose PatNum equals patNum.
			string ssplitCommand=@"
				SELECT * FROM (
				SELECT * FROM paysplit
				WHERE PatNum="+DataConnectionBase.SOut.Long(patNum)+@" 
				UNION ALL"
				+@" ("+"SELECT * FROM paysplit WHERE PatNum=0 "+"AND KeepTrack="+DataConnectionBase.SOut.Int(10)+@")
				) ss "
				+@"WHERE PatNum="+DataConnectionBase.SOut.Long(patNum);
			if(hasDependents) {
				// For patNum 5 with dependents 7 and 8 this gives "7,8,5", which fills both IN
				// lists below.
				string patNums=string.Join(",", listDependents.Concat(new[] { patNum }));
				ssplitCommand = @"
					SELECT * FROM (
					SELECT * FROM paysplit
					WHERE PatNum in ("+patNums+@") 
					UNION ALL"
					+@" ("+"SELECT * FROM paysplit WHERE PatNum=0 "+"AND KeepTrack="+DataConnectionBase.SOut.Int(10)+@")
					) ss "
					+@"WHERE PatNum in ("+patNums+@")";
				}
			DataTable ssplitTable=aaShared.GetDataTable(ssplitCommand,"");
			return Serializing.PaySplitPP.FromDataTable(ssplitTable);
		}
	}
}
