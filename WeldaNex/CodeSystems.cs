using System;
using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>A row of the snomed table: one SNOMED CT concept.</summary>
	[Serializable]
	public class Snomed:TableBase {
		public long SnomedNum;
		public string SnomedCode;
		public string Description;
	}

	///<summary>A row of the icd10 table.</summary>
	[Serializable]
	public class Icd10:TableBase {
		public long Icd10Num;
		public string Icd10Code;
		public string Description;
	}

	///<summary>A row of the icd9 table.</summary>
	[Serializable]
	public class ICD9:TableBase {
		public long ICD9Num;
		public string ICD9Code;
		public string Description;
	}

	///<summary>A row of the rxnorm table.</summary>
	[Serializable]
	public class RxNorm:TableBase {
		public long RxNormNum;
		public string RxCui;
		public string Description;
	}

	public class Snomeds {
		///<summary>The concept with the code, or null.</summary>
		public static Snomed GetByCode(string snomedCode) {
			return RowCrud.SelectMany<Snomed>("SnomedCode="+DbHelper.ParamChar+"code",new OdSqlParameter("code",OdDbType.Text,snomedCode)).FirstOrDefault();
		}

		///<summary>"code - description", or "" if the code is unknown.</summary>
		public static string GetCodeAndDescription(string snomedCode) {
			Snomed snomed=GetByCode(snomedCode);
			return (snomed==null ? "" : snomed.SnomedCode+" - "+snomed.Description);
		}
	}

	public class Icd10s {
		///<summary>The code's row, or null.</summary>
		public static Icd10 GetByCode(string icd10Code) {
			return RowCrud.SelectMany<Icd10>("Icd10Code="+DbHelper.ParamChar+"code",new OdSqlParameter("code",OdDbType.Text,icd10Code)).FirstOrDefault();
		}
	}

	public class ICD9s {
		///<summary>"code - description", or "" if the code is unknown.</summary>
		public static string GetCodeAndDescription(string icd9Code) {
			ICD9 icd9=RowCrud.SelectMany<ICD9>("ICD9Code="+DbHelper.ParamChar+"code",new OdSqlParameter("code",OdDbType.Text,icd9Code)).FirstOrDefault();
			return (icd9==null ? "" : icd9.ICD9Code+" - "+icd9.Description);
		}
	}

	public class RxNorms {
		///<summary>The first row of the RxCUI, or null.</summary>
		public static RxNorm GetByRxCUI(string rxCui) {
			return RowCrud.SelectMany<RxNorm>("RxCui="+DbHelper.ParamChar+"rxCui",new OdSqlParameter("rxCui",OdDbType.Text,rxCui)).FirstOrDefault();
		}
	}
}
