using System;
using System.Collections.Generic;
using System.Linq;
using CalmeFen;
using CalmeFen.TableTypes;
using WeldaNex;
using Xunit;

namespace Tests {
	///<summary>CalmeFen's HQ operations through their CalmeFen classes, on the databases of db/start.sh (run it first).</summary>
	public class HqOpsTests {
		///<summary>eService signups live in the RegKey database (db/RegKey.sql).</summary>
		private static T RegKey<T>(Func<T> func) {
			return DataAction.GetT(func,ConnectionNames.RegKey);
		}

		[Fact]
		public void EServiceSignups_AccountSignupsReadAndOneChanged() {
			long regKeyNum=DateTime.Now.Ticks%1000000000;
			EServiceSignup text=new EServiceSignup { RegistrationKeyNum=regKeyNum,ClinicNum=0,EService=eServiceCode.IntegratedTexting,
				DateTimeStart=DateTime.Today,DateTimeEntry=DateTime.Now,Notes="" };
			EServiceSignup clinic=new EServiceSignup { RegistrationKeyNum=regKeyNum,ClinicNum=3,EService=eServiceCode.WebSched,
				DateTimeStart=DateTime.Today,DateTimeEntry=DateTime.Now,Notes="" };
			RegKey(() => EServiceSignups.Insert(text));
			RegKey(() => EServiceSignups.Insert(clinic));
			List<EServiceSignup> listSignups=RegKey(() => EServiceSignups.GetByRegKeyNum(regKeyNum));
			Assert.Equal(2,listSignups.Count);
			Assert.Contains(listSignups,x => x.ClinicNum==3 && x.EService==eServiceCode.WebSched);
			//Stop the clinic's signup, as a change of the feature portal does.
			EServiceSignup signup=listSignups.First(x => x.ClinicNum==3);
			signup.DateTimeStop=DateTime.Today.AddDays(1);
			signup.Notes="Stopped by test";
			RegKey(() => { EServiceSignups.Update(signup);return 0; });
			EServiceSignup signupDb=RegKey(() => EServiceSignups.GetByRegKeyNum(regKeyNum)).Single(x => x.EServiceSignupNum==signup.EServiceSignupNum);
			Assert.Equal(DateTime.Today.AddDays(1),signupDb.DateTimeStop);
			Assert.Equal("Stopped by test",signupDb.Notes);
			Assert.Equal(DateTime.MinValue,RegKey(() => EServiceSignups.GetByRegKeyNum(regKeyNum)).Single(x => x.ClinicNum==0).DateTimeStop);
		}

		[Fact]
		public void ClinicErxs_AccountIdReadFromCustomers_NoneGeneratesOne() {
			long patNum=DateTime.Now.Ticks%1000000000+1;
			string accountId=patNum+"-ACCT";
			DataAction.GetT(() => WeldaNex.ClinicErxs.Insert(new ClinicErx { PatNum=patNum,ClinicDesc="",ClinicId="C"+patNum,ClinicKey="K"+patNum,AccountId=accountId }),
				ConnectionNames.CustomersHQ);
			Assert.Equal(accountId,CalmeFen.ClinicErxs.GetAccountIdForPatNum(patNum));
			//A customer with no clinicerx row gets a new account id from the DoseSpot stand-in (stubs/DoseSpot.cs).
			string accountIdNew=CalmeFen.ClinicErxs.GetAccountIdForPatNum(patNum+1);
			Assert.StartsWith((patNum+1)+"-",accountIdNew);
			Assert.Contains("GenerateAccountId "+(patNum+1),DoseSpot.Sent);
		}
	}
}
