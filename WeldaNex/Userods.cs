using System;
using System.Linq;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the userod table, the users of the program.</summary>
	public class Userods {
		///<summary>The first user, by UserNum, that matches; null when none does.</summary>
		public static Userod GetFirstOrDefault(Func<Userod,bool> match) {
			return RowCrud.TableToList<Userod>(DataCore.GetTable("SELECT * FROM userod ORDER BY UserNum")).FirstOrDefault(match);
		}

		///<summary>The first user, by UserNum, with the user name (case-insensitive unless isCaseSensitive); null when none has it.</summary>
		public static Userod GetUserByName(string userName,bool isCaseSensitive) {
			return GetFirstOrDefault(x => string.Equals(x.UserName,userName,isCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase));
		}

		///<summary>The user with the name whose stored password the given one matches; throws when there is none.</summary>
		public static Userod CheckUserAndPassword(string userName,string password,bool isCaseSensitive) {
			Userod userod=GetUserByName(userName,isCaseSensitive);
			if(userod==null || !Authentication.CheckPassword(password,Authentication.DecodePass(userod.Password))) {
				throw new Exception("Invalid username/password.");
			}
			return userod;
		}
	}
}
