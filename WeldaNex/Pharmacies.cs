using System.Collections.Generic;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the pharmacy table; a pharmacy belongs to the clinics that the pharmclinic table links it to.</summary>
	public class Pharmacies {
		///<summary>The pharmacy, or null.</summary>
		public static Pharmacy GetOne(long pharmacyNum) {
			return RowCrud.SelectOne<Pharmacy>(pharmacyNum);
		}

		///<summary>All pharmacies, by store name, read from the database.</summary>
		public static List<Pharmacy> GetAllNoCache() {
			return RowCrud.TableToList<Pharmacy>(DataCore.GetTable("SELECT * FROM pharmacy ORDER BY StoreName,PharmacyNum"));
		}

		///<summary>The pharmacies linked to the clinic, by store name.</summary>
		public static List<Pharmacy> GetPharmaciesForClinic(long clinicNum) {
			return RowCrud.TableToList<Pharmacy>(DataCore.GetTable("SELECT pharmacy.* FROM pharmacy "
				+"INNER JOIN pharmclinic ON pharmclinic.PharmacyNum=pharmacy.PharmacyNum "
				+"WHERE pharmclinic.ClinicNum="+DbHelper.ParamChar+"clinicNum ORDER BY pharmacy.StoreName,pharmacy.PharmacyNum",
				new OdSqlParameter("clinicNum",OdDbType.Text,SOut.Long(clinicNum))));
		}
	}
}
