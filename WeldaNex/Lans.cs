using System.Globalization;
using DataConnectionBase;

namespace WeldaNex {
	///<summary>Translations of the program's English texts, kept in the languageforeign table by culture.</summary>
	public class Lans {
		///<summary>The text in the language of the current culture when the table holds a translation for it, else the English text.</summary>
		public static string g(string classType,string text) {
			string culture=CultureInfo.CurrentCulture.Name;
			if(culture=="en-US" || culture=="") {
				return text;
			}
			string translation=DataCore.GetScalar("SELECT Translation FROM languageforeign WHERE ClassType="+DbHelper.ParamChar+"ClassType AND English="+DbHelper.ParamChar+"English AND Culture="+DbHelper.ParamChar+"Culture",
				new OdSqlParameter("ClassType",OdDbType.Text,classType),new OdSqlParameter("English",OdDbType.Text,text),new OdSqlParameter("Culture",OdDbType.Text,culture));
			return translation=="" ? text : translation;
		}
	}
}
