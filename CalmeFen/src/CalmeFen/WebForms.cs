/*
 * Serves and stores patient web forms. GetOfficeWebFormsBySheetDefs reads the requested sheet
 * definitions, their field definitions and the office's signal rows into one DataSet, re-encoding
 * embedded base64 images as PNG at each field's stored size. SaveSheetModelsForWebForms takes a
 * submitted DataSet, groups its sheetfield rows by SheetNum and passes them to
 * SaveWebFormDataRows, which inserts each sheet, then its fields, then checks the stored field
 * count. Each inserted sheet key goes into a shared list so that, on failure, DeleteWebForms can
 * remove what was already written. InsertWebLog records start and finish markers around both
 * public calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using CodeBase;
using System.Drawing;
using WeldaNex.UI;
using WeldaNex;
using System.IO;
using System.Drawing.Imaging;
using ODCrypt;
using DataConnectionBase;

namespace CalmeFen {
	/// <summary>
	/// Has only static members; the constructor sets up no state.
	/// </summary>
	public class WebForms {
		public WebForms() {
		}

		/// <summary>
		/// Returns a DataSet with tables named sheetdefs, sheetfielddefs and signalods, or an empty
		/// DataSet with no tables when webSheetDefIDs is empty. Sheet definitions are limited to
		/// web patient forms with a non-empty Description, owned by this office or by office 0.
		/// Field definitions are filtered only by the requested IDs. The credentials parameter is
		/// not read.
		/// </summary>
		public static DataSet GetOfficeWebFormsBySheetDefs(Credentials credentials, long dentalOfficeID, List<long> webSheetDefIDs) {
			InsertWebLog(dentalOfficeID,webSheetDefIDs,"GetOfficeWebFormsBySheetDefs started.");
			DataSet retVal = new DataSet();
			// The start log is already written at this point, but the queries are skipped, since
			// an empty IN () list would not be valid SQL.
			if (webSheetDefIDs.Count <= 0) {
				return retVal;//return empty dataset.
			}
			// The IDs are joined straight into the clause; for IDs 5 and 9 and office 3 the filter
			// reads DentalOfficeID IN (0, 3) AND SheetDefNum IN (5,9).
			DataTable tableSheetDefs = DataCore.GetTable("SELECT * FROM sheetdef WHERE IsWebForm=1 AND Description<>'' AND PatientForm=1 AND DentalOfficeID IN (0, "+dentalOfficeID.ToString()+") "
				+"AND SheetDefNum IN ("+string.Join(",",webSheetDefIDs)+") ORDER BY SheetDefNum");
			// These table names are the keys callers use to find each table in the returned
			// DataSet.
			tableSheetDefs.TableName="sheetdefs";
			DataTable tableSheetFields=DataCore.GetTable("SELECT * FROM sheetfielddef WHERE SheetDefNum IN ("+string.Join(",",webSheetDefIDs)+")");
			tableSheetFields.TableName="sheetfielddefs";
			// Fields with both an ImageField name and a FieldValue are treated as inline base64
			// images, and the row value is replaced with a resized copy; other rows are returned
			// as read.
			for(int i = 0; i < tableSheetFields.Rows.Count;i++) {
				if(tableSheetFields.Rows[i]["ImageField"].ToString()!="" && tableSheetFields.Rows[i]["FieldValue"].ToString()!="") {
					try {
						//throws a format exception if we are trying to convert a non-base64 string.
						byte[] img=Convert.FromBase64String(tableSheetFields.Rows[i]["FieldValue"].ToString());
						// Input that decodes to zero bytes leaves the field unchanged and moves on
						// to the next row.
						if(img.Length == 0) {
							continue;
						}
						using(MemoryStream ms = new MemoryStream(img,0,img.Length)) {
							ms.Write(img,0,img.Length);
							// The second argument tells Image.FromStream to use any color
							// management data embedded in the image.
							using(Image sheetImage = Image.FromStream(ms,true)) {
								// The size comes from the field row, and the aspect ratio is not
								// kept: a 400 by 120 field turns any source image into exactly 400
								// by 120 pixels.
								using(Bitmap imageResized = new Bitmap(sheetImage,SIn.Int(tableSheetFields.Rows[i]["Width"].ToString(),true),SIn.Int(tableSheetFields.Rows[i]["Height"].ToString(),true))) {
									using(MemoryStream msResized=new MemoryStream()) {
										// Output is always PNG, so a field may hold a different
										// image format than the one it was read with.
										imageResized.Save(msResized,ImageFormat.Png);
										byte[] imageBytesResized=msResized.ToArray();
										tableSheetFields.Rows[i]["FieldValue"]=Convert.ToBase64String(imageBytesResized);
									}
								}
							}
						}
					}
					catch {
						//continue if the image can not be converted to base64.
						InsertWebLog(dentalOfficeID,webSheetDefIDs,"Failed to resize a web form image.");
					}
				}
			}
			// Every signalod row for the office is returned, not only rows tied to the requested
			// definitions.
			DataTable tableSigs=DataCore.GetTable("SELECT * FROM signalod WHERE DentalOfficeID="+dentalOfficeID.ToString());
			tableSigs.TableName="signalods";
			// Tables are added in this order, so by position the caller gets sheet defs, then
			// field defs, then signals.
			retVal.Tables.Clear();
			retVal.Tables.Add(tableSheetDefs);
			retVal.Tables.Add(tableSheetFields);
			retVal.Tables.Add(tableSigs);
			InsertWebLog(dentalOfficeID,webSheetDefIDs,"GetOfficeWebFormsBySheetDefs finished.");
			return retVal;
		}

		/// <summary> Saves the web forms sheets from the given dataSet into the DB. If saving fails, deletes any web form sheets that were already saved into the database, so that there are never partial instances of the same web form submission. Returns false if an unexpected Exception was thrown while inside this method; ODExceptions are rethrown.</summary>
		public static bool SaveSheetModelsForWebForms(Credentials credentials, DataSet dataSet) {
			// A missing table comes back as null. sheetfield is required, and at least one of
			// sheet or signalod must be present. Codes 106 and 107 are thrown before the try, so
			// those failures are neither logged nor rolled back.
			DataTable tableSheets=dataSet.Tables["sheet"];
			DataTable tableSigs=dataSet.Tables["signalod"];
			DataTable tableSheetFields=dataSet.Tables["sheetfield"];
			if(tableSheetFields==null) {
				throw new ODException("Malformed data set.  Missing sheetfield table data.",106);
			}
			if(tableSigs==null && tableSheets==null) {
				throw new ODException("Malformed data set.  Missing sheet and signalod table data.",107);
			}
			// SaveWebFormDataRows fills this list as each sheet is inserted, and the closure below
			// reads it later to undo those inserts.
			List<long> listSheetIDs=new List<long>();
			Dictionary<long,List<DataRow>> dictSheetFields=null;
			// Both catch blocks use this. It first deletes each sheet already saved, then logs the
			// exception with the grouped SheetNum keys. Each step swallows its own errors, so the
			// caller still sees the original outcome.
			Action<Exception> doLogException=(e) =>{
				ODException.SwallowAnyException(() => {
					DeleteWebForms(listSheetIDs);
				});
				ODException.SwallowAnyException(() => {
					string sheetIdFieldDefIds="";
					// dictSheetFields is still null if the grouping itself threw, and the log then
					// carries no ID suffix.
					if(dictSheetFields!=null && dictSheetFields.Keys.Count>0) {
						sheetIdFieldDefIds=" WebSheetDefIDs: "+string.Join(",",dictSheetFields.Keys);
					}
					LogWeb.InsertException(e,sheetIdFieldDefIds);
				});
			};
			try {
				// Rows are grouped by their SheetNum parsed as a long; rows with SheetNum 7, 7 and
				// 8 give key 7 with two rows and key 8 with one.
				dictSheetFields=tableSheetFields.Select().GroupBy(x => SIn.Long(x["SheetNum"].ToString(),true))
					.ToDictionary(x => x.Key,x => x.ToList());
				long dentalOfficeId=0;
				// The office ID is used only for log rows. It comes from the first signal row if
				// there is one, otherwise from the first sheet row, otherwise it stays 0.
				if(tableSigs!=null && tableSigs.Rows.Count>0) {
					dentalOfficeId=SIn.Long(tableSigs.Rows[0]["DentalOfficeID"].ToString(),true);
				}
				else if(tableSheets!=null && tableSheets.Rows.Count>0) {
					dentalOfficeId=SIn.Long(tableSheets.Rows[0]["DentalOfficeID"].ToString(),true);
				}
				List<long> listWebSheetDefIDs=new List<long>();
				ODException.SwallowAnyException(()=>{
					listWebSheetDefIDs=dictSheetFields.Keys.ToList();
				});
				InsertWebLog(dentalOfficeId,listWebSheetDefIDs,"SaveSheetModelsForWebForms started.");
				// When the sheet table is missing, the signalod table is passed as the source of
				// sheet rows, so its rows must carry the sheet columns read downstream.
				SaveWebFormDataRows(tableSheets==null?tableSigs:tableSheets,dictSheetFields,listSheetIDs);
				InsertWebLog(dentalOfficeId,listWebSheetDefIDs,"SaveSheetModelsForWebForms finished.");
			}
			catch(ODException oe) {
				doLogException(oe);
				throw;
			}
			catch(Exception e) {
				doLogException(e);
				return false;
			}
			return true;
		}

		/// <summary> Iterates through listSheetIds and deletes the corresponding rows from both the sheet and sheetfield tables. </summary>
		private static void DeleteWebForms(List<long> listSheetIDs) {
			// A null list is ignored. For each ID, the field rows are deleted before the sheet
			// row.
			if(listSheetIDs==null) {
				return;
			}
			foreach(long sheetId in listSheetIDs) {
				DataCore.NonQ("DELETE FROM sheetfield WHERE SheetNum="+SOut.Long(sheetId),new WeldaNex.OdSqlParameter[0]);
				DataCore.NonQ("DELETE FROM sheet      WHERE SheetNum="+SOut.Long(sheetId),new WeldaNex.OdSqlParameter[0]);
			}
		}

		/// <summary> Inserts a row into the weblog table. Never throws.</summary>
		private static void InsertWebLog(long dentalOfficeID,List<long> listWebSheetDefIDs,string logMessage) {
			try {
				// CreationDate comes from the database's now(). SheetDefNumList stores the IDs
				// joined by commas, for example 5,9.
				WeldaNex.DataCore.NonQ("INSERT INTO weblog (DentalOfficeID,SheetDefNumList,RawMessage,CreationDate,LogType) VALUES ("+SOut.Long(dentalOfficeID)
					+",'"+SOut.String(string.Join(",",listWebSheetDefIDs))+"','"+SOut.String(logMessage)
					+"',now(), 'GetRawSheetDatasFromWeblog 1')",new WeldaNex.OdSqlParameter[0]);
			}
			catch {
				//swallow anything. Unlikely to ever occur, but should not throw to web service.
			}
		}

		/// <summary> Takes in a table of sheets and the sheetfield rows grouped by key. Each sheet and its fields are saved and validated, throwing ODExceptions with unique error codes that start at 101.</summary>
		private static void SaveWebFormDataRows(DataTable tableSheets,Dictionary<long,List<DataRow>> dictSheetFields,List<long> listSheetIDs) {
			// Rows without a HasMobileLayout column use the legacy commands. These leave out that
			// column on sheet and the three mobile columns on sheetfield.
			bool isLegacyFormat=!tableSheets.Columns.Contains("HasMobileLayout");
			foreach(DataRow rowSheet in tableSheets.Rows) {
				long sheetNew=0;
				long sheetDefOld=SIn.Long(rowSheet["SheetDefNum"].ToString(),true);
				// If the value does not parse in the fourteen-digit yyyyMMddHHmmss form, the sheet
				// keeps the current server time.
				DateTime dateTimeSheet=DateTime.Now;
				ODException.SwallowAnyException(() => {
					dateTimeSheet=DateTime.ParseExact(rowSheet["DateTimeSheet"].ToString(),"yyyyMMddHHmmss",null);
				});
				try {
					// The value NonQ returns becomes the key used for this sheet's fields, for the
					// count check and for rollback.
					sheetNew=DataCore.NonQ(isLegacyFormat ? CreateSheetCmdLegacy(rowSheet,dateTimeSheet) : CreateSheetCmd(rowSheet,dateTimeSheet),true,new WeldaNex.OdSqlParameter[0]);
				}
				catch(Exception ex) {
					throw new ODException("Error while trying to save web form sheet: "+ex.Message,101);
				}
				// It is added before the field insert, so a failure later in this pass still rolls
				// this sheet back.
				listSheetIDs.Add(sheetNew);//Should always be saved so it can be deleted.
				List<DataRow> listSheetFieldRows;
				// The lookup key is this row's SheetDefNum value, matched against the SheetNum
				// groups built by the caller. No match stops the save with code 102.
				if(!dictSheetFields.TryGetValue(sheetDefOld,out listSheetFieldRows)) {
					throw new ODException("Incorrect sheetdef passed along with its webform data.",102);
				}
				try {
					DataCore.NonQ(isLegacyFormat ? CreateSheetFieldCmdLegacy(sheetNew,listSheetFieldRows) : CreateSheetFieldCmd(sheetNew,listSheetFieldRows),new WeldaNex.OdSqlParameter[0]);
				}
				catch(Exception ex) {
					throw new ODException("Error while trying to save web form fields: "+ex.Message,104);
				}
				//Validate to make sure all of the passed in sheet was inserted correctly.
				string strCountCmd=@"SELECT COUNT(SheetFieldNum) FROM sheetfield WHERE SheetNum="+DataConnectionBase.SOut.Long(sheetNew);
				// The count is compared as text with the scalar result: 12 submitted rows must
				// read back as 12, or the save fails with code 105 and is rolled back.
				if(listSheetFieldRows.Count.ToString()!=DataCore.GetScalar(strCountCmd)) {
					throw new ODException("Error while trying to save web form, incorrect number of sheetfields found after save.",105);
				}
			}
		}

		/// <summary>
		/// Builds one INSERT for the sheet row. Numeric values are parsed with SIn and formatted
		/// with SOut, while SheetType and Width are written as quoted strings. The submitted
		/// SheetNum is written as an explicit column value.
		/// </summary>
		private static string CreateSheetCmd(DataRow rowSheet,DateTime dateTimeSheet) {
			return "INSERT INTO sheet(PatNum,SheetType,InternalCheckS,DateTimeSheet,FontSize,Width,Height,Bounds,IsLandscape,SheetNum,HasMobileLayout) VALUES("+
				DataConnectionBase.SOut.Long(DataConnectionBase.SIn.Long(rowSheet["PatNum"].ToString(),true))+",'"+
				DataConnectionBase.SOut.String(rowSheet["SheetType"].ToString())+"',"+
				DataConnectionBase.SOut.Int(DataConnectionBase.SIn.Int(rowSheet["InternalCheckS"].ToString(),true))+","+
				DataConnectionBase.SOut.DateT(dateTimeSheet)+","+
				DataConnectionBase.SOut.Float(DataConnectionBase.SIn.Float(rowSheet["FontSize"].ToString()))+",'"+
				DataConnectionBase.SOut.String(rowSheet["Width"].ToString())+"',"+
				DataConnectionBase.SOut.Int(DataConnectionBase.SIn.Int(rowSheet["Height"].ToString(),true))+","+
				DataConnectionBase.SOut.Int(DataConnectionBase.SIn.Int(rowSheet["Bounds"].ToString(),true))+","+
				DataConnectionBase.SOut.Bool(DataConnectionBase.SIn.Bool(rowSheet["IsLandscape"].ToString()))+","+
				DataConnectionBase.SOut.Long(DataConnectionBase.SIn.Long(rowSheet["SheetNum"].ToString(),true))+","+
				DataConnectionBase.SOut.Bool(DataConnectionBase.SIn.Bool(rowSheet["HasMobileLayout"].ToString()))+")";
		}

		/// <summary>
		/// Same statement as CreateSheetCmd, without the HasMobileLayout column.
		/// </summary>
		private static string CreateSheetCmdLegacy(DataRow rowSheet,DateTime dateTimeSheet) {
			return "INSERT INTO sheet(PatNum,SheetType,InternalCheckS,DateTimeSheet,FontSize,Width,Height,Bounds,IsLandscape,SheetNum) VALUES("
				+DataConnectionBase.SOut.Long(DataConnectionBase.SIn.Long(rowSheet["PatNum"].ToString(),true))+",'"
				+DataConnectionBase.SOut.String(rowSheet["SheetType"].ToString())+"',"
				+DataConnectionBase.SOut.Int(DataConnectionBase.SIn.Int(rowSheet["InternalCheckS"].ToString(),true))+","
				+DataConnectionBase.SOut.DateT(dateTimeSheet)+","
				+DataConnectionBase.SOut.Float(DataConnectionBase.SIn.Float(rowSheet["FontSize"].ToString()))+",'"
				+DataConnectionBase.SOut.String(rowSheet["Width"].ToString())+"',"
				+DataConnectionBase.SOut.Int(DataConnectionBase.SIn.Int(rowSheet["Height"].ToString(),true))+","
				+DataConnectionBase.SOut.Int(DataConnectionBase.SIn.Int(rowSheet["Bounds"].ToString(),true))+","
				+DataConnectionBase.SOut.Bool(DataConnectionBase.SIn.Bool(rowSheet["IsLandscape"].ToString()))+","
				+DataConnectionBase.SOut.Long(DataConnectionBase.SIn.Long(rowSheet["SheetNum"].ToString(),true))+")";
		}

		/// <summary>
		/// Builds a single multi-row INSERT with one VALUES tuple per field, each tied to sheetID.
		/// It throws code 103 unless the non-SigBox rows include an image field, a signature field
		/// and a signature-text field, matched by ImageField name without regard to case.
		/// </summary>
		private static string CreateSheetFieldCmd(long sheetID,List<DataRow> listSheetFieldRows) {
			//throw exceptions if not everything is present and correct
			string retVal="INSERT INTO sheetfield(SheetNum,FieldType,FieldName,FieldValue,FontSize,FontName,FontIsBold,"+
				"XPos,YPos,Width,Height,GrowthBehavior,RadioButtonValue,RadioButtonGroup,IsRequired,TabOrder,ReportableName,TextAlign,ItemColor,"+
				"TabOrderMobile,UiLabelMobile,UiLabelMobileRadioButton) VALUES";
			bool containsImage=false;
			bool containsSig=false;
			bool containsSigText=false;
			string signatureKey="";
			List<string> listStrCreateSheetFieldCmds=new List<string>();
			foreach(DataRow rowSheetField in listSheetFieldRows) {
				string val="";
				if(SIn.Enum<SheetFieldType>(rowSheetField["FieldType"].ToString())==SheetFieldType.SigBox) {
					// The key is derived once per call from the whole field list and reused for
					// every SigBox on the sheet.
					if(signatureKey==""){
						signatureKey=SigBox.GetSignatureKeySheets(listSheetFieldRows);
					}
					string rawBase64Sig=SOut.String(rowSheetField["FieldValue"].ToString());
					// The key string is UTF-8 encoded and MD5 hashed before encrypting. A blank
					// result leaves the stored value empty; otherwise the value is prefixed with
					// 1.
					string cryptedBase64Sig=SigBox.EncryptSigString(MD5.Hash(UTF8Encoding.UTF8.GetBytes(signatureKey)),rawBase64Sig);
					if(!String.IsNullOrWhiteSpace(cryptedBase64Sig)) {
						val="1"+cryptedBase64Sig;
					}
				}
				else {
					val=SOut.String(rowSheetField["FieldValue"].ToString());
					// Only rows that are not SigBox set the presence flags checked after the loop.
					switch(rowSheetField["ImageField"].ToString().ToLower()) {
						case "mountimages":
						case "patimages":
							containsImage=true;
							break;
						case "signaturetopaz":
						case "signature":
							containsSig=true;
							break;
						case "signaturetext":
							containsSigText=true;
							break;
						default:
							break;
					}
				}
				// FieldType is written as its numeric value, parsed apart from the enum check
				// above.
				listStrCreateSheetFieldCmds.Add("("+sheetID.ToString()+","+SOut.Long(SIn.Long(rowSheetField["FieldType"].ToString(),true))+",'"+SOut.String(rowSheetField["FieldName"].ToString())
					+"','"+val+"',"+SOut.Float(SIn.Float(rowSheetField["FontSize"].ToString()))+",'"+SOut.String(rowSheetField["FontName"].ToString())+"',"+SOut.Bool(SIn.Bool(rowSheetField["FontIsBold"].ToString()))+","
					+SOut.Int(SIn.Int(rowSheetField["XPos"].ToString(),true))+","+SOut.Int(SIn.Int(rowSheetField["YPos"].ToString(),true))+","+SOut.Int(SIn.Int(rowSheetField["Width"].ToString(),true))+","+SOut.Int(SIn.Int(rowSheetField["Height"].ToString(),true))+","
					+SOut.Int(SIn.Int(rowSheetField["GrowthBehavior"].ToString(),true))+",'"+SOut.String(rowSheetField["RadioButtonValue"].ToString())+"','"+SOut.String(rowSheetField["RadioButtonGroup"].ToString())+"',"+SOut.Bool(SIn.Bool(rowSheetField["IsRequired"].ToString()))+","
					+SOut.Int(SIn.Int(rowSheetField["TabOrder"].ToString(),true))+",'"+SOut.String(rowSheetField["ReportableName"].ToString())+"',"+SOut.Int(SIn.Int(rowSheetField["TextAlign"].ToString(),true))+","+SOut.Int(SIn.Int(rowSheetField["ItemColor"].ToString(),true))+","
					+SOut.Int(SIn.Int(rowSheetField["TabOrderMobile"].ToString(),true))+",'"+SOut.String(rowSheetField["UiLabelMobile"].ToString())+"','"+SOut.String(rowSheetField["UiLabelMobileRadioButton"].ToString())+"')");
			}
			// The check runs after every tuple is built, so a missing kind means the method
			// returns no statement and no fields are inserted.
			if(!containsImage || !containsSig || !containsSigText) {
				//This should never actually happen unless the data submitted was bad.
				throw new ODException("Malformed data set while getting web form fields.",103);
			}
			// Tuples are joined with commas after VALUES, as in VALUES(12,...),(12,...).
			retVal+=string.Join(",",listStrCreateSheetFieldCmds);
			return retVal;
		}

		/// <summary>
		/// Matches CreateSheetFieldCmd, including signature encryption and the 103 check, but
		/// without the TabOrderMobile, UiLabelMobile and UiLabelMobileRadioButton columns.
		/// </summary>
		private static string CreateSheetFieldCmdLegacy(long sheetID,List<DataRow> listSheetFieldRows) {
			//throw exceptions if not everything is present and correct
			string retVal="INSERT INTO sheetfield(SheetNum,FieldType,FieldName,FieldValue,FontSize,FontName,FontIsBold,"+
				"XPos,YPos,Width,Height,GrowthBehavior,RadioButtonValue,RadioButtonGroup,IsRequired,TabOrder,ReportableName,TextAlign,ItemColor) VALUES";
			bool containsImage=false;
			bool containsSig=false;
			bool containsSigText=false;
			string signatureKey="";
			List<string> listStrCreateSheetFieldCmds=new List<string>();
			foreach(DataRow rowSheetField in listSheetFieldRows) {
				string val="";
				// SigBox rows are encrypted here exactly as in the non-legacy builder.
				if(SIn.Enum<SheetFieldType>(rowSheetField["FieldType"].ToString())==SheetFieldType.SigBox) {
					if(signatureKey==""){
						signatureKey=SigBox.GetSignatureKeySheets(listSheetFieldRows);
					}
					string rawBase64Sig=SOut.String(rowSheetField["FieldValue"].ToString());
					string cryptedBase64Sig=SigBox.EncryptSigString(MD5.Hash(UTF8Encoding.UTF8.GetBytes(signatureKey)),rawBase64Sig);
					if(!String.IsNullOrWhiteSpace(cryptedBase64Sig)) {
						val="1"+cryptedBase64Sig;
					}
				}
				else {
					val=SOut.String(rowSheetField["FieldValue"].ToString());
					switch(rowSheetField["ImageField"].ToString().ToLower()) {
						case "mountimages":
						case "patimages":
							containsImage=true;
							break;
						case "signaturetopaz":
						case "signature":
							containsSig=true;
							break;
						case "signaturetext":
							containsSigText=true;
							break;
						default:
							break;
					}
				}
				listStrCreateSheetFieldCmds.Add("("+sheetID.ToString()+","+SOut.Long(SIn.Long(rowSheetField["FieldType"].ToString(),true))+",'"+SOut.String(rowSheetField["FieldName"].ToString())
					+"','"+val+"',"+SOut.Float(SIn.Float(rowSheetField["FontSize"].ToString()))+",'"+SOut.String(rowSheetField["FontName"].ToString())+"',"+SOut.Bool(SIn.Bool(rowSheetField["FontIsBold"].ToString()))+","
					+SOut.Int(SIn.Int(rowSheetField["XPos"].ToString(),true))+","+SOut.Int(SIn.Int(rowSheetField["YPos"].ToString(),true))+","+SOut.Int(SIn.Int(rowSheetField["Width"].ToString(),true))+","+SOut.Int(SIn.Int(rowSheetField["Height"].ToString(),true))+","
					+SOut.Int(SIn.Int(rowSheetField["GrowthBehavior"].ToString(),true))+",'"+SOut.String(rowSheetField["RadioButtonValue"].ToString())+"','"+SOut.String(rowSheetField["RadioButtonGroup"].ToString())+"',"+SOut.Bool(SIn.Bool(rowSheetField["IsRequired"].ToString()))+","
					+SOut.Int(SIn.Int(rowSheetField["TabOrder"].ToString(),true))+",'"+SOut.String(rowSheetField["ReportableName"].ToString())+"',"+SOut.Int(SIn.Int(rowSheetField["TextAlign"].ToString(),true))+","+SOut.Int(SIn.Int(rowSheetField["ItemColor"].ToString(),true))+")");
			}
			// The same three kinds of image field are required here as in CreateSheetFieldCmd.
			if(!containsImage || !containsSig || !containsSigText) {
				//This should never actually happen unless the data submitted was bad.
				throw new ODException("Malformed data set while getting web form fields.",103);
			}
			retVal+=string.Join(",",listStrCreateSheetFieldCmds);
			return retVal;
		}
	}
}
