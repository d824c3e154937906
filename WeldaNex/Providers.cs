using System;
using System.Collections.Generic;
using System.Linq;
using WeldaNex.Crud;

namespace WeldaNex {
	public class Providers {
		///<summary>New copies of the providers in their order; without the hidden ones when isShort.</summary>
		public static List<Provider> GetDeepCopy(bool isShort) {
			string command="SELECT * FROM provider"+(isShort ? " WHERE IsHidden=0" : "")+" ORDER BY ItemOrder,ProvNum";
			return RowCrud.TableToList<Provider>(DataCore.GetTable(command));
		}

		///<summary>All providers, hidden ones too.</summary>
		public static List<Provider> GetAll() {
			return GetDeepCopy(false);
		}

		///<summary>The provider, or null.</summary>
		public static Provider GetProv(long provNum) {
			return RowCrud.SelectOne<Provider>(provNum);
		}

		///<summary>The providers, hidden ones too, with the NPI or the Medicaid ID; an empty one matches nothing.</summary>
		public static List<Provider> GetProvsByNpiOrMedicaidId(string npi,string medicaidId) {
			return GetWhere(x => (npi!="" && x.NationalProvID==npi) || (medicaidId!="" && x.MedicaidID==medicaidId));
		}

		public static List<Provider> GetWhere(Func<Provider,bool> match,bool isShort=false) {
			return GetDeepCopy(isShort).Where(match).ToList();
		}

		public static Provider GetFirstOrDefault(Func<Provider,bool> match,bool isShort=false) {
			return GetDeepCopy(isShort).FirstOrDefault(match);
		}

		public static bool GetExists(Func<Provider,bool> match,bool isShort=false) {
			return GetDeepCopy(isShort).Any(match);
		}

		///<summary>The shown providers that are the dentist or hygienist of a shown operatory that takes new patients' appointments from Web Sched.</summary>
		public static List<Provider> GetProvidersForWebSchedNewPatAppt() {
			List<Operatory> listOps=Operatories.GetDeepCopy(true).FindAll(x => x.IsNewPatAppt);
			return GetWhere(x => listOps.Any(y => y.ProvDentist==x.ProvNum || y.ProvHygienist==x.ProvNum),true);
		}

		///<summary>"FName LName"; "" when there is no such provider.</summary>
		public static string GetFormalName(long provNum) {
			Provider provider=GetProv(provNum);
			return provider==null ? "" : (provider.FName+" "+provider.LName).Trim();
		}

		///<summary>The clinic's default provider, else the practice default provider, else the first shown provider; null if there are none.</summary>
		public static Provider GetDefaultProvider(long clinicNum=0) {
			Clinic clinic=(clinicNum>0 ? Clinics.GetClinic(clinicNum) : null);
			Provider provider=GetProv(clinic?.DefaultProv??0)??GetProv(PrefC.GetLong(PrefName.PracticeDefaultProv));
			return provider??GetDeepCopy(true).FirstOrDefault();
		}
	}
}
