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
	}
}
