using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodeBase;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.Crud;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public class EServiceSignups {

		///<summary>Gets full table with all EServiceSignups for all accounts (not just active). Never cached. Safe to be used on the client.</summary>
		public static List<EServiceSignup> GetAll() {
			// Web clients forward the call to the server and return its result without touching
			// the database.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				return Meth.GetObject<List<EServiceSignup>>(MethodBase.GetCurrentMethod());
			}
			return Crud.EServiceSignupCrud.SelectMany("SELECT * FROM eservicesignup");
		}

		///<summary>Gets a list of all eServices for a specified registration key.</summary>
		public static List<EServiceSignup> GetByRegKeyNum(long registrationKeyNum) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				return Meth.GetObject<List<EServiceSignup>>(MethodBase.GetCurrentMethod(),registrationKeyNum);
			}
			return Crud.EServiceSignupCrud.SelectMany("SELECT * FROM eservicesignup WHERE RegistrationKeyNum="+SOut.Long(registrationKeyNum));
		}

		///<summary>Gets a list of all eServices for a specified guarantor.
		///If superFamily is not specified, only the EService Signups belonging to the guarantor will be returned.</summary>
		public static List<EServiceSignup> GetByGuarantorOrSuperFamily(long guarantor,long superFamily = 0) {
			// With superFamily 0 only the guarantor's own rows with SuperFamily 0 are returned; a
			// positive value adds every row of that super family.
			string command="SELECT * FROM eservicesignup WHERE ("
				+"Patnum="+SOut.Long(guarantor)+" "
				+"AND SuperFamily=0)";
			if(superFamily>0) {
				command+=" OR SuperFamily="+SOut.Long(superFamily);
			}
			return Crud.EServiceSignupCrud.SelectMany(command);
		}

		public static long Insert(EServiceSignup eServiceSignup) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				// The key assigned on the server is copied back onto the passed object so both
				// role paths leave it set.
				eServiceSignup.EServiceSignupNum=Meth.GetLong(MethodBase.GetCurrentMethod(),eServiceSignup);
				return eServiceSignup.EServiceSignupNum;
			}
			return EServiceSignupCrud.Insert(eServiceSignup);
		}

		public static void Update(EServiceSignup eServiceSignup) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				Meth.GetVoid(MethodBase.GetCurrentMethod(),eServiceSignup);
				return;
			}
			EServiceSignupCrud.Update(eServiceSignup);
		}

	}
}
