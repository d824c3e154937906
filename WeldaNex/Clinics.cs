using System;
using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the clinic table.</summary>
	public class Clinics {
		///<summary>The clinics in their order; without the hidden ones when isShort.</summary>
		public static List<Clinic> GetDeepCopy(bool isShort=false) {
			return GetClinicsNoCache().FindAll(x => !isShort || !x.IsHidden);
		}

		///<summary>All clinics, read from the table, in their order.</summary>
		public static List<Clinic> GetClinicsNoCache() {
			return RowCrud.TableToList<Clinic>(DataCore.GetTable("SELECT * FROM clinic ORDER BY ItemOrder,ClinicNum"));
		}

		///<summary>The clinic, or null.</summary>
		public static Clinic GetClinic(long clinicNum) {
			return RowCrud.SelectOne<Clinic>(clinicNum);
		}

		public static List<Clinic> GetClinics(List<long> listClinicNums) {
			return RowCrud.SelectMany<Clinic>(listClinicNums);
		}

		public static Clinic GetFirstOrDefault(Func<Clinic,bool> match,bool isShort=false) {
			return GetDeepCopy(isShort).FirstOrDefault(match);
		}

		///<summary>The clinics the user may see, without the hidden ones: all of them, or when the user is restricted those linked to it in the userclinic table.</summary>
		public static List<Clinic> GetForUserod(Userod userod) {
			if(!userod.ClinicIsRestricted) {
				return GetDeepCopy(true);
			}
			List<long> listClinicNums=DataCore.GetTable("SELECT ClinicNum FROM userclinic WHERE UserNum="+SOut.Long(userod.UserNum)).Rows.OfType<System.Data.DataRow>()
				.Select(x => SIn.Long(x["ClinicNum"].ToString())).ToList();
			return GetDeepCopy(true).FindAll(x => listClinicNums.Contains(x.ClinicNum));
		}

		///<summary>As above; when doIncludeHQ and the user is not restricted, the practice as clinic 0 (named hqClinicName, or by default) comes first.</summary>
		public static List<Clinic> GetForUserod(Userod userod,bool doIncludeHQ,string hqClinicName) {
			List<Clinic> listClinics=GetForUserod(userod);
			if(doIncludeHQ && !userod.ClinicIsRestricted) {
				listClinics.Insert(0,GetPracticeAsClinicZero(hqClinicName));
			}
			return listClinics;
		}

		///<summary>The clinic's description; "" for none.</summary>
		public static string GetDesc(long clinicNum) {
			return GetClinic(clinicNum)?.Description??"";
		}

		///<summary>The clinic's abbreviation; "" for none.</summary>
		public static string GetAbbr(long clinicNum) {
			return GetClinic(clinicNum)?.Abbr??"";
		}

		///<summary>The practice as a clinic of number 0, from the practice's preferences; named clinicName when given.</summary>
		public static Clinic GetPracticeAsClinicZero(string clinicName=null) {
			string name=clinicName??PrefC.GetString(PrefName.PracticeTitle);
			return new Clinic {
				ClinicNum=0,
				Abbr=name,
				Description=name,
				Address=PrefC.GetString(PrefName.PracticeAddress),
				Address2=PrefC.GetString(PrefName.PracticeAddress2),
				City=PrefC.GetString(PrefName.PracticeCity),
				State=PrefC.GetString(PrefName.PracticeST),
				Zip=PrefC.GetString(PrefName.PracticeZip),
				BillingAddress=PrefC.GetString(PrefName.PracticeBillingAddress),
				BillingAddress2=PrefC.GetString(PrefName.PracticeBillingAddress2),
				BillingCity=PrefC.GetString(PrefName.PracticeBillingCity),
				BillingState=PrefC.GetString(PrefName.PracticeBillingST),
				BillingZip=PrefC.GetString(PrefName.PracticeBillingZip),
				Phone=PrefC.GetString(PrefName.PracticePhone),
				Fax=PrefC.GetString(PrefName.PracticeFax),
				DefaultProv=PrefC.GetLong(PrefName.PracticeDefaultProv)
			};
		}
	}
}
