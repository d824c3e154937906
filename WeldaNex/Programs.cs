using System.Linq;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the program table.</summary>
	public class Programs {
		///<summary>The program's row. An office without the row gets an unsaved, disabled program (ProgramNum 0), whose properties are all blank.</summary>
		public static Program GetCur(ProgramName programName) {
			return RowCrud.SelectMany<Program>("ProgName="+DbHelper.ParamChar+"progName",new OdSqlParameter("progName",OdDbType.Text,programName.ToString())).FirstOrDefault()
				??new Program { ProgName=programName.ToString() };
		}
	}
}
