using System.Collections.Generic;
using System.Linq;
using CodeBase;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the programproperty table.</summary>
	public class ProgramProperties {
		///<summary>The value of the program's property for the practice (clinic 0); "" when it has none.</summary>
		public static string GetPropVal(long programNum,string propertyDesc) {
			return GetPropByDesc(propertyDesc,GetForProgram(programNum).FindAll(x => x.ClinicNum==0))?.PropertyValue??"";
		}

		///<summary>The property named propertyDesc in the list; null when none is.</summary>
		public static ProgramProperty GetPropByDesc(string propertyDesc,List<ProgramProperty> listProgramProperties) {
			return listProgramProperties.FirstOrDefault(x => x.PropertyDesc==propertyDesc);
		}

		///<summary>Sets the property's value and saves it when it changed. True when it was saved.</summary>
		public static bool UpdateProgramPropertyWithValue(ProgramProperty programProperty,string newValue) {
			if(programProperty.PropertyValue==newValue) {
				return false;
			}
			ProgramProperty programPropertyOld=new ProgramProperty { ProgramPropertyNum=programProperty.ProgramPropertyNum,ProgramNum=programProperty.ProgramNum,PropertyDesc=programProperty.PropertyDesc,PropertyValue=programProperty.PropertyValue,ClinicNum=programProperty.ClinicNum };
			programProperty.PropertyValue=newValue;
			return RowCrud.Update(programProperty,programPropertyOld);
		}

		///<summary>The clinic's XWeb settings. Throws when the program "Xcharge" is off or its XWebID, AuthKey or TerminalID is blank for the clinic.</summary>
		public static void GetXWebCreds(long clinicNum,out WebTypes.Shared.XWeb.WebPaymentProperties webPaymentProperties) {
			Dictionary<string,string> dictProps=GetForEnabledProgram("Xcharge",clinicNum);
			if(new[] { "XWebID","AuthKey","TerminalID" }.Any(x => string.IsNullOrEmpty(GetValue(dictProps,x)))) {
				throw new ODException("XWeb is not set up for clinic "+clinicNum+".");
			}
			webPaymentProperties=new WebTypes.Shared.XWeb.WebPaymentProperties();
			webPaymentProperties.IsPaymentsAllowed=GetValue(dictProps,"IsOnlinePaymentsEnabled")=="1";
		}

		///<summary>The clinic's PayConnect settings for the patient portal. Throws when the program "PayConnect" is off or its Username or Password is blank for the clinic.</summary>
		public static void GetPayConnectPatPortalCreds(long clinicNum,out PayConnect.WebPaymentProperties webPaymentProperties) {
			Dictionary<string,string> dictProps=GetForEnabledProgram("PayConnect",clinicNum);
			if(new[] { "Username","Password" }.Any(x => string.IsNullOrEmpty(GetValue(dictProps,x)))) {
				throw new ODException("PayConnect is not set up for clinic "+clinicNum+".",ODException.ErrorCodes.PayConnectNotSetup);
			}
			webPaymentProperties=new PayConnect.WebPaymentProperties();
			webPaymentProperties.IsPaymentsAllowed=GetValue(dictProps,"PatientPortalPaymentsEnabled")=="1";
		}

		///<summary>The clinic's values of the program's properties by PropertyDesc. Throws when the program is missing or off.</summary>
		private static Dictionary<string,string> GetForEnabledProgram(string progName,long clinicNum) {
			Program program=RowCrud.SelectMany<Program>("ProgName="+DbHelper.ParamChar+"progName",new OdSqlParameter("progName",OdDbType.Text,progName)).FirstOrDefault();
			if(program==null || !program.Enabled) {
				throw new ODException(progName+" is not enabled.");
			}
			return RowCrud.SelectMany<ProgramProperty>("ProgramNum="+SOut.Long(program.ProgramNum)+" AND ClinicNum="+SOut.Long(clinicNum))
				.GroupBy(x => x.PropertyDesc)
				.ToDictionary(x => x.Key,x => x.First().PropertyValue);
		}

		private static string GetValue(Dictionary<string,string> dictProps,string propertyDesc) {
			string value;
			return dictProps.TryGetValue(propertyDesc,out value) ? value : "";
		}

		///<summary>The properties of the program, of every clinic.</summary>
		public static List<ProgramProperty> GetForProgram(long programNum) {
			return RowCrud.SelectMany<ProgramProperty>("ProgramNum="+SOut.Long(programNum));
		}

		public static long Insert(ProgramProperty programProperty) {
			return RowCrud.Insert(programProperty);
		}

		///<summary>Writes each column that differs from the stored row.</summary>
		public static void Update(ProgramProperty programProperty) {
			RowCrud.Update(programProperty,RowCrud.SelectOne<ProgramProperty>(programProperty.ProgramPropertyNum)??new ProgramProperty());
		}
	}
}
