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
	}
}
