using DataConnectionBase;
using WeldaNex;
using CalmeFen;
using CalmeFen.Crud;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalmeFen
{
	public class UpdateAttempts
	{
		public UpdateAttempts()
		{
			//No remoting role check
		}

		public static UpdateAttempt GetSocketInfoByRegKey(string registrationKey)
		{
			
			// Ordering by newest first with a limit of 1 returns only the latest attempt for the
			// key, or null when there is none.
			return UpdateAttemptCrud.SelectOne("SELECT * FROM socketinfo WHERE RegistrationKey='"+SOut.String(registrationKey)+"' ORDER BY DateTime_ DESC "+DbHelper.LimitAnd(1));
		}

		public static List<UpdateAttempt> GetAllForDuplicateChecking(DateTime dtNoOlderThan)
		{
			
			string command="SELECT * FROM socketinfo";
			// Years of 1880 or earlier, including DateTime.MinValue, disable the filter and return
			// every row.
			if(dtNoOlderThan.Year>1880) {
				command+=" WHERE DateTime_ > "+SOut.DateT(dtNoOlderThan);
			}
			return UpdateAttemptCrud.SelectMany(command);
		}

		///<summary>This query won't return the entire database of update attempts, just the most recent row for each RegistrationKey.</summary>
		public static List<UpdateAttempt> GetAllSocketInfos()
		{
			
			//For efficiency reasons (speed), we order by registrationkey and then date desc, that way the most recent rows per reg key appear first.
			List<UpdateAttempt> retVal=UpdateAttemptCrud.SelectMany("SELECT * FROM socketinfo ORDER BY RegistrationKey,DateTime_ DESC");
			if(retVal.Count==0) {
				return retVal;
			}
			//Take this time to ensure that we are only returning the most recent update attempts per regkey. 
			retVal=retVal.OrderBy(ua => ua.RegistrationKey).ThenBy(ua => ua.DateTime_).ToList();
			// GroupBy keeps the input order within each group. Last is therefore the latest
			// attempt, and ties on DateTime_ keep the later-read row.
			return retVal.GroupBy(ua => ua.RegistrationKey)//Will be in order by regKey and then oldest to most recent update attempt since it's sorted above.
				.Select(group => group.Last()) //Last=Most recent because the list is sorted by DateTime_ ascending.
				.ToList();//6000+ rows
		}
	}
}
