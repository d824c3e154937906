using System.Collections.Generic;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the operatory table.</summary>
	public class Operatories {
		///<summary>The operatories in their order; without the hidden ones when isShort.</summary>
		public static List<Operatory> GetDeepCopy(bool isShort=false) {
			return RowCrud.TableToList<Operatory>(DataCore.GetTable("SELECT * FROM operatory"+(isShort ? " WHERE IsHidden=0" : "")+" ORDER BY ItemOrder,OperatoryNum"));
		}

		///<summary>The operatory, or null.</summary>
		public static Operatory GetOperatory(long operatoryNum) {
			return RowCrud.SelectOne<Operatory>(operatoryNum);
		}

		///<summary>The operatory's abbreviation; "" for none.</summary>
		public static string GetAbbrev(long operatoryNum) {
			return GetOperatory(operatoryNum)?.Abbrev??"";
		}

		///<summary>The new patient appointment operatories linked (deflink) to the Web Sched new patient appointment type definition; without the hidden ones when isShort.</summary>
		public static List<Operatory> GetOpsForWebSchedNewPatApptDef(long defNum,bool isShort=false) {
			return RowCrud.TableToList<Operatory>(DataCore.GetTable("SELECT operatory.* FROM operatory INNER JOIN deflink ON deflink.FKey=operatory.OperatoryNum "
				+"AND deflink.LinkType="+DataConnectionBase.SOut.Int((int)DefLinkType.Operatory)+" WHERE deflink.DefNum="+DbHelper.ParamChar+"defNum AND operatory.IsNewPatAppt=1"
				+(isShort ? " AND operatory.IsHidden=0" : "")+" ORDER BY operatory.ItemOrder,operatory.OperatoryNum",new OdSqlParameter("defNum",OdDbType.Text,defNum)));
		}
	}
}
