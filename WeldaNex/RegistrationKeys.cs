using System;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the registrationkey table, the registration keys of the customers.</summary>
	public class RegistrationKeys {
		///<summary>The keys of the customer.</summary>
		public static RegistrationKey[] GetForPatient(long patNum) {
			return RowCrud.SelectMany<RegistrationKey>("PatNum="+DbHelper.ParamChar+"PatNum",new OdSqlParameter("PatNum",OdDbType.Text,patNum.ToString())).ToArray();
		}

		///<summary>True when the key has been neither disabled nor ended as of today (an unset date, before 1880, counts as none). Says nothing of whether the key itself is valid.</summary>
		public static bool KeyIsEnabled(RegistrationKey registrationKey) {
			return (registrationKey.DateDisabled.Year<1880 || registrationKey.DateDisabled.Date>DateTime.Today)
				&& (registrationKey.DateEnded.Year<1880 || registrationKey.DateEnded.Date>DateTime.Today);
		}
	}
}
