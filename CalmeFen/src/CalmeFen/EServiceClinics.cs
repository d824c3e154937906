using System.Collections.Generic;
using DataConnectionBase;
using CalmeFen.Crud;
using CalmeFen.TableTypes;

namespace CalmeFen {
	///<summary>EServices are at the regkey level not the clinic level. This table tells whether an EService is enabled at a certain clinic when
	///clinics are enabled for the customer.</summary>
	public class EServiceClinics {
		///<summary>Gets all EServiceClinic entries for the RegistrationKeyNum of an EServiceAccount.</summary>
		public static List<EServiceClinic> GetByRegKeyNum(long registrationKeyNum) {
			return EServiceClinicCrud.SelectMany("SELECT * FROM eserviceclinic WHERE RegistrationKeyNum="+SOut.Long(registrationKeyNum));
		}

		///<summary>Gets one EServiceClinic from the db.</summary>
		public static EServiceClinic GetOne(long registrationKeyNum,long clinicNum) {
			return EServiceClinicCrud.SelectOne("SELECT * FROM eserviceclinic WHERE RegistrationKeyNum="+SOut.Long(registrationKeyNum)+
				" AND ClinicNum="+SOut.Long(clinicNum));
		}

		///<summary>Gets all EServiceClinic entries from the database.</summary>
		public static List<EServiceClinic> GetAll() {
			return EServiceClinicCrud.SelectMany("SELECT * FROM eserviceclinic");
		}

		///<summary>Simultaneously gets all EServiceClinics for guarantor and superFamily. Only reseller customers can have all HQ clinics.
		///This is because the guarantor could be different for each account in a reseller customer superFamily and also have diferent eServiceClinics.</summary>
		public static List<EServiceClinic> GetByGuarantorOrSuperFamily(long guarantor,long superFamily=0) {
			// As in EServiceAccounts, the IsDoneDevComp filter applies only to the guarantor
			// branch, because AND binds tighter than OR.
			string command="SELECT * "
				+"FROM eserviceclinic "
				+"LEFT JOIN eserviceaccount "
					+"ON eserviceclinic.RegistrationKeyNum=eserviceaccount.RegistrationKeyNum "
				+"WHERE Guarantor="+SOut.Long(guarantor)
					+" AND IsDoneDevComp=0";//Don't get reseller customers because their Master account guarantors will never match.
			if(superFamily > 0) {
				command+=" OR SuperFamily="+SOut.Long(superFamily);
			}
			return EServiceClinicCrud.SelectMany(command);
		}

		///<summary>Inserts a new row in the eserviceclinic table for the account and clinic if one does not already exist.</summary>
		public static EServiceClinic InsertIfNotExists(EServiceAccount eAccount,long clinicNum) {
			// Lookup and insert are separate statements, so two calls running at the same time for
			// the same account and clinic can both find nothing and both insert.
			EServiceClinic eServiceClinic=GetOne(eAccount.RegistrationKeyNum,clinicNum);
			if(eServiceClinic==null) {
				eServiceClinic=new EServiceClinic() {
					RegistrationKeyNum=eAccount.RegistrationKeyNum,
					CustPatNum=eAccount.PatNum,
					ClinicNum=clinicNum
				};
				// The new key is written back so callers get the same stored row as when it
				// already existed.
				eServiceClinic.EServiceClinicNum=EServiceClinicCrud.Insert(eServiceClinic);
			}
			return eServiceClinic;
		}
		
		///<summary>Inserts the clinic if it does not exist yet, otherwise updates it.</summary>
		public static void Upsert(EServiceClinic clinic) {
			EServiceClinic eServiceClinicOld=GetOne(clinic.RegistrationKeyNum,clinic.ClinicNum);
			if(eServiceClinicOld==null) {
				clinic.EServiceClinicNum=EServiceClinicCrud.Insert(clinic);
				return;
			}
			// The existing key is copied in so the update targets the stored row even if the
			// caller's key was unset or different, and the old row supplies the values to compare
			// against.
			clinic.EServiceClinicNum=eServiceClinicOld.EServiceClinicNum;
			EServiceClinicCrud.Update(clinic,eServiceClinicOld);
		}
	}
}
