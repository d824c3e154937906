using System;
using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads and writes rows of the patient table.</summary>
	public class Patients {
		///<summary>The patient, or null when there is none with the number.</summary>
		public static Patient GetPat(long patNum) {
			if(patNum==0) {
				return null;
			}
			return RowCrud.SelectOne<Patient>(patNum);
		}

		///<summary>The patient's family: every patient with the same guarantor, the guarantor first. Empty when the patient is missing.</summary>
		public static Family GetFamily(long patNum) {
			Patient pat=GetPat(patNum);
			if(pat==null) {
				return new Family();
			}
			return new Family { ListPats=RowCrud.SelectMany<Patient>("Guarantor="+SOut.Long(pat.Guarantor)).OrderBy(x => x.PatNum!=pat.Guarantor).ToList() };
		}

		///<summary>The patient with only the columns for names, contact and clinic filled; null when there is none.</summary>
		public static Patient GetLim(long patNum) {
			return GetLimForPats(new List<long> { patNum },false).FirstOrDefault();
		}

		///<summary>The patients, limited as GetLim; a number with no row gets an empty patient of that number when doIncludeMissingPats.</summary>
		///<summary>How each patient can be reached by the clinic's automated messages: by text when the patient has a wireless phone and has not
		///refused texts, by email when the patient has an address.</summary>
		public static List<PatComm> GetPatComms(List<long> listPatNums,Clinic clinic) {
			return RowCrud.SelectMany<Patient>(listPatNums).Select(x => new PatComm {
				PatNum=x.PatNum,
				FName=x.FName,
				Email=x.Email,
				SmsPhone=x.WirelessPhone,
				IsSmsAnOption=!string.IsNullOrWhiteSpace(x.WirelessPhone) && x.TxtMsgOk!=YN.No,
				IsEmailAnOption=!string.IsNullOrWhiteSpace(x.Email)
			}).ToList();
		}

		public static List<Patient> GetLimForPats(List<long> listPatNums,bool doIncludeMissingPats=true) {
			List<Patient> retVal=new List<Patient>();
			if(listPatNums.Count>0) {
				string command="SELECT PatNum,LName,FName,MiddleI,Preferred,PatStatus,Gender,Birthdate,Guarantor,Email,HmPhone,WkPhone,WirelessPhone,PriProv,ClinicNum "
					+"FROM patient WHERE PatNum IN ("+string.Join(",",listPatNums.Distinct().Select(x => SOut.Long(x)))+")";
				retVal=RowCrud.TableToList<Patient>(DataCore.GetTable(command));
			}
			if(doIncludeMissingPats) {
				retVal.AddRange(listPatNums.Distinct().Where(x => !retVal.Any(y => y.PatNum==x)).Select(x => new Patient { PatNum=x }));
			}
			return retVal;
		}

		///<summary>Writes the changed columns; false when nothing changed.</summary>
		public static bool Update(Patient patient,Patient patientOld) {
			return RowCrud.Update(patient,patientOld);
		}

		///<summary>Inserts the patient (keeping its PatNum when useExistingPK) and returns its PatNum.</summary>
		public static long Insert(Patient patient,bool useExistingPK) {
			if(!useExistingPK) {
				patient.PatNum=0;
			}
			return RowCrud.Insert(patient);
		}

		///<summary>"Address, Address2, City, ST Zip", leaving out the empty parts.</summary>
		public static string GetAddressFull(string address,string address2,string city,string state,string zip) {
			string cityStateZip=string.Join(" ",new[] { string.IsNullOrEmpty(city) ? state : city+", "+state,zip }.Where(x => !string.IsNullOrEmpty(x)));
			return string.Join(", ",new[] { address,address2,cityStateZip.Trim(',',' ') }.Where(x => !string.IsNullOrEmpty(x)));
		}

		///<summary>First 'Preferred' Middle Last.</summary>
		public static string GetNameFL(string lName,string fName,string preferred,string middleI) {
			return new Patient { LName=lName,FName=fName,Preferred=preferred,MiddleI=middleI }.GetNameFL();
		}

		///<summary>The number of patients that are not deleted.</summary>
		public static int GetPatCountAll() {
			return SIn.Int(DataCore.GetScalar("SELECT COUNT(*) FROM patient WHERE PatStatus!="+SOut.Int((int)PatientStatus.Deleted)),false);
		}

		///<summary>The patients whose wireless phone has the same digits as the phone (the last ten of them).</summary>
		public static List<Patient> GetPatientsByWirelessPhone(string phone) {
			string digits=new string(phone.Where(char.IsDigit).ToArray());
			if(digits.Length>10) {
				digits=digits.Substring(digits.Length-10);
			}
			if(digits=="") {
				return new List<Patient>();
			}
			return RowCrud.SelectMany<Patient>("RIGHT(REGEXP_REPLACE(WirelessPhone,'[^0-9]',''),10)="+DbHelper.ParamChar+"digits",
				new OdSqlParameter("digits",OdDbType.Text,digits));
		}

		///<summary>True when a patient that is not deleted has the name, birthday and email and, as one of its home, work or wireless phones, the phone's digits.</summary>
		public static bool GetHasDuplicateForNameBirthdayEmailAndPhone(string lName,string fName,DateTime birthDate,string email,string phone) {
			return GetHasDuplicateForNameBirthdayEmailAndPhone(lName,fName,birthDate,email,new List<string> { phone });
		}

		///<summary>True when a patient that is not deleted has the name, birthday and email and, as one of its home, work or wireless phones, the digits of one of the phones given. Empty phones are not compared.</summary>
		public static bool GetHasDuplicateForNameBirthdayEmailAndPhone(string lName,string fName,DateTime birthDate,string email,List<string> listPhones) {
			List<string> listDigits=listPhones.Select(x => new string((x??"").Where(char.IsDigit).ToArray())).Where(x => x!="").ToList();
			return RowCrud.SelectMany<Patient>("LName="+DbHelper.ParamChar+"lName AND FName="+DbHelper.ParamChar+"fName AND Birthdate="+SOut.Date(birthDate)
				+" AND Email="+DbHelper.ParamChar+"email AND PatStatus!="+SOut.Int((int)PatientStatus.Deleted),
				new OdSqlParameter("lName",OdDbType.Text,lName),new OdSqlParameter("fName",OdDbType.Text,fName),new OdSqlParameter("email",OdDbType.Text,email??""))
				.Any(x => new[] { x.HmPhone,x.WkPhone,x.WirelessPhone }.Any(y => listDigits.Contains(new string((y??"").Where(char.IsDigit).ToArray()))));
		}

		///<summary>The patients of the clinic (of every clinic when clinicNum is 0) whose last, first or preferred name starts with the text.</summary>
		public static List<Patient> GetPatientsByPartialName(string partialName,long clinicNum) {
			string where="(LName LIKE "+DbHelper.ParamChar+"name OR FName LIKE "+DbHelper.ParamChar+"name OR Preferred LIKE "+DbHelper.ParamChar+"name)";
			if(clinicNum!=0) {
				where+=" AND ClinicNum="+SOut.Long(clinicNum);
			}
			return RowCrud.SelectMany<Patient>(where,new OdSqlParameter("name",OdDbType.Text,(partialName??"")+"%"));
		}

		///<summary>The patient and, when the patient is a guarantor, the family members the patient is guarantor of: the patients whose PHI the patient may see.</summary>
		public static List<long> GetDependents(long patNum) {
			return RowCrud.SelectMany<Patient>("PatNum="+SOut.Long(patNum)+" OR Guarantor="+SOut.Long(patNum)).Select(x => x.PatNum).ToList();
		}

		///<summary>The patients of GetDependents.</summary>
		public static List<Patient> GetPatientsForPhi(long patNum) {
			return RowCrud.SelectMany<Patient>(GetDependents(patNum));
		}

		///<summary>"Valid", or why the password can't be used for the patient portal: it needs at least 8 characters.</summary>
		public static string IsPortalPasswordValid(string password) {
			if(string.IsNullOrEmpty(password) || password.Length<8) {
				return "The password must be at least 8 characters long.";
			}
			return "Valid";
		}

		///<summary>The patients that are not deleted with the name and birthday.</summary>
		public static List<long> GetListPatNumsByNameAndBirthday(string lName,string fName,DateTime birthDate) {
			return RowCrud.SelectMany<Patient>("LName="+DbHelper.ParamChar+"lName AND FName="+DbHelper.ParamChar+"fName AND Birthdate="+SOut.Date(birthDate)
				+" AND PatStatus!="+SOut.Int((int)PatientStatus.Deleted),
				new OdSqlParameter("lName",OdDbType.Text,lName),new OdSqlParameter("fName",OdDbType.Text,fName))
				.Select(x => x.PatNum).ToList();
		}

		///<summary>Inserts a new patient, its own guarantor, with the name, birthdate, contact details, primary provider and clinic given, and logs the
		///creation under the source with the note (e.g. "Patient" or "Guarantor") in front.</summary>
		public static Patient CreateNewPatient(string lName,string fName,DateTime birthDate,long priProv,long clinicNum,string note,LogSources logSource,
			string email="",string hmPhone="",string wirelessPhone="")
		{
			Patient patient=new Patient {
				LName=lName,
				FName=fName,
				Birthdate=birthDate,
				PriProv=priProv,
				ClinicNum=clinicNum,
				PatStatus=PatientStatus.Patient,
				Email=email,
				HmPhone=hmPhone,
				WirelessPhone=wirelessPhone
			};
			Insert(patient,false);
			Patient patientOld=patient.Copy();
			patient.Guarantor=patient.PatNum;
			Update(patient,patientOld);
			SecurityLogs.MakeLogEntry(Permissions.PatientCreate,patient.PatNum,note+" created: "+patient.LName+", "+patient.FName,logSource);
			return patient;
		}
	}
}
