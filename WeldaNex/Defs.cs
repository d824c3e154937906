using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the definition table.</summary>
	public class Defs {
		private static List<Def> _listDefs;

		///<summary>Reads the definition table into the copy the other methods read.</summary>
		public static void RefreshCache() {
			_listDefs=RowCrud.TableToList<Def>(DataCore.GetTable("SELECT * FROM definition ORDER BY Category,ItemOrder"));
		}

		private static List<Def> GetCache() {
			if(_listDefs==null) {
				RefreshCache();
			}
			return _listDefs;
		}

		///<summary>The definitions of the category in their order; without the hidden ones when isShort.</summary>
		public static List<Def> GetDefsForCategory(DefCat defCat,bool isShort=false) {
			return GetCache().FindAll(x => x.Category==defCat && (!isShort || !x.IsHidden));
		}

		///<summary>The definition of the category with the number, from listDefs when given; null when none.</summary>
		public static Def GetDef(DefCat defCat,long defNum,List<Def> listDefs=null) {
			return (listDefs??GetDefsForCategory(defCat)).FirstOrDefault(x => x.Category==defCat && x.DefNum==defNum);
		}

		///<summary>The definition's name; "" when none.</summary>
		public static string GetName(DefCat defCat,long defNum,List<Def> listDefs=null) {
			return GetDef(defCat,defNum,listDefs)?.ItemName??"";
		}

		///<summary>The definition's color; Color.Empty when none.</summary>
		public static Color GetColor(DefCat defCat,long defNum,List<Def> listDefs=null) {
			return GetDef(defCat,defNum,listDefs)?.ItemColor??Color.Empty;
		}

		///<summary>The first image category, in list order and not hidden, whose usage (ItemValue) holds the letter of the special use; 0 if none.</summary>
		public static long GetImageCat(ImageCategorySpecial specialType) {
			return GetDefsForCategory(DefCat.ImageCats,true).OrderBy(x => x.ItemOrder)
				.FirstOrDefault(x => (x.ItemValue??"").Contains(specialType.ToString()))?.DefNum??0;
		}
	}
}
