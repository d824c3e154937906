using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using CodeBase;
using DataConnectionBase;
using WeldaNex;
using WeldaNex.Crud;

namespace BrideZo {
	public class ProcedureFHIRs {
		#region Methods - Get
		///<summary>Returns the FHIR procedure for the id passed in, or null if no matching procedure was found.</summary>
		public static ProcedureFHIR FindOneProcedureFHIR(string id) {
			return ProcedureToProcedureFHIR(GetOneProcedure(id));
		}

		///<summary>Returns the completed procedures and group notes that match all of the search parameters specified by the caller.
		///Path: base/Procedure/?name=value&...
		///Supported search params: code, patient, date, practitioner, performer, provider and location.
		///Throws an FHIRException with HttpStatusCode.BadRequest if an unsupported search parameter is specified.</summary>
		public static List<ProcedureFHIR> GetProcedureFHIRsFromSearch(SerializableDictionary<string,string> urlParams) {
			// Both completed (C) and existing-current (EC) rows are selected so that group notes,
			// which are stored as EC, can be returned. EC rows that are not group notes are
			// dropped after the query. The LEFT JOIN keeps procedures that have no appointment,
			// with a null OpNum.
			string command="SELECT procedurelog.*,appointment.Op OpNum FROM procedurelog "
				+"LEFT JOIN appointment ON appointment.AptNum=procedurelog.AptNum WHERE "
				+(urlParams.ContainsKey("_id") ? "procedurelog.ProcNum="+SOut.Long(SIn.Long(urlParams["_id"],false))+" AND " : "")
				+"procedurelog.ProcStatus IN ("+SOut.Int((int)ProcStat.C)+","+SOut.Int((int)ProcStat.EC)+") ";
			List<ProcNote> listProcNotes=null;
			SerializableDictionary<long,List<Procedure>> dictGroupProcs;
			SerializableDictionary<long,long> dictProcNumOpNum;
			foreach(KeyValuePair<string,string> searchParam in urlParams) {
				if(searchParam.Key=="_id") {
					//Already applied to the WHERE clause above.
				}
				else if(searchParam.Key.ToLower()=="code") {
					command+="AND "+ProcedureRequests.ConstructCodeClause(searchParam.Key,searchParam.Value,ResourceType.Procedure)+" ";
				}
				else if(searchParam.Key.ToLower()=="patient") {
					command+=" AND "+QueryHelper.ConstructReferenceEqualsClause(searchParam.Key,searchParam.Value,ResourceType.Patient,new string[] { "procedurelog.PatNum" });
				}
				else if(searchParam.Key.ToLower()=="date") { //assume only equals modifier until more modifiers supported
					command+=" AND "+QueryHelper.ContructDateClause(searchParam.Key,searchParam.Value,"procedurelog.ProcDate")+" ";
				}
				else if(searchParam.Key.ToLower()=="practitioner" || searchParam.Key.ToLower()=="performer") {
					command+="AND procedurelog.ProvNum IN ("+string.Join(",",searchParam.Value.Split(',').Select(x => "'"+SOut.String(x)+"'"))+") ";
				}
				else if(searchParam.Key.ToLower()=="provider") {
					command+=" AND "+QueryHelper.ConstructReferenceEqualsClause(searchParam.Key,searchParam.Value,ResourceType.Practitioner,new string[] { "procedurelog.ProvNum" });
				}
				else if(searchParam.Key.ToLower()=="location") {
					command+=" AND "+QueryHelper.ConstructReferenceEqualsClause(searchParam.Key,searchParam.Value,ResourceType.Location,new string[] { "appointment.Op" });
				}
				else {
					throw new FHIRException(@"UnSupported search parameter detected: "+searchParam.Key+".",IssueSeverity.error,IssueType.not_supported,HttpStatusCode.BadRequest);
				}
			}
			DataTable table=DataCore.GetTable(command);
			List<Procedure> listProcs=ProcedureCrud.TableToList(table);
			// Maps ProcNum to the appointment's operatory so that GetLocationReference can map
			// every row without its own appointment query. A procedure with no appointment maps to
			// the null-OpNum value and gets no location.
			dictProcNumOpNum=table.Select().ToSerializableDictionary(
				x => SIn.Long(x["ProcNum"].ToString(),true),
				x => SIn.Long(x["OpNum"].ToString(),true)
			);
			//Exclude existing current procedures that are not group notes.
			listProcs.RemoveAll(x => x.ProcStatus==ProcStat.EC && ProcedureCodes.GetProcCode(x.CodeNum).ProcCode!="~GRP~");
			// Runs after the EC filter, so group lookups only cover procedures that will be
			// returned. Only completed members are listed under each group.
			dictGroupProcs=ProcGroupItems.GetCompletedProcsForGroups(listProcs.Select(x => x.ProcNum).ToList(),new List<ProcStat>() { ProcStat.C });
			// Returns before the note and patient queries when nothing matched, so an empty search
			// costs one extra query at most.
			if(listProcs.IsNullOrEmpty()) {
				return new List<ProcedureFHIR>();//Emtpy list.
			}
			listProcNotes=ProcedureRequests.GetProcNotesForProcs(listProcs);
			//For each procedure find the most recent description to set.
			listProcs.ForEach(x => ProcedureRequests.AttachNewestProcNoteToProcedure(x,listProcNotes));
			//Get patients for procedures we are going to return.
			List<Patient> listPatients=Patients.GetLimForPats(listProcs.Where(x => x.PatNum!=0).Select(x => x.PatNum).ToList(),false);
			// The caches are passed so that mapping does not query per procedure for group
			// members, operatories or patients.
			return listProcs.Select(x => ProcedureToProcedureFHIR(x,dictGroupProcs,dictProcNumOpNum,listPatients)).ToList();
		}
		///<summary>Attempts to grab the completed procedure or group note specified by the id from the database.
		///Returns null if no such procedure was found or if the procedure is an existing current procedure that is not a group note.</summary>
		public static Procedure GetOneProcedure(string id) {
			Procedure proc=ProcedureCrud.SelectOne("SELECT * FROM procedurelog WHERE ProcNum="+SOut.Long(SIn.Long(id))
				+" AND ProcStatus IN ("+SOut.Int((int)ProcStat.C)+","+SOut.Int((int)ProcStat.EC)+")");
			if(proc==null) {
				return null;
			}
			// An EC procedure is only exposed when it is a group note. Any other EC row is treated
			// as not found, the same as the search does.
			if(proc.ProcStatus==ProcStat.EC && ProcedureCodes.GetProcCode(proc.CodeNum).ProcCode!="~GRP~") {
				return null;
			}
			ProcedureRequests.AttachNewestProcNoteToProcedure(proc);
			return proc;
		}
		#endregion Methods - Get

		#region Methods - Insert
		///<summary></summary>
		public static void Insert(Procedure proc) {
			// The procedure must be inserted first, because the group items need its new ProcNum
			// as their GroupNum.
			Procedures.Insert(proc,true,false);
			if(proc.TagOD!=null) {
				List<ProcGroupItem> listProcGroupItems=(List<ProcGroupItem>)proc.TagOD;
				listProcGroupItems.ForEach(x => x.GroupNum=proc.ProcNum);
				ProcGroupItems.InsertMany(listProcGroupItems);
			}
		}
		#endregion Methods - Insert

		#region Methods - Update
		///<summary></summary>
		public static void Update(Procedure proc,Procedure procOld) {
			// Group items are synced by ProcNum. Items in both lists are left untouched. New ones
			// are inserted under this group. Old ones left over after matching are deleted.
			Procedures.Update(proc,procOld,false,false);
			List<ProcGroupItem> listProcGroupItemsNew=(List<ProcGroupItem>)proc.TagOD;
			List<ProcGroupItem> listProcGroupItemsOld=ProcGroupItems.GetForGroup(proc.ProcNum);
			List<ProcGroupItem> listGroupItemsToInsert=new List<ProcGroupItem>();
			foreach(ProcGroupItem groupItemNew in listProcGroupItemsNew) {
				ProcGroupItem groupItemExisting=listProcGroupItemsOld.FirstOrDefault(x => x.ProcNum==groupItemNew.ProcNum);
				if(groupItemExisting!=null) {
					listProcGroupItemsOld.Remove(groupItemExisting);
					continue;
				}
				groupItemNew.GroupNum=proc.ProcNum;
				listGroupItemsToInsert.Add(groupItemNew);
			}
			ProcGroupItems.InsertMany(listGroupItemsToInsert);
			ProcGroupItems.DeleteMany(listProcGroupItemsOld.Select(x => x.ProcGroupItemNum).ToList());
		}
		#endregion Methods - Update

		#region Helper Methods
		///<summary>Maps a database Procedure to a FHIR Procedure E.g. Procedure.status = Procedure.ProcStatus. Can pass cached data to avoid multiple database trips per cached item types. Returns null if the procedure passed in is null.</summary>
		public static ProcedureFHIR ProcedureToProcedureFHIR(Procedure proc,SerializableDictionary<long,List<Procedure>> dictGroupProcs=null,SerializableDictionary<long,long> dictProcNumOp=null
		,List<Patient> listPatients=null
		) {
			if(proc==null) {
				return null;
			}
			ProcedureFHIR procFHIR=new ProcedureFHIR();
			procFHIR.id=SOut.Long(proc.ProcNum);
			// A timestamp year of 1880 or earlier is treated as unset, and meta is omitted rather
			// than reporting a placeholder date.
			if(proc.DateTStamp.Year>1880) {
				procFHIR.meta=new Meta() { lastUpdated=proc.DateTStamp };
			}
			procFHIR.identifier=new List<Identifier>();
			Identifier ident=new Identifier();
			ident.use=IdentifierUse.usual;
			ident.type=new CodeableConcept("http://hl7.org/fhir/v2/0203");
			ident.value=SOut.Long(proc.ProcNum);
			procFHIR.identifier.Add(ident);
			procFHIR.status=ProcedureStatus.completed;//Only putting completed procedures in the DtO list.
			ProcedureCode procCode=ProcedureCodes.GetFirstOrDefault(x => x.CodeNum==proc.CodeNum);
			procFHIR.category=new CodeableConcept(procCode.ProcCatDescript);
			// The code system comes from the code's shape. "D" plus exactly four digits, e.g.
			// D0120, is labelled CDT. Anything else, e.g. D01200 or K02.9, is labelled ICD-10.
			procFHIR.code=new CodeableConcept(Regex.IsMatch(procCode.ProcCode,"^(D)[0-9]{4}$") ? "http://www.ada.org/cdt" : "http://hl7.org/fhir/sid/icd-10"
				,procCode.ProcCode,procCode.Descript);
			procFHIR.partOf=GetPartOfReferences(proc,dictGroupProcs);
			procFHIR.subject=ProcedureRequests.GetPatientReference(proc,listPatients);
			procFHIR.performedDateTime=proc.ProcDate;
			procFHIR.performer=GetProcedurePerformers(proc);
			procFHIR.bodySite=ProcedureRequests.GetBodySite(proc,procCode);
			procFHIR.location=GetLocationReference(proc,dictProcNumOp);
			procFHIR.note=(string.IsNullOrWhiteSpace(proc.Note)
				? null
				: new List<Annotation> { new Annotation(proc.Note) });
			return procFHIR;
		}

		///<summary>Helper for method ProcedureToProcedureFHIR. Pass in a dictionary cache for boost in performance. Makes a small query against the database for every procedure if cache is not passed in.</summary>
		private static Reference GetLocationReference(Procedure proc,SerializableDictionary<long,long> dictProcNumOp) {
			// Without a cache this makes one appointment query. AptNum 0 or no appointment leaves
			// the map empty, so no location is set.
			if(dictProcNumOp==null) {
				dictProcNumOp=new SerializableDictionary<long, long>();
				Appointment apt=Appointments.GetOneApt(proc.AptNum);
				if(apt!=null && apt.AptNum>0) {
					dictProcNumOp.Add(proc.ProcNum,apt.Op);
				}
			}
			Reference locRef=null;
			// An operatory number of 0 means the appointment has no operatory, so no location
			// reference is made.
			if(dictProcNumOp.ContainsKey(proc.ProcNum) && dictProcNumOp[proc.ProcNum]>0) {
				Operatory op=Operatories.GetOperatory(dictProcNumOp[proc.ProcNum]);
				locRef=new Reference(ResourceType.Location,SOut.Long(op.OperatoryNum),SOut.String(op.OpName));
			}
			return locRef;
		}

		///<summary>Helper for method ProcedureToProcedureFHIR. Returns null if the procedure has no practitioner reference. The onBehalfOf reference is the procedure's clinic, or the practice when the procedure has no clinic.</summary>
		private static List<ProcedurePerformer> GetProcedurePerformers(Procedure proc) {
			// The practitioner reference is required. Without it no performer is emitted, even if
			// a clinic exists.
			Reference locRef=ProcedureRequests.GetPractitionerReference(proc);
			if(locRef==null) {
				return null;
			}
			Reference orgRef=null;
			Clinic clinic=null;
			if(proc.ClinicNum>0) {
				clinic=Clinics.GetClinic(proc.ClinicNum);
			}
			else {//Not associated to a specific clinic.
				// Clinic 0 stands for the practice itself, so onBehalfOf still names an
				// organization.
				clinic=Clinics.GetPracticeAsClinicZero(null);
			}
			if(clinic!=null) {
				orgRef=new Reference(ResourceType.Organization,SOut.Long(clinic.ClinicNum),clinic.Description);
			}
			return new List<ProcedurePerformer>() {
				new ProcedurePerformer() {
					actor=locRef,
					onBehalfOf=orgRef
				}
			};
		}

		///<summary>Helper for method ProcedureToProcedureFHIR. Pass in dictionary cache to avoid multiple database trips per mapped procedure.</summary>
		private static List<Reference> GetPartOfReferences(Procedure proc,SerializableDictionary<long,List<Procedure>> dictGroupProcs) {
			// The fallback is one query for this procedure alone, listing only its completed
			// members.
			if(dictGroupProcs==null) {
				dictGroupProcs=ProcGroupItems.GetCompletedProcsForGroups(new List<long> { proc.ProcNum },new List<ProcStat> { ProcStat.C });
			}
			// A procedure that is not a group gets a null partOf rather than an empty list.
			if(!dictGroupProcs.ContainsKey(proc.ProcNum)) {
				return null;
			}
			return dictGroupProcs[proc.ProcNum]
				.Select(x => new Reference(ResourceType.Procedure,SOut.Long(x.ProcNum),ProcedureCodes.GetProcCode(x.CodeNum).ProcCatDescript))
				.ToList();
		}

		///<summary>Maps the incoming FHIR procedure to the internal MeldaRel procedure. Throws exceptions.</summary>
		public static Procedure ProcedureFHIRToProcedure(ProcedureFHIR procFHIR,Procedure proc,out List<PatPlan> listPatPlans,out List<InsSub> listInsSubs,out List<InsPlan> listInsPlans
		,out Patient pat
		) {
			// The incoming procedure is copied, so the caller's instance stays unchanged and can
			// serve as procOld for Update.
			bool isNewProc=(proc==null);
			proc=proc?.Copy() ?? new Procedure();
			// CodeNum is reset so that a missing or unknown code leaves it at 0. CheckForIssues
			// reports that case.
			proc.CodeNum=0;
			ProcedureCode procCode=null;
			if(procFHIR.code!=null && !procFHIR.code.coding.IsNullOrEmpty()) {
				procCode=ProcedureCodes.GetProcCode(procFHIR.code.coding[0].code);
				if(procCode!=null && procCode.CodeNum>0) {
					// Status follows from the code. A group-note code is stored as EC and every
					// other code as C.
					proc.ProcStatus=(procCode.ProcCode=="~GRP~" ? ProcStat.EC : ProcStat.C);
					proc.CodeNum=procCode.CodeNum;
				}
			}
			//populate partOf list
			List<ProcGroupItem> listProcGroupItems=new List<ProcGroupItem>();
			// partOf is honored only when the procedure itself is a group note. For any other code
			// the references are ignored.
			if(!procFHIR.partOf.IsNullOrEmpty() && procCode != null && procCode.CodeNum > 0 && procCode.ProcCode=="~GRP~") {
				//we are adding a pg, get the procs in this group. If any are null the refs will be treated as invalid back at proc creation time when saving the object.  
				Procedures.GetManyProc(procFHIR.partOf.Where(x => (x.ReferenceType==ResourceType.Procedure && SIn.Long(x.Id,false) != 0)) //should be able to assume this through validator, but in case.
					.Select(x => SIn.Long(x.Id))
					.ToList(),false)
					.ForEach(x => {
						// Only ProcNum is set here. GroupNum is filled in by Insert or Update once
						// the group's ProcNum is known.
						listProcGroupItems.Add(new ProcGroupItem() {  ProcNum=x.ProcNum }); //the m.i. method assigns the group num since this is a new proc. We shouldn't set a proc tag like this, but this is currently an FHIR specific class so ok for now.
					});
			}
			// TagOD is always set, possibly to an empty list. Insert, Update and CheckForIssues
			// read it as the group items.
			proc.TagOD=listProcGroupItems;
			// PatNum, ProvNum, ClinicNum, ToothNum, Surf and Note are reset before mapping. On
			// update, a field omitted from the FHIR resource clears the stored value instead of
			// keeping it.
			proc.PatNum=0;
			pat=null;
			if(procFHIR.subject!=null && procFHIR.subject.ReferenceType==ResourceType.Patient && SIn.Long(procFHIR.subject.Id,false)!=0) {
				pat=Patients.GetLim(SIn.Long(procFHIR.subject.Id));
				if(pat!=null) {
					proc.PatNum=pat.PatNum;
				}
			}
			proc.ProvNum=0;
			proc.ClinicNum=0;
			if(procFHIR.performer!=null) {
				// Only the first performer whose actor is a Practitioner is used. Other performers
				// are ignored here.
				ProcedurePerformer performer=procFHIR.performer.FirstOrDefault(x => x.actor.ReferenceType==ResourceType.Practitioner);
				if(performer!=null && SIn.Long(performer.actor.Id,false)!=0) {
					//Not all references are currently requested to be validated- in the case of actor, this is false even though we look up for provnum specifically.
					Provider prov=Providers.GetProv(SIn.Long(performer.actor.Id));
					if(prov!=null) {
						proc.ProvNum=prov.ProvNum;
					}
					// The clinic is read only when the practitioner's id is non-zero. An
					// onBehalfOf on a performer without one is not mapped.
					if(performer.onBehalfOf!=null && performer.onBehalfOf.ReferenceType==ResourceType.Organization && SIn.Long(performer.onBehalfOf.Id,false)!=0) {
						Clinic clinic=Clinics.GetClinic(SIn.Long(performer.onBehalfOf.Id));
						if(clinic!=null && clinic.ClinicNum>0) {
							proc.ClinicNum=clinic.ClinicNum;
						}
					}
				}
			}
			proc.ToothNum="";
			proc.Surf="";
			if(!procFHIR.bodySite.IsNullOrEmpty()) {
				ProcedureRequests.AttachBodySitesToProcedure(proc,procFHIR.bodySite);
			}
			proc.ProcDate=procFHIR.performedDateTime;
			proc.Note="";
			if(!procFHIR.note.IsNullOrEmpty()) {
				proc.Note=procFHIR.note[0].text;
			}
			listPatPlans=null;
			listInsSubs=null;
			listInsPlans=null;
			// Fee and insurance fields are filled only for a new procedure with a valid code and
			// patient. An update keeps the copied values.
			if(isNewProc && procCode!=null && procCode.CodeNum>0 && pat!=null) {
				ProcedureRequests.FillNonFHIRProcFields(proc,procCode,pat,out listPatPlans,out listInsSubs,out listInsPlans);
			}
			return proc;
		}
		///<summary>Validates the FHIR procedure together with the procedure it was mapped to. Returns the list of issues found, which is empty if there are no issues.</summary>
		public static List<Issue> CheckForIssues(Procedure proc,ProcedureFHIR procFHIR) {
			List<Issue> issueList=new List<Issue>();
			Issue issue;
			if(procFHIR.status != ProcedureStatus.completed) {
				issue = new Issue(IssueSeverity.error,IssueType.business_rule
					,Lans.g("ProcedureFHIR","Cannot create new procedure - status for procedure (aka. ProcStatus) invalid."));
				issueList.Add(issue);
			}
			if(procFHIR.code == null || procFHIR.code.coding.IsNullOrEmpty()) {
				issue = new Issue(IssueSeverity.error,IssueType.business_rule
					,Lans.g("ProcedureFHIR","Cannot create new procedure - procedure codes are not valid."));
				issueList.Add(issue);
			}
			else if(proc.CodeNum==0) {
				issue = new Issue(IssueSeverity.error,IssueType.code_invalid
					,Lans.g("ProcedureFHIR","No valid procedure code found."));
				issueList.Add(issue);
			}
			if(procFHIR.subject == null || string.IsNullOrEmpty(procFHIR.subject.reference)) {
				issue = new Issue(IssueSeverity.error,IssueType.business_rule
					,Lans.g("ProcedureFHIR","Cannot create new procedure - no patient reference found."));
				issueList.Add(issue);
			}
			else if(procFHIR.subject.ReferenceType != ResourceType.Patient) {
				issue = new Issue(IssueSeverity.error,IssueType.business_rule
					,Lans.g("ProcedureFHIR","Cannot create new procedure - invalid subject reference for procedure."));
				issueList.Add(issue);
			}
			else if(proc.PatNum==0) {
				issue = new Issue(IssueSeverity.error,IssueType.invalid
					,Lans.g("ProcedureFHIR","Cannot create new procedure - no reference to a valid patient."));
				issueList.Add(issue);
			}
			if(procFHIR.performer.IsNullOrEmpty()) {
				issue = new Issue(IssueSeverity.error,IssueType.business_rule
					,Lans.g("ProcedureFHIR","Cannot create new procedure - procedure performers not found."));
				issueList.Add(issue);
			}
			else if(procFHIR.performer.Any(x => x.actor.ReferenceType!=ResourceType.Practitioner)) {
				issue = new Issue(IssueSeverity.error,IssueType.business_rule
					,Lans.g("ProcedureFHIR","Cannot create new procedure - invalid actor provider reference."));
				issueList.Add(issue);
			}
			else {
				// ProvNum 0 means the practitioner id did not resolve to a provider.
				if(proc.ProvNum==0) {
					issue = new Issue(IssueSeverity.error,IssueType.invalid
						,Lans.g("ProcedureFHIR","Cannot create new procedure - provider reference does not match a valid provider."));
					issueList.Add(issue);
				}
				if(procFHIR.performer.Where(x => x.onBehalfOf!=null).Any(x => x.onBehalfOf.ReferenceType!=ResourceType.Organization)) {
					issue = new Issue(IssueSeverity.error,IssueType.invalid
						,Lans.g("ProcedureFHIR","Cannot create new procedure - onBehalfOf has an invalid reference type."));
					issueList.Add(issue);
				}
				else {
					// Only the first practitioner performer's onBehalfOf is checked, and an absent
					// id reads as 0. A non-zero id that left ClinicNum at 0 did not match a
					// clinic.
					long onBehalfOfOrgNum=SIn.Long(procFHIR.performer.FirstOrDefault(x => x.actor.ReferenceType==ResourceType.Practitioner)?.onBehalfOf?.Id??"0",false);
					//When OnBehalfOf reference contains a valid org reference (i.e. not an orphaned org ref then make sure the clinicnum is set as well and that the clinic internal ID exists in database).
					//Note - we don't check to make sure the org reference's num matches the clinic internal ID - we ignore the org reference except to make sure it exists and if it is not zero, assume the clinicnum field is correct.
					if(proc.ClinicNum == 0 && onBehalfOfOrgNum > 0) {
						//Also note - we have already ensured that the reference type is org, since the previous validation would have errored out.
						issue = new Issue(IssueSeverity.error,IssueType.invalid
							,Lans.g("ProcedureFHIR","Cannot create new procedure - Clinic reference does not match a valid practice location."));
						issueList.Add(issue);
					}
				}
			}
			if(!procFHIR.bodySite.IsNullOrEmpty()) {
				issueList.AddRange(ProcedureRequests.CheckForBodySiteIssues(procFHIR.bodySite,proc));
			}
			// Bundle checks run only for group notes. The stored member procedures must match the
			// group's patient, provider, date and completed status.
			if(!procFHIR.partOf.IsNullOrEmpty()//If user wants to track new bundle procedures
				&& ProcedureCodes.GetProcCode(proc.CodeNum).ProcCode=="~GRP~")
			{
				List<ProcGroupItem> listProcGroupItems=(List<ProcGroupItem>)proc.TagOD;
				List<long> listProcNums=listProcGroupItems.Select(x => x.ProcNum).ToList();
				//Proc we are going to add to the group as the bundle.
				List<Procedure> listProcs=Procedures.GetManyProc(listProcNums,false);
				// The counts differ when a partOf entry was not a Procedure reference, had id 0,
				// or named a procedure that does not exist. Such entries produced no group item.
				if(listProcGroupItems.Count != procFHIR.partOf.Count) {
					issue = new Issue(IssueSeverity.error,IssueType.invalid,Lans.g("ProcedureFHIR","ProcGroupItems have not been setup correctly, at least one group item found without an internal ID."));
					issueList.Add(issue);
				}
				if(!listProcs.All(x => x.PatNum==proc.PatNum)) {
					issue = new Issue(IssueSeverity.error,IssueType.business_rule
						,Lans.g("ProcedureFHIR","Cannot create new procedure bundle - the patient set for the bundle does not match the patient set for one or more procedures in the bundle."));
					issueList.Add(issue);
				}
				if(!listProcs.All(x => x.ProvNum==proc.ProvNum)) {
					issue = new Issue(IssueSeverity.error,IssueType.business_rule
						,Lans.g("ProcedureFHIR","Cannot create new procedure bundle - the provider set for the bundle does not match the provider(s) for one or more procedures in the bundle."));
					issueList.Add(issue);
				}
				// Only the calendar dates are compared, so times on the same day still match.
				if(!listProcs.All(x => x.ProcDate.Date==proc.ProcDate.Date)) {
					issue = new Issue(IssueSeverity.error,IssueType.business_rule
						,Lans.g("ProcedureFHIR","Cannot create new procedure bundle - the procedure date set for the bundle does not match the procedure dates for one or more procedures in the bundle."));
					issueList.Add(issue);
				}
				if(!listProcs.All(x => x.ProcStatus==ProcStat.C)) {
					issue = new Issue(IssueSeverity.error,IssueType.business_rule
						,Lans.g("ProcedureFHIR","Cannot create new procedure bundle - the status of one procedure in the bundle is not set to completed."));
					issueList.Add(issue);
				}
			}
			// The accepted range is 1880 to 2100 inclusive. A default DateTime, year 1, fails this
			// check.
			if(!procFHIR.performedDateTime.Year.Between(1880,2100)) {
				issue = new Issue(IssueSeverity.error,IssueType.business_rule
					,Lans.g("ProcedureFHIR","Cannot create new procedure - the performed date is not valid."));
				issueList.Add(issue);
			}
			bool isDateLocked=false;
			try {
				// A SecDateEntry after 1880 marks a procedure that already exists, so the edit
				// permission is checked instead of the create permission.
				isDateLocked=Security.IsGlobalDateLock(proc.SecDateEntry.Year>1880 ? Permissions.ProcComplEdit : Permissions.ProcComplCreate,proc.ProcDate,true,proc.CodeNum,proc.ProcFee);
			}
			catch(Exception ex) {
				// If the lock check throws, the procedure is treated as date locked, so the
				// request is rejected rather than saved.
				ex.DoNothing();
				isDateLocked=true;
			}
			if(isDateLocked) {
				issue=new Issue(IssueSeverity.error,IssueType.business_rule
					,Lans.g("ProcedureFHIR","Cannot create new procedure - The user is currently date locked for the procedure date."));
				issueList.Add(issue);
			}
			return issueList;
		}
		#endregion Helper Methods

		#region Logging

		///<summary></summary>
		public static void CreateLogOnInsert(Procedure proc,string developerName) {
			// The developer name is recorded in the log text. The entry is filed under the patient
			// with the FHIR log source.
			string logText=Lans.g("ProcedureFHIR","Inserted via FHIR Controller, Developer")+": "+developerName+"\r\n"
				+Lans.g("ProcedureFHIR","Added a procedure.");
			SecurityLogs.MakeLogEntry(Permissions.ProcComplCreate,proc.PatNum,logText,LogSources.FHIR);
		}
		///<summary></summary>
		public static void CreateLogOnUpdate(Procedure proc,string developerName) {
			string logText=Lans.g("ProcedureFHIR","Updated via FHIR Controller, Developer")+": "+developerName+"\r\n"
				+Lans.g("ProcedureFHIR","Updated a procedure.");
			SecurityLogs.MakeLogEntry(Permissions.ProcComplEdit,proc.PatNum,logText,LogSources.FHIR);
		}

		#endregion Logging

		#region Resource CapabilityStatement

		///<summary>Builds and returns the CapabilityStatement.rest.resource component for the procedure resource.</summary>
		public static RestResource GetResourceCapability() {
			// Declares read, search, create and update only, with no versioning, history,
			// conditional operations or update-as-create.
			RestResource resource=new RestResource {
				type=ResourceType.Procedure,
				interaction=new List<ResourceInteraction> {
					new ResourceInteraction() { code=TypeRestfulInteraction.read },
					new ResourceInteraction() { code=TypeRestfulInteraction.search_type },
					new ResourceInteraction() { code=TypeRestfulInteraction.create },
					new ResourceInteraction() { code=TypeRestfulInteraction.update }
				},
				versioning=ResourceVersionPolicy.no_version,
				readHistory=false,
				updateCreate=false,
				conditionalCreate=false,
				conditionalUpdate=false,
				conditionalDelete=ConditionalDeleteStatus.not_supported,
				searchParam=new List<RestSearchParam> {
					new RestSearchParam() { name="_id",type=SearchParamType.token,documentation="The internal database PK of the procedure" },
					new RestSearchParam() { name="patient",type=SearchParamType.reference,documentation="The internal database PK of the patient associated with this procedure" },
					new RestSearchParam() { name="date",type=SearchParamType.date,documentation="The appointment time assigned to this procedure" },
					new RestSearchParam() { name="code",type=SearchParamType.number,documentation="The domestic or international procedure code" },
					new RestSearchParam() { name="performer",type=SearchParamType.reference,documentation="The internal database PK of the provider performing this procedure" },
					new RestSearchParam() { name="location",type=SearchParamType.reference,documentation="The operatory associated with this procedure" }
				}
			};
			return resource;
		}

		#endregion Resource CapabilityStatement
	}
}
