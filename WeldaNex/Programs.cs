using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the program table (the office's bridges to other programs).</summary>
	public class Programs {
		///<summary>The key of the program whose ProgName is the name, 0 when there is none.</summary>
		public static long GetProgramNum(ProgramName progName) {
			return GetCur(progName).ProgramNum;
		}

		///<summary>The program's row. An office without the row gets an unsaved, disabled program (ProgramNum 0), whose properties are all blank.</summary>
		public static Program GetCur(ProgramName programName) {
			return RowCrud.SelectMany<Program>("ProgName="+DbHelper.ParamChar+"progName",new OdSqlParameter("progName",OdDbType.Text,programName.ToString())).FirstOrDefault()
				??new Program { ProgName=programName.ToString() };
		}
	}
}
