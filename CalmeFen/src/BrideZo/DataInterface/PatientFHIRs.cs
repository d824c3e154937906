/*
 * Converts between the local Patient record and the FHIR Patient resource, and supports the
 * Patient endpoint's read, search and create work. Reads go through PatientToPatientFHIR and can
 * then pass through IncludePatientPicture, which calls PatientFHIRToPatient to get the patient
 * number back from the resource. Searches turn URL parameters into one SQL string in
 * ConstructQuerySearch, load the rows with PatientCrud and convert each one. For creates,
 * PatientFHIRToPatient builds the Patient, AssignNecessaryFields fills in defaults and
 * CheckForIssues reports missing fields. OnInsertComplete, CreateLogOnInsert and SavePatientPic
 * all use pat.PatNum, so they only make sense once the patient row exists. GetResourceCapability
 * advertises the interactions and search keys that the search builder accepts.
 */
using CodeBase;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using WeldaNex;
using WeldaNex.Crud;
using Document = WeldaNex.Document;
using System.Drawing;
using System.IO;

namespace BrideZo.DataInterface{
    /// <summary>
    /// This class takes FHIR objects and turns them into OpenDental objects and vice versa.
    /// </summary>
    public class PatientFHIRs {
        #region Resource Get Methods

        /// <summary>
        /// Takes pat as input, Returns a FHIR object based on the obj
        /// </summary>
        /// <param name="pat"></param>
        /// <returns></returns>
        public static PatientFHIR PatientToPatientFHIR(Patient pat) {
            // A null patient yields a null resource, which FindOnePatientFHIR passes on for a
            // PatNum it could not load.
            if(pat==null) {
                return null;
            }
            PatientFHIR patfhir=new PatientFHIR();
            // The resource id and the first identifier both carry the PatNum as text.
            // PatientFHIRToPatient reads it back from the identifier whose type text is
            // "PatientNumber", so that text must stay the same on both sides.
            patfhir.id=POut.Long(pat.PatNum);
            // Only years after 1880 count as a real timestamp. Any earlier value, such as a
            // default minimum date, leaves meta null instead of sending a meaningless lastUpdated.
            if(pat.DateTStamp.Year>1880) {
                patfhir.meta=new Meta();
                patfhir.meta.lastUpdated=pat.DateTStamp;
            }
            List<Identifier> listIdents=new List<Identifier>();
            Identifier ident=new Identifier();
            ident.use=IdentifierUse.usual;
            ident.type=new CodeableConcept("PatientNumber");
            ident.value=POut.Long(pat.PatNum);
            listIdents.Add(ident);
            if(!string.IsNullOrEmpty(pat.SSN)) {
                ident=new Identifier();
                ident.use=IdentifierUse.official;
                ident.system="http://hl7.org/fhir/sid/us-ssn";
                ident.type=new CodeableConcept("SB");
                // Dashes are stripped so the SSN goes out as bare digits; for example, 123-45-6789
                // becomes 123456789. The identifier search compares a token's code directly with
                // the stored SSN column.
                ident.value=pat.SSN.Replace("-","");
                listIdents.Add(ident);
            }
            patfhir.identifier = listIdents;
            // Only the Patient status counts as active. Any other status, such as Inactive or
            // Deceased, maps to false.
            patfhir.active=(pat.PatStatus==PatientStatus.Patient);
            patfhir.birthDate=pat.Birthdate;
            HumanName name=new HumanName();
            name.use=NameUse.usual;
            // text is the formatted first-last name. family, given and prefix carry the separate
            // fields, and these are what PatientFHIRToPatient reads back.
            name.text=pat.GetNameFL();
            name.family=pat.LName;
            name.given=pat.FName;
            name.prefix=pat.Title;
            patfhir.name=new List<HumanName>();
            patfhir.name.Add(name);
            // Each contact point is added only when its field has text. A patient with no email
            // and no phones gets no telecom list at all, left null rather than empty.
            List<ContactPoint> listPoints=new List<ContactPoint>();
            ContactPoint point;
            if(!string.IsNullOrEmpty(pat.Email)) {
                point=new ContactPoint();
                point.system=ContactPointSystem.email;
                point.value=pat.Email;
                point.use=ContactPointUse.home;
                listPoints.Add(point);
            }
            if(!string.IsNullOrEmpty(pat.HmPhone)) {
                point=new ContactPoint();
                point.system=ContactPointSystem.phone;
                point.value=pat.HmPhone;
                point.use=ContactPointUse.home;
                listPoints.Add(point);
            }
            if(!string.IsNullOrEmpty(pat.WkPhone)) {
                point=new ContactPoint();
                point.system=ContactPointSystem.phone;
                point.value=pat.WkPhone;
                point.use=ContactPointUse.work;
                listPoints.Add(point);
            }
            if(!string.IsNullOrEmpty(pat.WirelessPhone)) {
                point=new ContactPoint();
                point.system=ContactPointSystem.phone;
                point.value=pat.WirelessPhone;
                point.use=ContactPointUse.mobile;
                listPoints.Add(point);
            }
            if(listPoints.Count>0) {
                patfhir.telecom = listPoints;
            }
            // Any gender other than Male or Female becomes unknown. PatientFHIRToPatient maps
            // unknown back to Unknown, so other values come back as Unknown after a round trip.
            switch(pat.Gender) {
                case PatientGender.Male:
                    patfhir.gender=AdministrativeGender.male;
                    break;
                case PatientGender.Female:
                    patfhir.gender=AdministrativeGender.female;
                    break;
                default:
                    patfhir.gender=AdministrativeGender.unknown;
                    break;
            }
            // The deceased date is copied whatever the PatStatus, so it carries whatever date the
            // record holds.
            patfhir.deceasedDateTime=pat.DateTimeDeceased;
            // The state goes into district, and PatientFHIRToPatient reads State back from
            // district, so both sides must change together.
            Address address=new Address()
            {
                use=AddressUse.home,
                type=AddressType.none,
                line=pat.Address,
                city=pat.City,
                district=pat.State,
                postalCode=pat.Zip,
                country=pat.Country
            };
            // Address2 is folded into the single line with a comma; for example, "12 Main St" and
            // "Apt 4" give "12 Main St, Apt 4". PatientFHIRToPatient copies the whole line into
            // Address and leaves Address2 untouched.
            if(pat.Address2!="") {
                address.line+=", "+pat.Address2;
            }
            patfhir.address=new List<Address>();
            patfhir.address.Add(address);
            Coding coding=new Coding();
            coding.system="http://hl7.org/fhir/v3/MaritalStatus";
            // Single and Child both map to code S, and any position not listed falls to U. The
            // reverse mapping in PatientFHIRToPatient only knows S, M, D and W, so U leaves
            // Position unchanged when read back.
            switch(pat.Position) {
                case PatientPosition.Single:
                case PatientPosition.Child:
                    coding.code="S";
                    coding.display="Never Married";
                    break;
                case PatientPosition.Married:
                    coding.code="M";
                    coding.display="Married";
                    break;
                case PatientPosition.Divorced:
                    coding.code="D";
                    coding.display="Divorced";
                    break;
                case PatientPosition.Widowed:
                    coding.code="W";
                    coding.display="Widowed";
                    break;
                default:
                    coding.code="U";
                    coding.display="Unmarried";
                    break;
            }
            patfhir.maritalStatus=new CodeableConcept(coding);
            // The communication is always built but attached only when Language is non-empty. Its
            // single coding carries the raw Language value with no system.
            Communication communication=new Communication();
            communication.preferred=true;
            Coding codingLang=new Coding();
            codingLang.code=pat.Language;
            communication.language=new CodeableConcept(codingLang);
            if(pat.Language!="") {
                patfhir.communication=new List<Communication>();
                patfhir.communication.Add(communication);
            }
            // The care provider reference is always added, even when PriProv is 0. Its display is
            // the provider's formal name.
            patfhir.careProvider=new List<Reference>();
            patfhir.careProvider.Add(new Reference(ResourceType.Practitioner,POut.Long(pat.PriProv),Providers.GetFormalName(pat.PriProv)));
            // When the clinic lookup returns null, the organization reference uses id 0 and the
            // practice title as its name. Otherwise it uses the clinic's number and description,
            // which is the value the organization search compares to ClinicNum.
            Clinic clinic=Clinics.GetClinic(pat.ClinicNum);
            string clinicName=PrefC.GetString(PrefName.PracticeTitle);
            long clinicId=0;
            if(clinic!=null) {
                clinicName=clinic.Description;
                clinicId=clinic.ClinicNum;
            }
            patfhir.managingOrganization=new Reference(ResourceType.Organization,POut.Long(clinicId),clinicName);
            return patfhir;
        }

        /// <summary>
        /// Does anything that is necessary when a Patient is inserted.
        /// </summary>
        public static void OnInsertComplete(Patient pat) {
            // The copy is taken before Guarantor changes so that Patients.Update can compare old
            // and new values. The patient becomes their own guarantor, which needs PatNum to be
            // set by the insert already.
            Patient patOld=pat.Copy();
            pat.Guarantor=pat.PatNum;
            Patients.Update(pat,patOld);
        }

        /// <summary>
        /// Inserts an entry into the security log for created patients via the FHIR API.
        /// </summary>
        /// <param name="pat">The newly created patient that needs to be logged.</param>
        public static void CreateLogOnInsert(Patient pat,string developerName) {
            // Only the "FHIR" word and the closing phrase go through translation. The developer
            // name is placed between them as given.
            string logText=Lans.g("FormFHIRKeysEdit","FHIR")+" from developer "+developerName+" "+Lans.g("FormFHIRKeysEdit","API created the Patient.");
            SecurityLogs.MakeLogEntry(Permissions.PatientCreate,pat.PatNum,logText,LogSources.FHIR);
        }

        /// <summary>
        /// This method will assign the PriProv and BillingType of a Patient object based on
        /// omission of those fields in the FHIR JSON. These fields are the two sticking points
        /// that otherwise prevent a Patient object from being created from JSON.
        /// </summary>
        /// <param name="pat">The Patient object being deserialized.</param>
        public static void AssignNecessaryFields(Patient pat) {
            //Assign the BillingType and PriProv to reasonable defaults
            if(pat.PriProv==0) { //Assigning the default PriProv if it's omitted from the JSON.
                // The default comes from the practice default provider preference. If that
                // preference is also 0, PriProv stays 0. BillingType, by contrast, is overwritten
                // whether or not the JSON supplied one.
                pat.PriProv=PrefC.GetLong(PrefName.PracticeDefaultProv);
            }
            //Assign BillingType to the default.
            pat.BillingType=PrefC.GetLong(PrefName.PracticeDefaultBillType);
        }

        /// <summary>
        /// Retrieves one Patient.  Returns null if not found.
        /// </summary>
        public static PatientFHIR FindOnePatientFHIR(string id,IEnumerable<KeyValuePair<string,string>> urlParams) {
            // The id text is parsed with PIn.Long before the lookup. When no patient comes back,
            // PatientToPatientFHIR yields null.
            PatientFHIR patfhir=PatientToPatientFHIR(Patients.GetPat(PIn.Long(id)));
            // The photo include applies only when the _include value is exactly "photo"; any other
            // _include value is ignored here.
            if(Shared.IsParamPresent(urlParams,"_include") && Shared.ValueForParam(urlParams,"_include")=="photo") {
                patfhir=IncludePatientPicture(patfhir);
            }
            return patfhir;
        }

        /// <summary>
        /// Retrieves all Patients that fit the search criteria.
        /// </summary>
        public static List<PatientFHIR> GetPatientFHIRsFromSearch(IEnumerable<KeyValuePair<string,string>> urlParams) {
            // With no parameters the query would select every non-deleted patient, so the total
            // patient count is checked first and the unfiltered SELECT is never run when it is
            // over 10000. The request is refused with 403.
            if(urlParams.Count()==0) {
                int count=Patients.GetPatCountAll();
                if(count>10000) {
                    throw new FHIRException("too-costly",IssueSeverity.error,IssueType.too_costly,"too-costly",Lans.g("FormFHIRKeysEdit","FHIR API only allows Patient searches using a total of 10000 records. Please use additional search parameters to refine your query. Total records being requested:")+" "+count,HttpStatusCode.Forbidden);
                }
            }
            string query=ConstructQuerySearch(urlParams);
            List<Patient> listPats=new List<Patient>();
            if(query!="") {
                listPats=PatientCrud.SelectMany(query);
            }
            // For filtered searches the 10000 limit is checked only after loading, so a broad
            // filter still reads every matching row before it fails with 403.
            if(listPats.Count>10000) {
                throw new FHIRException("too-costly",IssueSeverity.error,IssueType.too_costly,"too-costly",Lans.g("FormFHIRKeysEdit","FHIR API only allows Patient searches using a total of 10000 records. Please use additional search parameters to refine your query. Total records being requested:")+" "+listPats.Count,HttpStatusCode.Forbidden);
            }
            // Each row is converted on its own, and the results keep the order that SelectMany
            // returned.
            List<PatientFHIR> listPatFhir=new List<PatientFHIR>(listPats.Select(x => PatientToPatientFHIR(x)));
            if(Shared.IsParamPresent(urlParams,"_include") && Shared.ValueForParam(urlParams,"_include")=="photo") {
                // The photo include reads and PNG-encodes an image for each patient, so it is
                // capped at 400 matches, well below the search cap. The plain conversion above has
                // already run by the time this check can fail.
                if(listPats.Count>400) { //Limiting the extra work done for this part to 400 searches per transaction
                    throw new FHIRException("too-costly",IssueSeverity.error,IssueType.too_costly,"too-costly",Lans.g("FormFHIRKeysEdit","FHIR API includes for patient images only allows Patient searches using a total of 400 records. Please use additional search parameters to refine your query. Total records being requested:")+" "+listPats.Count,HttpStatusCode.Forbidden);
                }
                listPatFhir=new List<PatientFHIR>(listPatFhir.Select(x => IncludePatientPicture(x)));
            }
            return listPatFhir;
        }
        
        /// <summary>
        /// From the url parameters provided by HttpRequestMessage.RequestUri, create a query string.
        /// </summary>
        /// <param name="urlParams"></param>
        /// <returns></returns>
        public static string ConstructQuerySearch(IEnumerable<KeyValuePair<string,string>> urlParams) {
            // Every clause below begins with "AND", so this base WHERE gives them something to
            // attach to and keeps deleted patients out of every search. Keys are matched
            // case-insensitively and combined with AND, so repeating a parameter narrows the
            // result. An _include key adds nothing here; the callers apply it after the search.
            string query="SELECT * FROM patient WHERE PatStatus!="+POut.Int((int)PatientStatus.Deleted)+" ";
            foreach(KeyValuePair<string,string> param in urlParams) {
                if(param.Key.ToLower()=="active") {
                    if(param.Value.ToLower()=="true") {
                        // "true" keeps statuses whose enum number is at or below Patient's, and
                        // "false" keeps those above it. Both depend on the numeric order of
                        // PatientStatus. Values are case-insensitive, and anything else fails with
                        // 400.
                        query+="AND PatStatus<="+POut.Int((int)PatientStatus.Patient)+" ";
                    }
                    else if(param.Value.ToLower()=="false") {
                        query+="AND PatStatus>"+POut.Int((int)PatientStatus.Patient)+" ";
                    }
                    else {
                        throw new FHIRException("required-parameter-missing",IssueSeverity.error,IssueType.value,"value",Lans.g("FormFHIRKeysEdit","The search parameter")+" "+param.Key+" does not permit the value "+param.Value+". "+Lans.g("FormFHIRKeysEdit","Please use a valid value for this parameter and try again."),HttpStatusCode.BadRequest);
                    }
                }
                else if(param.Key.ToLower()=="address") { //string
                    // address uses one LIKE clause across all six address columns, while the
                    // address-* keys below each test a single column for equality.
                    query+="AND "+QueryHelper.ConstructLikeClause(param.Value,"Address","Address2","City","State","Zip","Country");
                }
                else if(param.Key.ToLower()=="address-city") { //string
                    query+="AND "+QueryHelper.ConstructEqualsClause(param.Value,"City");
                }
                else if(param.Key.ToLower()=="address-state") { //string
                    query+="AND "+QueryHelper.ConstructEqualsClause(param.Value,"State");
                }
                else if(param.Key.ToLower()=="address-postalcode") { //string
                    query+="AND "+QueryHelper.ConstructEqualsClause(param.Value,"Zip");
                }
                else if(param.Key.ToLower()=="address-country") { //string
                    query+="AND "+QueryHelper.ConstructEqualsClause(param.Value,"Country");
                }
                else if(param.Key.ToLower()=="birthdate") { //date
                    // Date keys hand the key name and the raw value to QueryHelper, which builds
                    // the comparison for the named column.
                    query+="AND "+QueryHelper.ContructDateClause(param.Key,param.Value,"Birthdate");
                }
                else if(param.Key.ToLower()=="careprovider") { //Reference(Patient|Practitioner)
                    // careprovider values are read as Practitioner references and compared to
                    // PriProv.
                    query+="AND "+QueryHelper.ConstructReferenceEqualsClause(param.Key,param.Value,ResourceType.Practitioner,"PriProv");
                }
                else if(param.Key.ToLower()=="deathdate") { //date
                    query+="AND "+QueryHelper.ContructDateClause(param.Key,param.Value,"DateTimeDeceased");
                }
                else if(param.Key.ToLower()=="deceased") { //token
                    if(param.Value.ToLower()=="true") {
                        // deceased looks only at PatStatus and not at DateTimeDeceased. deathdate
                        // is the key that filters on the date column.
                        query+="AND PatStatus="+POut.Int((int)PatientStatus.Deceased)+" ";
                    }
                    else if(param.Value.ToLower()=="false") {
                        query+="AND PatStatus!="+POut.Int((int)PatientStatus.Deceased)+" ";
                    }
                    else {
                        throw new FHIRException("required-parameter-missing",IssueSeverity.error,IssueType.value,"value",Lans.g("FormFHIRKeysEdit","The search parameter")+" "+param.Key+" does not permit the value "+param.Value+". "+Lans.g("FormFHIRKeysEdit","Please use a valid value for this parameter and try again."),HttpStatusCode.BadRequest);
                    }
                }
                else if(param.Key.ToLower()=="email") { //string
                    query+="AND "+QueryHelper.ConstructEqualsClause(param.Value,"Email");
                }
                else if(param.Key.ToLower()=="family") { //string
                    query+="AND "+QueryHelper.ConstructLikeClause(param.Value,"LName");
                }
                else if(param.Key.ToLower()=="gender") { //token
                    // A system other than the administrative-gender one appends "0=1", but the
                    // codes are still parsed and appended. So an invalid code still fails with
                    // 400, and valid codes return no rows.
                    SearchToken sc=new SearchToken(param.Value);
                    if(sc.IsSystemSpecified && sc.System.ToLower()!="http://hl7.org/fhir/administrative-gender") {
                        query+="AND 0=1 ";//No other gender systems are used, so cause it to return no search results.
                    }
                    string codes="";
                    // Comma-separated codes become an IN list; for example, "male,female" gives
                    // the Male and Female enum numbers. "other" and "unknown" both map to Unknown,
                    // so they find the same patients.
                    foreach(string s in sc.Code.Split(',')) {
                        if(codes!="") { codes+=","; }
                        switch(s.ToLower()) {
                            case "male":
                                codes+=POut.Int((int)PatientGender.Male);
                                break;
                            case "female":
                                codes+=POut.Int((int)PatientGender.Female);
                                break;
                            case "other":
                            case "unknown":
                                codes+=POut.Int((int)PatientGender.Unknown);
                                break;
                            default:
                                throw new FHIRException("required-parameter-missing",IssueSeverity.error,IssueType.value,"value",Lans.g("FormFHIRKeysEdit","The search parameter")+" "+param.Key+" does not permit the value "+param.Value+". "+Lans.g("FormFHIRKeysEdit","Please use a valid value for this parameter and try again."),HttpStatusCode.BadRequest);
                        }
                    }
                    query+="AND Gender IN ("+codes+") ";
                }
                else if(param.Key.ToLower()=="given") {
                    // given searches first name and preferred name together with one LIKE clause.
                    query+="AND "+QueryHelper.ConstructLikeClause(param.Value,"FName","Preferred");
                }
                else if(param.Key.ToLower()=="_id") {
                    // _id passes the raw value to the equals helper against PatNum.
                    query+="AND "+QueryHelper.ConstructEqualsClause(param.Value,"PatNum");
                }
                else if(param.Key.ToLower()=="identifier") { //token
                    // Starting with "0=1" lets every value add " OR ..." the same way. A value
                    // with no system matches either PatNum or ChartNumber, so "1234" finds PatNum
                    // 1234 and chart number "1234". A value with the SSN system matches SSN. A
                    // value with any other system adds nothing, so a search with only such values
                    // reduces to 0=1 and returns no rows.
                    string identifierClause="AND (0=1";
                    foreach(string value in param.Value.Split(',')) {
                        SearchToken token=new SearchToken(value);
                        if(!token.IsSystemSpecified || token.System=="") {
                            identifierClause+=" OR PatNum='"+POut.String(token.Code)+"' OR ChartNumber='"+POut.String(token.Code)+"'";
                        }
                        else if(token.System=="http://hl7.org/fhir/sid/us-ssn") {
                            identifierClause+=" OR SSN='"+POut.String(token.Code)+"'";
                        }
                    }
                    query+=identifierClause+") ";
                }
                else if(param.Key.ToLower()=="_include") {
                    //Includes are handled after the search.
                }
                else if(param.Key.ToLower()=="language") { //string
                    //Convert from two letter to three letter
                    string language="";
                    // Two-letter codes, alone or with a region such as "en-US", are looked up
                    // among .NET neutral cultures; for example, "en" gives "eng". The loop does
                    // not stop at a match, so the last matching culture wins.
                    if(param.Value.Length==2 || (param.Value.Length>2 && param.Value[2]=='-')) {//format = 'CountryCode-Region'
                        string countryCode=param.Value.Substring(0,2);
                        foreach(CultureInfo cultureInfo in CultureInfo.GetCultures(CultureTypes.NeutralCultures).ToList()) {
                            if(cultureInfo.TwoLetterISOLanguageName==countryCode) {
                                language=cultureInfo.ThreeLetterISOLanguageName;
                            }
                        }
                    }
                    else if(param.Value.Length==3 || (param.Value.Length>3 && param.Value[3]=='-')) { //format = 'LCID-Region'
                        // Three-letter codes such as "spa" or "spa-MX" are taken as their first
                        // three characters, with no lookup.
                        language=param.Value.Substring(0,3);
                    }
                    // The 0=1 makes the search return nothing, but the equals clause for the empty
                    // language is still appended after it.
                    if(language=="") { //Unrecognized language, so cause it to return no search results.
                        query+="AND 0=1 ";
                    }
                    // The code is lowercased first, so "ENG" and "eng" search the same.
                    query+="AND "+QueryHelper.ConstructEqualsClause(language.ToLower(),"Language");
                }
                else if(param.Key.ToLower()=="name") { //string
                    // name covers first name, middle initial and last name in one LIKE clause.
                    query+="AND "+QueryHelper.ConstructLikeClause(param.Value,"FName","MiddleI","LName");
                }
                else if(param.Key.ToLower()=="organization") { //Reference(Organization)
                    // organization references are compared to ClinicNum, the same id that
                    // PatientToPatientFHIR places in managingOrganization.
                    query+="AND "+QueryHelper.ConstructReferenceEqualsClause(param.Key,param.Value,ResourceType.Organization,"ClinicNum");
                }
                else if(param.Key.ToLower()=="phone") { //token
                    // phone and telecom require the stored text to match exactly, formatting
                    // included. phonetic below ignores formatting.
                    query+="AND "+QueryHelper.ConstructEqualsClause(param.Value,"HmPhone","WkPhone","WirelessPhone");
                }
                else if(param.Key.ToLower()=="phonetic") { //string
                    // Each comma-separated number is reduced to its digits and turned into a
                    // pattern that allows any non-digit characters between digits. The patterns
                    // are joined with "|" so that a match on any one of them counts.
                    string phoneRegex="";
                    foreach(string phone in param.Value.Split(',')) {
                        if(phoneRegex!="") {
                            phoneRegex+="|";
                        }
                        string digits=new string(phone.Where(x => char.IsDigit(x)).ToArray());
                        string regex="";
                        for(int i=0;i<digits.Length;i++) {
                            if(i!=0) {
                                regex+="[^0-9]*";
                            }
                            // At the fourth digit, a leading country code 1 is handled. For
                            // "5551234567" the prefix "(1[^0-9]*)?" is added, so "1-555-123-4567"
                            // also matches. When the digits themselves start with 1, the literal
                            // leading 1 is replaced by an anchored optional "^1?". Numbers shorter
                            // than four digits get neither change.
                            if(i==3) {
                                if(digits.StartsWith("1")) {
                                    regex="^1?"+regex.Substring(1);
                                }
                                else {
                                    regex="(1[^0-9]*)?"+regex;
                                }
                            }
                            // At the sixth digit, a number that starts with 1 has its "^1?"
                            // replaced by a required "^1". So "15551234567" ends up beginning
                            // "^1[^0-9]*5[^0-9]*5", while a four- or five-digit number starting
                            // with 1 keeps the 1 optional.
                            if(i==5 && digits.StartsWith("1")) {
                                regex="^1"+regex.Substring(3);
                            }
                            regex+=digits[i].ToString();
                        }
                        phoneRegex+=regex;
                    }
                    // The combined pattern is tested against all three phone columns through a
                    // REGEXP clause.
                    query+="AND "+QueryHelper.ConstructRegexpClause(phoneRegex,"HmPhone","WkPhone","WirelessPhone");
                }
                else if(param.Key.ToLower()=="telecom") { //token
                    query+="AND "+QueryHelper.ConstructEqualsClause(param.Value,"HmPhone","WkPhone","WirelessPhone","Email");
                }
                else if(param.Key.ToLower()=="_lastupdated") { //date
                    // _lastUpdated filters on DateTStamp, the same column that
                    // PatientToPatientFHIR sends as meta.lastUpdated.
                    query+="AND "+QueryHelper.ContructDateClause(param.Key,param.Value,"DateTStamp");
                }
                else {
                    // Any other key, including FHIR search keys not handled above, rejects the
                    // whole search with 400 instead of being ignored.
                    throw new FHIRException("The search parameter "+param.Key+" is not supported.",IssueSeverity.error,IssueType.not_supported,HttpStatusCode.BadRequest);
                }
            }
            return query;
        }

        /// <summary>
        /// Sets the patient photo (if it exists) into the FHIR Attachment class included within the provided PatientFHIR object.
        /// </summary>
        public static PatientFHIR IncludePatientPicture(PatientFHIR patF) {
            // The preference cache is refreshed first because the storage type and the A to Z path
            // below are both read from it.
            Prefs.RefreshCache();
            // When images are stored in the database, the resource is returned without a photo.
            if(PrefC.AtoZfolderUsed==DataStorageType.InDatabase) {
                //Currently this feature is not supported when your images are stored in the database.
                return patF;
            }
            // doc is assigned before the try so the finally can dispose whatever bitmap it holds
            // at the end. That includes the one Documents.GetPatPict returns through its out
            // parameter.
            Bitmap doc=new Bitmap(1,1);
            try {
                Defs.RefreshCache();
                // The PatNum is recovered by converting back through PatientFHIRToPatient, which
                // reads it from the "PatientNumber" identifier. A resource without that identifier
                // yields PatNum 0.
                Patient searchPat=PatientFHIRToPatient(patF,null);
                if(searchPat==null) {
                    return patF;
                }
                // The patient is reloaded so that GetPatientFolder gets the stored record rather
                // than the partial one rebuilt from the resource. An unknown PatNum returns the
                // resource unchanged.
                searchPat=Patients.GetPat(searchPat.PatNum);
                if(searchPat==null) {
                    return patF;
                }
                Documents.GetPatPict(searchPat.PatNum,ImageStore.GetPatientFolder(searchPat,ImageStore.GetPreferredAtoZpath()),out doc);
                // When no picture exists, doc comes back null and no photo is attached. Otherwise
                // the image is re-encoded as PNG and then base64, whatever its stored format.
                if(doc!=null) {
                    Attachment patPhoto=new Attachment();
                    using(MemoryStream ms=new MemoryStream()) {
                        doc.Save(ms,System.Drawing.Imaging.ImageFormat.Png);
                        byte[] byteA=ms.ToArray();
                        patPhoto.data=Convert.ToBase64String(byteA);
                    }
                    patPhoto.contentType="image/png";
                    patF.photo=new List<Attachment> { patPhoto };
                }
            }
            finally {
                if(doc!=null) {
                    doc.Dispose();
                }
            }
            return patF;
        }
        #endregion

        #region Resource Post Methods

        /// <summary>
        /// Takes a FHIR Patient resource and returns an OD Patient object.
        /// </summary>
        /// <param name="patF"></param>
        /// <param name="pat">
        /// Used to update existing patient or for finding what changed.
        /// </param>
        /// <returns></returns>
        public static Patient PatientFHIRToPatient(PatientFHIR patF,Patient pat) {
            // A null pat starts from a new Patient. Otherwise the method changes and returns
            // pat.Copy() instead of the passed object, and saving is left to the caller.
            pat=pat?.Copy() ?? new Patient();
            if(patF.identifier!=null) {
                // An existing PatNum is kept. Only for a new patient does the first identifier
                // whose type text is "PatientNumber" supply the number.
                if(pat.PatNum==0) {
                    // Identifiers without a type are skipped when matching by type text.
                    if(patF.identifier.Count(x => x.type?.text=="PatientNumber")>0) {
                        pat.PatNum=PIn.Long(patF.identifier.FirstOrDefault(x => x.type?.text=="PatientNumber").value);
                    }
                }
                // ChartNumber and SSN each take the first matching identifier. The SSN is stored
                // as sent, so a dashed value keeps its dashes.
                if(patF.identifier.Count(x => x.type?.text=="ChartNumber")>0) {
                    pat.ChartNumber=patF.identifier.FirstOrDefault(x => x.type?.text=="ChartNumber").value;
                }
                if(patF.identifier.Count(x => x.system=="http://hl7.org/fhir/sid/us-ssn")>0) {
                    pat.SSN=patF.identifier.FirstOrDefault(x => x.system=="http://hl7.org/fhir/sid/us-ssn").value;
                }
            }
            // Any resource with active false sets Inactive. An existing patient with another
            // status, such as Deceased, is therefore changed to Inactive.
            if(patF.active) {
                pat.PatStatus=PatientStatus.Patient;
            }
            else{
                pat.PatStatus=PatientStatus.Inactive;
            }
            // Only the first name entry is read. When the list is null or empty, the name fields
            // keep their earlier values.
            if(!patF.name.IsNullOrEmpty()) {
                HumanName name=patF.name[0];
                pat.FName=name.given;
                pat.LName=name.family;
                pat.Title=name.prefix;
            }
            if(patF.telecom!=null) {
                // Entries are keyed by system and use, so a later entry of the same kind
                // overwrites an earlier one. A phone whose use is not work, home or mobile, or an
                // entry whose system is neither email nor phone, fails the request with 400.
                foreach(var item in patF.telecom) {
                    if(item.system==ContactPointSystem.email) {
                        pat.Email=item.value;
                    }
                    else if(item.system==ContactPointSystem.phone) {
                        switch(item.use) {
                            case ContactPointUse.work: pat.WkPhone=item.value; break;
                            case ContactPointUse.home: pat.HmPhone=item.value; break;
                            case ContactPointUse.mobile: pat.WirelessPhone=item.value; break;
                            default: throw new FHIRException("invalid phone number.",IssueSeverity.error,IssueType.not_supported,HttpStatusCode.BadRequest);
                        }
                    }
                    else {
                        throw new FHIRException("invalid telephone number.",IssueSeverity.error,IssueType.not_supported,HttpStatusCode.BadRequest);
                    }
                }
            }
            // male and female map directly; every other value becomes Unknown.
            switch(patF.gender) {
                case AdministrativeGender.male:   pat.Gender=PatientGender.Male;   break;
                case AdministrativeGender.female: pat.Gender=PatientGender.Female; break;
                default:                          pat.Gender=PatientGender.Unknown;break;
            }
            // Both dates are copied whatever the resource holds, so they always overwrite the
            // earlier values. CheckForIssues later treats a birthdate year before 1880 as missing.
            pat.Birthdate=patF.birthDate;
            pat.DateTimeDeceased=patF.deceasedDateTime;
            if(patF.address!=null) {
                // Only the first address with use home is read, and only if one exists. The whole
                // line goes into Address, and Address2 is left as it was.
                if(patF.address.Any(x => x.use==AddressUse.home)) {
                    Address address=patF.address.FirstOrDefault(x => x.use==AddressUse.home);
                    pat.Address=address.line;
                    pat.City=address.city;
                    pat.State=address.district;
                    pat.Zip=address.postalCode;
                    pat.Country=address.country;
                }
            }
            if(patF.maritalStatus!=null && patF.maritalStatus.coding!=null && patF.maritalStatus.coding.Count>0) {
                // Only the first coding is read. Codes other than S, M, D and W, such as the U
                // that PatientToPatientFHIR sends, leave Position unchanged.
                switch(patF.maritalStatus.coding[0].code) {
                    case "S": pat.Position=PatientPosition.Single;break;
                    case "M": pat.Position=PatientPosition.Married;break;
                    case "D": pat.Position=PatientPosition.Divorced;break;
                    case "W": pat.Position=PatientPosition.Widowed;break;
                }
            }
            if(patF.communication!=null) {
                // The first communication marked preferred supplies the language: its first coding
                // with a non-empty code is stored as-is, with no conversion.
                Communication comm=patF.communication.FirstOrDefault(x => x.preferred);
                if(comm!=null && comm.language!=null && comm.language.coding!=null) {
                    if(comm.language.coding.Count(x => !string.IsNullOrEmpty(x.code))>0) {
                        pat.Language=comm.language.coding.FirstOrDefault(x => !string.IsNullOrEmpty(x.code)).code;
                    }
                }
            }
            if(patF.careProvider!=null) {
                // The loop stops at the first Practitioner reference, whether or not that provider
                // exists. PriProv changes only when the provider is found, so an unknown id keeps
                // the earlier value, and a 0 is left for AssignNecessaryFields to fill.
                foreach(Reference provRef in patF.careProvider) {
                    SearchReference sc=new SearchReference("careprovider",provRef.reference);
                    if(sc.ReferenceType==ResourceType.Practitioner) {
                        long provNum=PIn.Long(sc.Id);
                        Provider prov=Providers.GetFirstOrDefault(x => x.ProvNum==provNum,true);
                        if(prov!=null) {
                            pat.PriProv=provNum;
                        }
                        break;
                    }
                }
            }
            return pat;
        }

        /// <summary>
        /// Checks FHIR patient resource for fields that are required by OD but do not necessarily have to be included
        /// with a FHIR patient resource.
        /// </summary>
        /// <param name="pat"></param>
        /// <returns>List of issues with the patient request along IssueSeverity.</returns>
        public static List<Issue> CheckForIssues(Patient pat) {
            // Each failed rule adds one error-level issue, so one request can report several
            // problems. An empty list means the patient passed every check.
            List<Issue> listIssues=new List<Issue>();
            Issue issue;
            if(string.IsNullOrEmpty(pat.LName)) {
                issue=new Issue(IssueSeverity.error,IssueType.business_rule,Lans.g("FormFHIRKeysEdit","Last name must be entered in order to save a patient."));
                listIssues.Add(issue);
            }
            if(string.IsNullOrEmpty(pat.FName)) {
                issue=new Issue(IssueSeverity.error,IssueType.business_rule,Lans.g("FormFHIRKeysEdit","First name must be entered in order to save a patient."));
                listIssues.Add(issue);
            }
            // A birthdate year before 1880, such as an unset minimum date, counts as missing.
            if(pat.Birthdate.Year<1880) {
                issue=new Issue(IssueSeverity.error,IssueType.business_rule,Lans.g("FormFHIRKeysEdit","Birthdate must be entered in order to save a patient."));
                listIssues.Add(issue);
            }
            List<string> phones=new List<string> { pat.HmPhone,pat.WkPhone,pat.WirelessPhone };
            // At least one of the three phone fields must have text; an email alone is not enough.
            if(phones.All(x => string.IsNullOrEmpty(x))) {
                issue=new Issue(IssueSeverity.error,IssueType.business_rule,Lans.g("FormFHIRKeysEdit","At least one phone number (home, work, or mobile) must be entered in order to save a patient."));
                listIssues.Add(issue);
            }
            // The duplicate lookup runs only for new patients with PatNum 0. It compares last
            // name, first name, birthdate, email and the same three phones.
            if(pat.PatNum==0 && Patients.GetHasDuplicateForNameBirthdayEmailAndPhone(pat.LName,pat.FName,pat.Birthdate,pat.Email,phones)) {
                issue=new Issue(IssueSeverity.error,IssueType.business_rule,Lans.g("FormFHIRKeysEdit","Patient matches an existing patient in every field: name, birthday, phone, and email.\r\nTo save patient anyway, set NextPatNum value in the database to a new value and try again."));
                listIssues.Add(issue);
            }
            return listIssues;
        }

        /// <summary>
        /// Performs an insert into the document table to store a patient document and then updates document item to set the
        /// value of the actual photo file.  Because this is invoked within the API, the logged in user will be null.  This is not used for
        /// updating patient photos, only uploading new patient photos.
        /// </summary>
        public static void SavePatientPic(List<Attachment> listPhotos,Patient pat) {
            // Only the first attachment is used. Nothing happens when there is no attachment or it
            // has no data.
            if(listPhotos==null || listPhotos.Count==0 || listPhotos[0]==null || string.IsNullOrEmpty(listPhotos[0].data)) {
                return;
            }
            //If we have base64 encoded data, we should just attempt to use that.
            Bitmap bitmapDoc;
            // Convert.FromBase64String throws FormatException on malformed data. Image.FromStream
            // needs its stream kept open while the bitmap is in use, which is why ms is disposed
            // only in the finally.
            MemoryStream ms=new MemoryStream(Convert.FromBase64String(listPhotos[0].data));
            bitmapDoc=(Bitmap)System.Drawing.Image.FromStream(ms);
            Document docPat=new Document();
            // When there is no definition for the patient picture category, the method returns
            // before any row or file is written.
            long patPict=Defs.GetImageCat(ImageCategorySpecial.P);
            if(patPict==0) {
                //No patient picture image category
                return;
            }
            docPat.FileName="Patient-Photo.jpg";
            docPat.PatNum=pat.PatNum;
            docPat.DocCategory=patPict;
            docPat.DateCreated=DateTime.Now;
            docPat.ImgType=ImageType.Photo;
            // Documents.Insert returns the new key, which the reload below uses to read the stored
            // row back.
            docPat.DocNum=Documents.Insert(docPat,pat);
            docPat=Documents.GetByNum(docPat.DocNum);
            // Description is the reloaded FileName up to its last dot; for example,
            // "Patient-Photo.jpg" gives "Patient-Photo".
            docPat.Description=docPat.FileName.Substring(0,docPat.FileName.LastIndexOf('.'));
            Documents.Update(docPat);
            try {
                // The image is written in the bitmap's own RawFormat, whatever the .jpg name says,
                // into the patient's folder under the preferred A to Z path.
                ImageStore.SaveDocument(docPat,bitmapDoc,bitmapDoc.RawFormat,ImageStore.GetPatientFolder(pat,ImageStore.GetPreferredAtoZpath()));
            }
            catch {
                // If writing the file fails, the document row is deleted so that no record points
                // at a file that was never written, and the same exception is rethrown.
                Documents.Delete(docPat);
                throw;
            }
            finally {
                bitmapDoc.Dispose();
                bitmapDoc=null;
                ms.Dispose();
            }
            return;
        }

        #endregion

        #region Capability Statement

        /// <summary>
        /// Describes the Patient resource for the capability statement: read, type search and
        /// create, with no versioning, no history and no conditional operations. Each searchParam
        /// entry names a key that ConstructQuerySearch handles. A key added there without an entry
        /// here is accepted but not advertised.
        /// </summary>
        public static RestResource GetResourceCapability() {
            RestResource resourceScheduled=new RestResource();
            resourceScheduled.type=ResourceType.Patient;
            resourceScheduled.interaction=new List<ResourceInteraction>();
            resourceScheduled.interaction.Add(new ResourceInteraction() { code=TypeRestfulInteraction.read });
            resourceScheduled.interaction.Add(new ResourceInteraction() { code=TypeRestfulInteraction.search_type });
            resourceScheduled.interaction.Add(new ResourceInteraction() { code=TypeRestfulInteraction.create });
            resourceScheduled.versioning=ResourceVersionPolicy.no_version;
            resourceScheduled.readHistory=false;
            resourceScheduled.updateCreate=false;
            resourceScheduled.conditionalCreate=false;
            resourceScheduled.conditionalUpdate=false;
            resourceScheduled.conditionalDelete=ConditionalDeleteStatus.not_supported;
            resourceScheduled.searchParam=new List<RestSearchParam>();
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="active",type=SearchParamType.token
                ,documentation="Searches for FHIR Patients with an active status.  If true, will search all OD patients with a PatStatus of Patient.  If false, will search all OD patients with a PatStatus of Inactive, NonPatient, Prospective, etc.  No OD status will be ignored." });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="address",type=SearchParamType._string
                ,documentation="Searches FHIR Patients with an Address, Address2, City, State, Zip, or Country that contains the provided string." });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="address-city",type=SearchParamType._string
                ,documentation="Searches FHIR Patients with a City that matches the provided string identically." });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="address-state",type=SearchParamType._string
                ,documentation="Searches FHIR Patients with a State that matches the provided string identically." });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="address-postalcode",type=SearchParamType._string
                ,documentation="Searches FHIR Patients with a PostalCode that matches the provided string identically." });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="address-country",type=SearchParamType._string
                ,documentation="Searches FHIR Patients with a Country that matches the provided string identically." });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="birthdate",type=SearchParamType.date
                ,documentation="Searches FHIR Patients with a BirthDate that matches the provided parameter." });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="careprovider",type=SearchParamType.reference
                ,documentation="Searches FHIR Patients with a careprovider that matches the provided practitioner."
                ,target=new List<ResourceType> { ResourceType.Practitioner } });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="deathdate",type=SearchParamType.date
                ,documentation="Searches FHIR Patients with a date of death that matches the provided parameter." });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="deceased",type=SearchParamType.token
                ,documentation="Searches for FHIR Patients that are deceased.  If true, will search all OD patients with a PatStatus of Deceased.  If false, will search all OD patients without a PatStatus of Deceased." });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="email",type=SearchParamType._string
                ,documentation="Searches FHIR Patients with an email that matches the provided string identically." });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="family",type=SearchParamType._string
                ,documentation="Searches FHIR Patients with a LName that contains the provided string." });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="gender",type=SearchParamType.token
                ,documentation="Searches FHIR Patients which match the provided gender." });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="given",type=SearchParamType._string
                ,documentation="Searches FHIR Patients with FName or Preferred that contains the provided string." });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="identifier",type=SearchParamType.token
                ,documentation="Searches for FHIR Patients identified by PatNum or ChartNumber, or by SSN when the SSN system is provided." });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="language",type=SearchParamType._string
                ,documentation="Searches FHIR Patients with the Language that matches the provided parameter." });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="organization",type=SearchParamType.reference
                ,documentation="Searches FHIR Patients with the Clinic (Clinic = Organization in FHIR API) matching the provided reference to Organization."
                ,target=new List<ResourceType> { ResourceType.Organization } });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="name",type=SearchParamType._string
                ,documentation="Searches FHIR Patients with FName, MiddleI, or LName that contains the provided string." });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="telecom",type=SearchParamType._string
                ,documentation="Searches FHIR Patients with HmPhone, WkPhone, WirelessPhone, or Email that matches the provided parameter." });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="_lastUpdated",type=SearchParamType.date
                ,documentation="Searches FHIR Patients that were last updated on a date that matches the provided parameter." });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="phone",type=SearchParamType.token
                ,documentation="Searches FHIR Patients with HmPhone, WkPhone, or WirelessPhone that matches the provided parameter." });
            resourceScheduled.searchParam.Add(new RestSearchParam() { name="phonetic",type=SearchParamType._string
                ,documentation="Searches FHIR Patients with HmPhone, WkPhone, or WirelessPhone that contains the digits of the provided parameter, ignoring formatting." });
            return resourceScheduled;
        }

        #endregion Capability Statement
    }
}
