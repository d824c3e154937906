/*
 * Builds the data a patient-facing scheduling page needs for one recall, and the office header for
 * a clinic. FillCache first calls ValidateRecallAndPatient and then FamFlagsToDataTable for
 * office, patient and recall flags. It then adds either the scheduled slot, or the open slots over
 * three months together with the providers those slots name. Validation and the flags lookup raise
 * ODException, which FillCache turns into an ErrorInfo table beside an empty TimeSlot table
 * instead of throwing. Office details come from practice preferences unless a matching clinic
 * overrides them.
 */
using CodeBase;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection.Emit;
using System.Resources;
using System.Text;
using WeldaNex.Crud;    using CodeBase;   using System.Drawing.Imaging;
using WeldaNex.FileIO;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public class WebSchedRSs {
		/// <summary>
		/// Callers read the returned tables by name: the flags table, TimeSlot, ProvidersWS, plus
		/// ErrorInfo on failure. Validation must run first, because the Rows[0] reads below assume
		/// the recall exists.
		/// </summary>
		public static DataSet FillCache(Credentials credentials,long recallNum) {
			DataSet dataSet=new DataSet();
			try {
				ValidateRecallAndPatient(recallNum);
				DataTable tableRecall=DataCore.GetTable("SELECT * FROM recall WHERE RecallNum="+DataConnectionBase.SOut.Long(recallNum)+"");
				long rescheduleNum=DataConnectionBase.SIn.Long(tableRecall.Rows[0]["PatNum"].ToString());
				DateTime dateTime=DataConnectionBase.SIn.DateT(tableRecall.Rows[0]["RescheduleDate"].ToString());
				// FamFlagsToDataTable throws ODException when its query finds no row; the catch
				// below reports it as ErrorInfo.
				DataTable tableFamFlags=FamFlagsToDataTable(WeldaNex.Patients.GetPat(rescheduleNum),recallNum);
				dataSet.Tables.Add(tableFamFlags);
				// Stays empty on the Family branch, so ProvidersWS is still added there, with no
				// rows.
				List<ProviderWS> listProviderWSs=new List<ProviderWS>();
				// The Family branch needs a NameF column whose first-row value is exactly
				// "Family"; otherwise open slots are searched.
				if(tableFamFlags.Columns.Contains("NameF") && tableFamFlags.Rows[0]["NameF"].ToString()=="Family") {
					dataSet.Tables.Add(TimeSlots.GetScheduledTimeSlot(recallNum));
				}
				else {
					// Any RescheduleDate with a year below 1880 counts as unset and the search
					// starts today. The window runs three months from the start; AddMonths clamps
					// the day, so a start on a 31st ends on the 30th of a 30-day month.
					if(dateTime.Year<1880) {
						dateTime=DateTime.Today;
					}
					//Potential time slots.
					List<WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot> listTimeSlots=TimeSlots.GetAvailableWebSchedTimeSlots(credentials,recallNum,dateTime,dateTime.AddMonths(3));
					dataSet.Tables.Add(Serializing.TimeSlot.ListToTable(listTimeSlots,"TimeSlot"));
					//Get providers involved in potential time slots.
					List<long> listProvNums=listTimeSlots.Select(x => x.ProvNum).ToList();
					//Get image for provider.
					foreach(WeldaNex.Provider provider in WeldaNex.Providers.GetWhere(x => CodeBase.MiscUtils.In(x.ProvNum,listProvNums))) {
						ProviderWS provWS=(ProviderWS)provider;
						// The provider is listed before the image step, so one whose image is
						// skipped or fails still appears, just without image data.
						listProviderWSs.Add(provWS);
						//If family,provider,image is blank.
						if((tableFamFlags.Columns.Contains("NameF") && tableFamFlags.Rows[0]["NameF"].ToString()=="Family") || provider.WebSchedImageLocation=="") {
							continue;//nothing to do
						}
						string imagePath=FileAtoZ.CombinePaths(ImageStore.GetProviderImagesFolder(),provider.WebSchedImageLocation);
						try {
							// Thumbnail size argument is 128; SOut.Bitmap encodes it in BMP format
							// onto the ProviderWS.
							provWS.WebSchedImageBase64=DataConnectionBase.SOut.Bitmap(FileAtoZ.GetThumbnail(imagePath,128),ImageFormat.Bmp);
						}
						catch(Exception ex) {
							// Any read or encode failure is swallowed, not only a missing file,
							// and the loop continues with the next provider.
							ex.DoNothing();//If the image does not exist, the provider image will be blank
						}
					}
				}
				dataSet.Tables.Add(Serializing.ProviderWS.ListToTable(listProviderWSs,"ProvidersWS"));
			}
			catch(ODException odEx) {
				//Fill an empty time slot table.
				dataSet.Tables.Add(Serializing.TimeSlot.ListToTable(new List<WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot>(),"TimeSlot"));
				// Message and ErrorCode become one ErrorInfo row under columns event and
				// errorCode, so callers still get a TimeSlot table, empty.
				string message=odEx.Message;
				DataTable tableError=new DataTable("ErrorInfo");
				tableError.Columns.Add("event");
				tableError.Columns.Add("errorCode");
				tableError.Rows.Add(message,odEx.ErrorCode);
				dataSet.Tables.Add(tableError);
			}
			catch(Exception ex) {
				throw ex;
			}
			return dataSet;
		}

		///<summary>Returns a table of office, patient and recall info for the given recall.  Throws if no row is found.</summary>
		private static DataTable FamFlagsToDataTable(Patient patient,long recallNum) {
			// Only the first name and age are sent; ages above 89 are capped, so age 92 gives
			// "Age: 90+" while 89 prints "89".
			string patInfo="Name: "+patient.FName+", Age: "+(patient.Age>89 ? "90+" : patient.Age.ToString());
			string officeName=PrefC.GetString(PrefName.PracticeTitle);
			string officeLocation=WeldaNex.Patients.GetAddressFull(PrefC.GetString(PrefName.PracticeAddress),PrefC.GetString(PrefName.PracticeAddress2),PrefC.GetString(PrefName.PracticeCity),PrefC.GetString(PrefName.PracticeST),PrefC.GetString(PrefName.PracticeZip));
			string officePhone=PrefC.GetString(PrefName.PracticePhone);
			if(PrefC.HasClinicsEnabled) {//In clinic mode, get the specific clinic info if possible.
				// If no clinic matches the patient's ClinicNum, the practice name, address and
				// phone are kept.
				WeldaNex.Clinic clinic=WeldaNex.Clinics.GetFirstOrDefault(x => x.ClinicNum==patient.ClinicNum);
				if(clinic!=null) {
					officeName=clinic.Description;
					officeLocation=WeldaNex.Patients.GetAddressFull(clinic.Address,clinic.Address2,clinic.City,clinic.State,clinic.Zip);
					officePhone=clinic.Phone;
				}
			}
			// With this preference off, the WHERE clause drops recalls flagged IsWebSchedNew, so
			// such a recall returns no row and the method throws.
			bool showWebSchedNewPats=PrefC.GetBool(PrefName.WebSchedNewPatApptAllow);
			// Office and patient strings are escaped and selected as constants so they share the
			// row with the recall flags. hygWebSchedTips takes the first matching WHEN, so an
			// overdue recall with a MoveAppt note gets the move message. The LEFT JOINs keep the
			// row when there are no procedures or no clinic, leaving procCodes or hygClinic null;
			// the INNER JOIN drops a recall without a matching trigger.
			DataTable table=aaShared.GetDataTable("SELECT '"+DataConnectionBase.SOut.String(officeName)+"' AS hygOfficeName,'"+DataConnectionBase.SOut.String(officeLocation)+"' AS hygOfficeLocation,"
					+"'"+DataConnectionBase.SOut.String(officePhone)+"' AS hygOfficePhone,'"+DataConnectionBase.SOut.String(patInfo)+"' AS hygPatInfo,"
					+"r.RecallDateTime AS hygRecallDateTime,r.DueDate AS hygDueDate,(CAST(CURRENT_TIMESTAMP() AS DATE) > r.Dateduedate) AS hygPatientIsPastDue,"
					+"(rt.ItemOrder < rt.DoNotScheduleBefore) AS hygWebSchedPatTooEarto,"
					+"(r.IsWebSchedNew AND rt.ItemOrder <= rt.DefaultInterval) AS hygShowAllAppts,"
					+"(CASE WHEN r.Note='MoveAppt' THEN 'Your appointment is due to be moved. Please select a new appointment time or call the office.'"
						+"WHEN rt.RecallTypeNum=(SELECT prefs.ValueString FROM preference prefs WHERE prefs.PrefName='RecallTypeSpecialProphy') THEN 'Your appointment is a Child Recare. Please call the office.' "//Normal tip but with extra information appended
						+"WHEN rt.RecallTypeNum=(SELECT prefs.ValueString FROM preference prefs WHERE prefs.PrefName='RecallTypeSpecialPerio') THEN 'Your appointment is Periodontitis. Please call the office.' "//Normal tip but with extra information appended
						+"WHEN rt.ItemOrder < rt.DoNotScheduleBefore AND (CAST(CURRENT_TIMESTAMP() AS DATE) > r.DateDueCalc) "
							+"THEN 'Your appointment is not yet due but you are overdue. Please call the office.'"
						+"WHEN rt.ItemOrder < rt.DoNotScheduleBefore "
							+"THEN 'Your appointment is not yet due. Please call the office.'"
						+"WHEN (CAST(CURRENT_TIMESTAMP() AS DATE) > r.DateDueCalc) THEN 'Your appointment is overdue. Please call us to schedule an appointment'"
						+"ELSE 'Please call us to schedule an appointment'"
					+"END) AS hygWebSchedTips,"
					+"(rt.DefaultInterval < rt.ItemOrder AND r.Note!='MoveAppt' AND rt.RecallTypeNum!=(SELECT prefs.ValueString FROM preference prefs WHERE prefs.PrefName='RecallTypeSpecialProphy') "
					+"AND rt.RecallTypeNum!=(SELECT prefs.ValueString FROM preference prefs WHERE prefs.PrefName='RecallTypeSpecialPerio')) AS hygOverdueGoodToday, "
					+"(rt.RecallTypeNum=(SELECT prefs.ValueString FROM preference prefs WHERE prefs.PrefName='RecallTypeSpecialProphy') "
						+"AND r.Note != 'MoveAppt' AND rt.ItemOrder <= rt.DoNotScheduleBefore) AS hygRecareNotDue, "
					+"proc.ProcCodes AS procCodes,"
					+"cl.Abbr AS hygClinic "
				+"FROM recall r "
				+"	INNER JOIN recalltrigger rt ON rt.RecallTriggerNum=r.RecallTriggerNum "
				+"	LEFT JOIN (	SELECT pl.PatNum,GROUP_CONCAT(pc.procCode ORDER BY pl.ProcDate) AS ProcCodes "
				+"								FROM procedurelog pl "
				+"								INNER JOIN procedurecode pc ON pc.CodeNum = pl.CodeNum "
				+"								GROUP BY pl.PatNum) proc ON proc.PatNum=r.PatNum "
				+"LEFT JOIN clinic cl ON cl.ClinicNum=r.ClinicNum "
				+"WHERE r.RecallNum="+DataConnectionBase.SOut.Long(recallNum)+" "
				+"AND ("+DataConnectionBase.SOut.Bool(showWebSchedNewPats)+" OR !r.IsWebSchedNew)",aaShared.STRTYPE_MySql);
			if(table.Rows.Count<1) {
				throw new ODException("The patient's recall was not found.");
			}
			return table;
		}

		///<summary>Returns the office name, location and phone of the clinic, or of the practice when the clinic is not found.</summary>
		public static DataTable GetHeaderInfo(Credentials credentials,long clinicNum) {
			string officeName=PrefC.GetString(PrefName.PracticeTitle);
			string officeLocation=WeldaNex.Patients.GetAddressFull(PrefC.GetString(PrefName.PracticeAddress),PrefC.GetString(PrefName.PracticeAddress2),PrefC.GetString(PrefName.PracticeCity),PrefC.GetString(PrefName.PracticeST),PrefC.GetString(PrefName.PracticeZip));
			string officePhone=PrefC.GetString(PrefName.PracticePhone);
			// Unlike FamFlagsToDataTable, the override depends only on clinicNum being positive,
			// not on clinics being enabled; zero keeps the practice values.
			if(clinicNum>0) {//In clinic mode, get the specific clinic info if possible.
				WeldaNex.Clinic clinic=WeldaNex.Clinics.GetFirstOrDefault(x => x.ClinicNum==clinicNum);
				if(clinic!=null) {
					officeName=clinic.Description;
					officeLocation=WeldaNex.Patients.GetAddressFull(clinic.Address,clinic.Address2,clinic.City,clinic.State,clinic.Zip);
					officePhone=clinic.Phone;
				}
			}
			return aaShared.GetDataTable("SELECT '"+DataConnectionBase.SOut.String(officeName)+"' AS hygOfficeName,'"+DataConnectionBase.SOut.String(officeLocation)+"' AS hygOfficeLocation,"
				+"'"+DataConnectionBase.SOut.String(officePhone)+"' AS hygOfficePhone",aaShared.STRTYPE_MySql);
		}

		///<summary>Throws exceptions when recall is deactivated or when the patient is deactivated.</summary>
		internal static void ValidateRecallAndPatient(long recallNum,bool checkScheduledRecall=false) {
			// Checks stop at the first failure, so a missing recall reports the removal message
			// even though the patient check would also fail; a null scalar counts as failure.
			string result=DataCore.GetScalar("SELECT COUNT(*) FROM recall WHERE RecallNum = "+DataConnectionBase.SOut.Long(recallNum));
			if(result==null || DataConnectionBase.SIn.Int(result)<1) {
				throw new ODException("The family has been removed from the recall list and can not book online.");
			}
			// The recall must join to a patient whose PatStatus is 0; any other status, or no
			// patient row, blocks booking.
			result=DataCore.GetScalar("SELECT COUNT(*) FROM patient pat INNER JOIN recall r ON r.PatNum = pat.PatNum WHERE r.RecallNum="+DataConnectionBase.SOut.Long(recallNum)+" AND pat.PatStatus=0");
			if(result==null || DataConnectionBase.SIn.Int(result)<1) {
				throw new ODException("The family can not book online at this time.");
			}
			// Only callers passing true reject a recall that already has an appointment; FillCache
			// uses the default false.
			if(checkScheduledRecall) {
				result=DataCore.GetScalar("SELECT COUNT(*) FROM appointment WHERE RecallNum="+DataConnectionBase.SOut.Long(recallNum));
				if(result==null || DataConnectionBase.SIn.Int(result)>0) {
					throw new ODException("The family has already requested an appointment through this service");
				}
			}
		}
	}
}
