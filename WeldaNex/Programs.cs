using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the program table (the office's bridges to other programs).</summary>
	public class Programs {
		///<summary>The key of the program whose ProgName is the name, 0 when there is none.</summary>
		public static long GetProgramNum(ProgramName progName) {
			Program program=RowCrud.SelectMany<Program>("ProgName="+DbHelper.ParamChar+"progName",new OdSqlParameter("progName",OdDbType.Text,progName.ToString())).FirstOrDefault();
			return program==null ? 0 : program.ProgramNum;
		}
	}

	///<summary>The programs the code names; program.ProgName holds the name.</summary>
	public enum ProgramName {
		eRx,
	}
}
