using System;
using System.Data;

namespace WebAppsExample {
	///<summary>Compiled into tests/Tests.csproj too (WebAppsTests).</summary>
	public static class PatientForm {
		///<summary>The patient's filled-in form as the web app sends it to WebForms.SaveSheetModelsForWebForms (the form without a mobile layout): the sheet
		///and its fields, keyed by the sheet def, with the patient's first name. A form must hold patient images, a signature and its text; else the save
		///is refused (code 103).</summary>
		public static DataSet Filled(long sheetDefNum,long dentalOfficeID,string fName) {
			DataSet ds=new DataSet();
			DataTable tableSheet=ds.Tables.Add("sheet");
			foreach(string col in new[] { "PatNum","SheetType","InternalCheckS","DateTimeSheet","FontSize","Width","Height","Bounds","IsLandscape","SheetNum","SheetDefNum","DentalOfficeID" }) {
				tableSheet.Columns.Add(col);
			}
			tableSheet.Rows.Add("0","PatientForm","0",DateTime.Now.ToString("yyyyMMddHHmmss"),"11","850","1100","0","0","0",sheetDefNum.ToString(),dentalOfficeID.ToString());
			DataTable tableFields=ds.Tables.Add("sheetfield");
			foreach(string col in new[] { "SheetNum","FieldType","FieldName","FieldValue","ImageField","FontSize","FontName","FontIsBold","XPos","YPos","Width","Height",
				"GrowthBehavior","RadioButtonValue","RadioButtonGroup","IsRequired","TabOrder","ReportableName","TextAlign","ItemColor" }) {
				tableFields.Columns.Add(col);
			}
			foreach(string[] field in new[] { new[] { "FName",fName,"" },new[] { "img","","patimages" },new[] { "sig","","signature" },new[] { "sigtext","","signaturetext" } }) {
				tableFields.Rows.Add(sheetDefNum.ToString(),"0",field[0],field[1],field[2],"11","Arial","0","10","10","100","20","0","","","0","0","","0","0");
			}
			ds.Tables.Add(new DataTable("signalod"));
			return ds;
		}
	}
}
