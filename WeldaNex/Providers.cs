using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataConnectionBase;

namespace WeldaNex {
	public class Providers {
		///<summary>New copies of the providers in their order; without the hidden ones when isShort.</summary>
		public static List<Provider> GetDeepCopy(bool isShort) {
			string command="SELECT ProvNum,LName,FName,EhrMuStage FROM provider"+(isShort ? " WHERE IsHidden=0" : "")+" ORDER BY ItemOrder,ProvNum";
			using(DataConnection dcon=new DataConnection()) {
				return dcon.GetTable(command,true).Rows.OfType<DataRow>().Select(x => new Provider {
					ProvNum=SIn.Long(x["ProvNum"].ToString()),
					LName=x["LName"].ToString(),
					FName=x["FName"].ToString(),
					EhrMuStage=SIn.Int(x["EhrMuStage"].ToString())
				}).ToList();
			}
		}
	}
}
