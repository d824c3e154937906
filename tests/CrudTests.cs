using System;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using WeldaNex;
using Xunit;

//The program's database connection and caches are static, as in the programs: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization=true)]

namespace Tests {
	public class CrudTests {
		///<summary>Writes, reads and changes one smsrate row through SMSRateCrud in the database its row type names (CustomerPortal), picked by DataAction as the program does. Needs db/start.sh first.</summary>
		[Fact]
		public void SMSRateCrud_InsertSelectUpdate() {
			string countryCode="T"+Guid.NewGuid().ToString("N").Substring(0,8);
			SMSRate rate=new SMSRate { CountryCode=countryCode,MsgCostEuro=0.05f,MsgChargeUSD=0.04f,IsSupported=true };
			long rateNum=DataAction.GetT(() => SMSRateCrud.Insert(rate),ConnectionNames.CustomerPortal);
			Assert.True(rateNum>0);
			Assert.Equal(rateNum,rate.SMSRateNum);
			SMSRate rateDb=DataAction.GetT(() => SMSRateCrud.SelectOne(rateNum),ConnectionNames.CustomerPortal);
			Assert.Equal(countryCode,rateDb.CountryCode);
			Assert.Equal(0.05f,rateDb.MsgCostEuro);
			Assert.True(rateDb.IsSupported);
			Assert.False(rateDb.IsFixedMsgCharge);
			SMSRate rateOld=rateDb.Clone();
			rateDb.IsSupported=false;
			rateDb.MsgChargeUSD=0.07f;
			Assert.True(DataAction.GetT(() => SMSRateCrud.Update(rateDb,rateOld),ConnectionNames.CustomerPortal));
			Assert.False(DataAction.GetT(() => SMSRateCrud.Update(rateDb,rateDb.Clone()),ConnectionNames.CustomerPortal));
			rateDb=DataAction.GetT(() => SMSRateCrud.SelectOne(rateNum),ConnectionNames.CustomerPortal);
			Assert.False(rateDb.IsSupported);
			Assert.Equal(0.07f,rateDb.MsgChargeUSD);
			Assert.Equal(countryCode,rateDb.CountryCode);
		}
	}
}
