/*
 * Builds a patient's CCD as one XML string. GenerateElectronicCopy and GenerateSummaryOfCare
 * differ only in the title they pass to GenerateCCD. GenerateCCD writes the header, the patient,
 * the office as author and custodian, then three sections, all through one XmlWriter. The helpers
 * Element, Address and Section each write a complete element at the writer's current position, so
 * the order of calls is the order of the XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Writes a patient's Continuity of Care Document (HL7 CDA R2, C-CDA CCD): the patient's demographics, the office as author and custodian,
	///and the patient's problems, medications and allergies as sections of narrative text. The document names the stylesheet CCD.xsl, which callers swap
	///or remove.</summary>
	public class EhrCCD {
		///<summary>The CCD a patient gets as the electronic copy of their health information.</summary>
		public static string GenerateElectronicCopy(Patient pat) {
			return GenerateCCD(pat,"Electronic Copy of Health Information");
		}

		///<summary>The CCD sent to another provider on a transition of care.</summary>
		public static string GenerateSummaryOfCare(Patient pat) {
			return GenerateCCD(pat,"Summary of Care");
		}

		private static string GenerateCCD(Patient pat,string title) {
			// A ClinicNum of 0, or a clinic that is not found, falls back to the practice shown as
			// clinic zero, so clinic is never null below.
			Clinic clinic=(pat.ClinicNum==0 ? null : Clinics.GetClinic(pat.ClinicNum))??Clinics.GetPracticeAsClinicZero();
			// The zz specifier gives only the signed hour offset, such as -07; the literal 00
			// makes it -0700.
			string now=DateTime.Now.ToString("yyyyMMddHHmmsszz00");
			// The declaration is written by hand and the writer omits its own, because a writer
			// over a StringBuilder would otherwise declare utf-16.
			StringBuilder builder=new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n");
			using(XmlWriter w=XmlWriter.Create(builder,new XmlWriterSettings { OmitXmlDeclaration=true,Indent=true,ConformanceLevel=ConformanceLevel.Document })) {
				// The stylesheet instruction must come before the root element.
				w.WriteProcessingInstruction("xml-stylesheet","type=\"text/xsl\" href=\"CCD.xsl\"");
				w.WriteStartElement("ClinicalDocument","urn:hl7-org:v3");
				Element(w,"realmCode","code","US");
				Element(w,"typeId","root","2.16.840.1.113883.1.3","extension","POCD_HD000040");
				Element(w,"templateId","root","2.16.840.1.113883.10.20.22.1.1");
				Element(w,"templateId","root","2.16.840.1.113883.10.20.22.1.2");
				// A new GUID on each call, so two documents for the same patient never share an
				// id.
				Element(w,"id","root",Guid.NewGuid().ToString());
				Element(w,"code","code","34133-9","codeSystem","2.16.840.1.113883.6.1","displayName","Summarization of Episode Note");
				w.WriteElementString("title",title);
				Element(w,"effectiveTime","value",now);
				Element(w,"confidentialityCode","code","N","codeSystem","2.16.840.1.113883.5.25");
				Element(w,"languageCode","code","en-US");
				//Patient
				w.WriteStartElement("recordTarget");
				w.WriteStartElement("patientRole");
				Element(w,"id","extension",pat.PatNum.ToString(),"root","2.16.840.1.113883.3.4337");
				Address(w,pat.Address,pat.City,pat.State,pat.Zip);
				Element(w,"telecom","use","HP","value","tel:"+pat.HmPhone);
				w.WriteStartElement("patient");
				w.WriteStartElement("name");
				w.WriteAttributeString("use","L");
				w.WriteElementString("given",pat.FName);
				if(!string.IsNullOrEmpty(pat.MiddleI)) {
					w.WriteElementString("given",pat.MiddleI);
				}
				w.WriteElementString("family",pat.LName);
				w.WriteEndElement();//name
				// Any gender other than Male or Female is written as UN.
				Element(w,"administrativeGenderCode","code",pat.Gender==PatientGender.Male ? "M" : (pat.Gender==PatientGender.Female ? "F" : "UN"),
					"codeSystem","2.16.840.1.113883.5.1");
				// A year before 1880 gives an empty value attribute instead of a date.
				Element(w,"birthTime","value",pat.Birthdate.Year<1880 ? "" : pat.Birthdate.ToString("yyyyMMdd"));
				w.WriteEndElement();//patient
				w.WriteEndElement();//patientRole
				w.WriteEndElement();//recordTarget
				//Office as author and custodian
				w.WriteStartElement("author");
				Element(w,"time","value",now);
				w.WriteStartElement("assignedAuthor");
				// Author and custodian carry the same id, the ClinicNum, which is 0 for the
				// practice.
				Element(w,"id","extension",clinic.ClinicNum.ToString(),"root","2.16.840.1.113883.3.4337");
				Address(w,clinic.Address,clinic.City,clinic.State,clinic.Zip);
				w.WriteStartElement("representedOrganization");
				w.WriteElementString("name",clinic.Description);
				w.WriteEndElement();
				w.WriteEndElement();//assignedAuthor
				w.WriteEndElement();//author
				w.WriteStartElement("custodian");
				w.WriteStartElement("assignedCustodian");
				w.WriteStartElement("representedCustodianOrganization");
				Element(w,"id","extension",clinic.ClinicNum.ToString(),"root","2.16.840.1.113883.3.4337");
				w.WriteElementString("name",clinic.Description);
				w.WriteEndElement();
				w.WriteEndElement();
				w.WriteEndElement();//custodian
				//Sections
				w.WriteStartElement("component");
				w.WriteStartElement("structuredBody");
				// The same WHERE text serves all three section queries; each query gets its own
				// parameter object.
				string wherePat="PatNum="+DbHelper.ParamChar+"patNum";
				List<Disease> listDiseases=RowCrud.SelectMany<Disease>(wherePat,new OdSqlParameter("patNum",OdDbType.Text,SOut.Long(pat.PatNum)));
				// Each distinct definition key is fetched once, then looked up by key for every
				// row.
				Dictionary<long,DiseaseDef> dictDiseaseDefs=RowCrud.SelectMany<DiseaseDef>(listDiseases.Select(x => x.DiseaseDefNum).Distinct().ToList()).ToDictionary(x => x.DiseaseDefNum);
				Section(w,"2.16.840.1.113883.10.20.22.2.5.1","11450-4","Problems",new[] { "Problem","SNOMED CT","Status","Start","Stop" },
					listDiseases.Select(x => {
						// A missing definition gives an empty DiseaseDef, so its name and code
						// cells come out empty through the null check in Section.
						DiseaseDef def=dictDiseaseDefs.ContainsKey(x.DiseaseDefNum) ? dictDiseaseDefs[x.DiseaseDefNum] : new DiseaseDef();
						return new[] { def.DiseaseName,def.SnomedCode,x.ProbStatus.ToString(),DateText(x.DateStart),DateText(x.DateStop) };
					}));
				List<MedicationPat> listMedPats=RowCrud.SelectMany<MedicationPat>(wherePat,new OdSqlParameter("patNum",OdDbType.Text,SOut.Long(pat.PatNum)));
				Dictionary<long,Medication> dictMeds=RowCrud.SelectMany<Medication>(listMedPats.Select(x => x.MedicationNum).Distinct().ToList()).ToDictionary(x => x.MedicationNum);
				Section(w,"2.16.840.1.113883.10.20.22.2.1.1","10160-0","Medications",new[] { "Medication","RxNorm","Instructions","Start","Stop" },
					listMedPats.Select(x => {
						Medication med=dictMeds.ContainsKey(x.MedicationNum) ? dictMeds[x.MedicationNum] : new Medication();
						// The patient's MedDescript is used when the medication has no MedName,
						// and an RxCui of 0 gives an empty cell.
						return new[] { med.MedName??x.MedDescript,med.RxCui==0 ? "" : med.RxCui.ToString(),x.PatNote,DateText(x.DateStart),DateText(x.DateStop) };
					}));
				List<Allergy> listAllergies=RowCrud.SelectMany<Allergy>(wherePat,new OdSqlParameter("patNum",OdDbType.Text,SOut.Long(pat.PatNum)));
				Dictionary<long,AllergyDef> dictAllergyDefs=RowCrud.SelectMany<AllergyDef>(listAllergies.Select(x => x.AllergyDefNum).Distinct().ToList()).ToDictionary(x => x.AllergyDefNum);
				// The allergy table has four columns, and the substance is empty when the
				// AllergyDef is not found.
				Section(w,"2.16.840.1.113883.10.20.22.2.6.1","48765-2","Allergies",new[] { "Substance","Reaction","Status","Date" },
					listAllergies.Select(x => new[] {
						dictAllergyDefs.ContainsKey(x.AllergyDefNum) ? dictAllergyDefs[x.AllergyDefNum].Description : "",
						x.Reaction,x.StatusIsActive ? "Active" : "Inactive",DateText(x.DateAdverseReaction)
					}));
				w.WriteEndElement();//structuredBody
				w.WriteEndElement();//component
				w.WriteEndElement();//ClinicalDocument
			}
			// Read only after the using block has disposed the writer, which flushes everything
			// into builder.
			return builder.ToString();
		}

		///<summary>A section with its template and LOINC code, and its rows as an HTML-like table in the section's text.</summary>
		private static void Section(XmlWriter w,string templateId,string loinc,string title,string[] arrayHeaders,IEnumerable<string[]> rows) {
			// The rows are enumerated here, so the query lambdas passed in run while the table is
			// written. The number of cells in a row is not checked against the headers.
			w.WriteStartElement("component");
			w.WriteStartElement("section");
			Element(w,"templateId","root",templateId);
			Element(w,"code","code",loinc,"codeSystem","2.16.840.1.113883.6.1");
			w.WriteElementString("title",title);
			w.WriteStartElement("text");
			w.WriteStartElement("table");
			w.WriteStartElement("thead");
			w.WriteStartElement("tr");
			foreach(string header in arrayHeaders) {
				w.WriteElementString("th",header);
			}
			w.WriteEndElement();
			w.WriteEndElement();//thead
			w.WriteStartElement("tbody");
			foreach(string[] row in rows) {
				w.WriteStartElement("tr");
				foreach(string cell in row) {
					// A null cell is written as an empty td.
					w.WriteElementString("td",cell??"");
				}
				w.WriteEndElement();
			}
			w.WriteEndElement();//tbody
			w.WriteEndElement();//table
			w.WriteEndElement();//text
			w.WriteEndElement();//section
			w.WriteEndElement();//component
		}

		private static void Address(XmlWriter w,string street,string city,string state,string zip) {
			w.WriteStartElement("addr");
			// The use attribute is HP for every address, the clinic's included.
			w.WriteAttributeString("use","HP");
			// A null part still writes its element, left empty.
			w.WriteElementString("streetAddressLine",street??"");
			w.WriteElementString("city",city??"");
			w.WriteElementString("state",state??"");
			w.WriteElementString("postalCode",zip??"");
			w.WriteEndElement();
		}

		///<summary>An empty element with the given attribute name/value pairs.</summary>
		private static void Element(XmlWriter w,string name,params string[] arrayAttributes) {
			w.WriteStartElement(name);
			// The attributes come in name/value pairs, so the array needs an even length; with an
			// odd length, reading i+1 throws.
			for(int i=0;i<arrayAttributes.Length;i+=2) {
				w.WriteAttributeString(arrayAttributes[i],arrayAttributes[i+1]);
			}
			w.WriteEndElement();
		}

		private static string DateText(DateTime date) {
			// The same 1880 cutoff as the birth time: earlier dates, such as DateTime.MinValue,
			// give an empty string.
			return date.Year<1880 ? "" : date.ToString("yyyy-MM-dd");
		}
	}
}
