-- The office (practice) database: the tables that the EHR measures dialog (EHR) reads.
CREATE TABLE IF NOT EXISTS preference (
	PrefNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PrefName varchar(255) NOT NULL UNIQUE,
	ValueString text NOT NULL
);
INSERT IGNORE INTO preference (PrefName,ValueString) VALUES ('WebSchedAsapEnabled','0');
CREATE TABLE IF NOT EXISTS provider (
	ProvNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	LName varchar(255) NOT NULL DEFAULT '',
	FName varchar(255) NOT NULL DEFAULT '',
	IsHidden tinyint NOT NULL DEFAULT 0,
	ItemOrder int NOT NULL DEFAULT 0,
	EhrMuStage int NOT NULL DEFAULT 0,
	Abbr varchar(255) NOT NULL DEFAULT '',
	MI varchar(255) NOT NULL DEFAULT '',
	Suffix varchar(100) NOT NULL DEFAULT '',
	WebSchedDescript text NOT NULL DEFAULT '',
	WebSchedImageLocation varchar(255) NOT NULL DEFAULT '',
	FeeSched bigint NOT NULL DEFAULT 0,
	Specialty bigint NOT NULL DEFAULT 0,
	SSN varchar(12) NOT NULL DEFAULT '',
	StateLicense varchar(15) NOT NULL DEFAULT '',
	DEANum varchar(15) NOT NULL DEFAULT '',
	IsSecondary tinyint NOT NULL DEFAULT 0,
	ProvColor int NOT NULL DEFAULT 0,
	UsingTIN tinyint NOT NULL DEFAULT 0,
	BlueCrossID varchar(25) NOT NULL DEFAULT '',
	SigOnFile tinyint NOT NULL DEFAULT 0,
	MedicaidID varchar(20) NOT NULL DEFAULT '',
	OutlineColor int NOT NULL DEFAULT 0,
	SchoolClassNum bigint NOT NULL DEFAULT 0,
	NationalProvID varchar(255) NOT NULL DEFAULT '',
	CanadianOfficeNum varchar(100) NOT NULL DEFAULT '',
	DateTStamp timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,
	AnesthProvType bigint NOT NULL DEFAULT 0,
	TaxonomyCodeOverride varchar(255) NOT NULL DEFAULT '',
	IsCDAnet tinyint NOT NULL DEFAULT 0,
	EcwID varchar(255) NOT NULL DEFAULT '',
	StateRxID varchar(255) NOT NULL DEFAULT '',
	IsNotPerson tinyint NOT NULL DEFAULT 0,
	StateWhereLicensed varchar(50) NOT NULL DEFAULT '',
	EmailAddressNum bigint NOT NULL DEFAULT 0,
	IsInstructor tinyint NOT NULL DEFAULT 0,
	ProvNumBillingOverride bigint NOT NULL DEFAULT 0,
	CustomID varchar(255) NOT NULL DEFAULT '',
	ProvStatus tinyint NOT NULL DEFAULT 0,
	IsHiddenReport tinyint NOT NULL DEFAULT 0,
	IsErxEnabled tinyint NOT NULL DEFAULT 0,
	SchedNote varchar(255) NOT NULL DEFAULT '',
	Birthdate date NOT NULL DEFAULT '0001-01-01',
	HourlyProdGoalAmt double NOT NULL DEFAULT 0,
	DateTerm date NOT NULL DEFAULT '0001-01-01'
);
CREATE TABLE IF NOT EXISTS ehrprovkey (
	EhrProvKeyNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	LName varchar(255) NOT NULL DEFAULT '',
	FName varchar(255) NOT NULL DEFAULT '',
	YearValue int NOT NULL DEFAULT 0,
	ProvKey varchar(255) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS ehrmeasure (
	EhrMeasureNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ProvNum bigint NOT NULL,
	DateMeasure date NOT NULL,
	Stage tinyint NOT NULL,
	MeasureType tinyint NOT NULL,
	Objective varchar(255) NOT NULL DEFAULT '',
	Measure varchar(255) NOT NULL DEFAULT '',
	Numerator int NOT NULL DEFAULT 0,
	Denominator int NOT NULL DEFAULT 0,
	PercentThreshold int NOT NULL DEFAULT 0,
	KEY ProvStageDate (ProvNum,Stage,DateMeasure)
);

-- The office database: the row types of WeldaNex (WeldaNex/TableTypes), one table each, columns named as the fields.

CREATE TABLE IF NOT EXISTS allergy (
	AllergyNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	AllergyDefNum bigint NOT NULL DEFAULT 0,
	PatNum bigint NOT NULL DEFAULT 0,
	Reaction text NOT NULL DEFAULT '',
	StatusIsActive tinyint NOT NULL DEFAULT 0,
	DateTStamp timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,
	DateAdverseReaction datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	SnomedReaction text NOT NULL DEFAULT '',
	SnomedAllergyTo varchar(255) NOT NULL DEFAULT '',
	IsCustomReaction tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS allergydef (
	AllergyDefNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Description varchar(255) NOT NULL DEFAULT '',
	IsHidden tinyint NOT NULL DEFAULT 0,
	DateTStamp timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,
	SnomedType tinyint NOT NULL DEFAULT 0,
	MedicationNum bigint NOT NULL DEFAULT 0,
	UniiCode varchar(255) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS appointment (
	AptNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	AptStatus tinyint NOT NULL DEFAULT 0,
	Pattern text NOT NULL DEFAULT '',
	Confirmed bigint NOT NULL DEFAULT 0,
	Op bigint NOT NULL DEFAULT 0,
	Op2 bigint NOT NULL DEFAULT 0,
	ProvNum bigint NOT NULL DEFAULT 0,
	ProvHyg bigint NOT NULL DEFAULT 0,
	AptDateTime datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	IsNewPatient tinyint NOT NULL DEFAULT 0,
	ProcDescript text NOT NULL DEFAULT '',
	Note text NOT NULL DEFAULT '',
	ClinicNum bigint NOT NULL DEFAULT 0,
	IsHygiene tinyint NOT NULL DEFAULT 0,
	Priority tinyint NOT NULL DEFAULT 0,
	DateTStamp timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,
	DateTimeArrived datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeDismissed datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeAskedToArrive datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	RecallNum bigint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS appointmenttype (
	AppointmentTypeNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	AppointmentTypeName varchar(255) NOT NULL DEFAULT '',
	AppointmentTypeColor int NOT NULL DEFAULT 0,
	ItemOrder int NOT NULL DEFAULT 0,
	Pattern text NOT NULL DEFAULT '',
	CodeStr varchar(255) NOT NULL DEFAULT '',
	IsHidden tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS clinic (
	ClinicNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Description varchar(255) NOT NULL DEFAULT '',
	Address varchar(255) NOT NULL DEFAULT '',
	Address2 varchar(255) NOT NULL DEFAULT '',
	City varchar(255) NOT NULL DEFAULT '',
	State varchar(255) NOT NULL DEFAULT '',
	Zip varchar(255) NOT NULL DEFAULT '',
	BillingAddress varchar(255) NOT NULL DEFAULT '',
	BillingAddress2 varchar(255) NOT NULL DEFAULT '',
	BillingCity varchar(255) NOT NULL DEFAULT '',
	BillingState varchar(255) NOT NULL DEFAULT '',
	BillingZip varchar(255) NOT NULL DEFAULT '',
	PayToAddress varchar(255) NOT NULL DEFAULT '',
	PayToAddress2 varchar(255) NOT NULL DEFAULT '',
	PayToCity varchar(255) NOT NULL DEFAULT '',
	PayToState varchar(255) NOT NULL DEFAULT '',
	PayToZip varchar(255) NOT NULL DEFAULT '',
	Phone varchar(255) NOT NULL DEFAULT '',
	BankNumber varchar(255) NOT NULL DEFAULT '',
	DefaultPlaceService tinyint NOT NULL DEFAULT 0,
	InsBillingProv bigint NOT NULL DEFAULT 0,
	Fax varchar(255) NOT NULL DEFAULT '',
	EmailAddressNum bigint NOT NULL DEFAULT 0,
	DefaultProv bigint NOT NULL DEFAULT 0,
	SmsContractDate datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	SmsMonthlyLimit double NOT NULL DEFAULT 0,
	Region bigint NOT NULL DEFAULT 0,
	ItemOrder int NOT NULL DEFAULT 0,
	Abbr varchar(255) NOT NULL DEFAULT '',
	WebScope varchar(255) NOT NULL DEFAULT '',
	MedLabAccountNum varchar(255) NOT NULL DEFAULT '',
	ExternalID bigint NOT NULL DEFAULT 0,
	SchedNote text NOT NULL DEFAULT '',
	IsMedicalOnly tinyint NOT NULL DEFAULT 0,
	UseBillAddrOnClaims tinyint NOT NULL DEFAULT 0,
	IsInsVerifyExcluded tinyint NOT NULL DEFAULT 0,
	IsConfirmEnabled tinyint NOT NULL DEFAULT 0,
	IsConfirmDefault tinyint NOT NULL DEFAULT 0,
	IsNewPatApptExcluded tinyint NOT NULL DEFAULT 0,
	IsHidden tinyint NOT NULL DEFAULT 0,
	HasProcOnRx tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS clinicerx (
	ClinicErxNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	ClinicDesc varchar(255) NOT NULL DEFAULT '',
	ClinicNum bigint NOT NULL DEFAULT 0,
	EnabledStatus tinyint NOT NULL DEFAULT 0,
	ClinicId varchar(255) NOT NULL DEFAULT '',
	ClinicKey varchar(255) NOT NULL DEFAULT '',
	AccountId varchar(255) NOT NULL DEFAULT '',
	RegistrationKeyNum bigint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS confirmationrequest (
	ConfirmationRequestNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ClinicNum bigint NOT NULL DEFAULT 0,
	IsForSms tinyint NOT NULL DEFAULT 0,
	IsForEmail tinyint NOT NULL DEFAULT 0,
	PatNum bigint NOT NULL DEFAULT 0,
	ApptNum bigint NOT NULL DEFAULT 0,
	PhonePat varchar(255) NOT NULL DEFAULT '',
	DateTimeConfirmExpire datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	SecondsFromEntryToExpire int NOT NULL DEFAULT 0,
	ShortGUID varchar(255) NOT NULL DEFAULT '',
	ConfirmCode varchar(255) NOT NULL DEFAULT '',
	MsgTextToMobileTemplate text NOT NULL DEFAULT '',
	MsgTextToMobile varchar(255) NOT NULL DEFAULT '',
	EmailSubjTemplate text NOT NULL DEFAULT '',
	EmailSubj varchar(255) NOT NULL DEFAULT '',
	EmailTextTemplate text NOT NULL DEFAULT '',
	EmailText text NOT NULL DEFAULT '',
	DateTimeEntry datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeConfirmTransmit datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeRSVP datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	ResponseDescript text NOT NULL DEFAULT '',
	GuidMessageToMobile varchar(255) NOT NULL DEFAULT '',
	GuidMessageFromMobile varchar(255) NOT NULL DEFAULT '',
	ShortGuidEmail varchar(255) NOT NULL DEFAULT '',
	AptDateTimeOrig datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	TSPrior time NOT NULL DEFAULT '00:00:00',
	SmsSentOk tinyint NOT NULL DEFAULT 0,
	EmailSentOk tinyint NOT NULL DEFAULT 0,
	DoNotResend tinyint NOT NULL DEFAULT 0,
	RSVPStatus tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS definition (
	DefNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Category tinyint NOT NULL DEFAULT 0,
	ItemOrder int NOT NULL DEFAULT 0,
	ItemName varchar(255) NOT NULL DEFAULT '',
	ItemValue text NOT NULL DEFAULT '',
	ItemColor int NOT NULL DEFAULT 0,
	IsHidden tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS disease (
	DiseaseNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	DiseaseDefNum bigint NOT NULL DEFAULT 0,
	PatNote text NOT NULL DEFAULT '',
	DateStart datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateStop datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	ProbStatus tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS diseasedef (
	DiseaseDefNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	DiseaseName varchar(255) NOT NULL DEFAULT '',
	ICD9Code varchar(255) NOT NULL DEFAULT '',
	SnomedCode varchar(255) NOT NULL DEFAULT '',
	Icd10Code varchar(255) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS document (
	DocNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Description varchar(255) NOT NULL DEFAULT '',
	DateCreated datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DocCategory bigint NOT NULL DEFAULT 0,
	PatNum bigint NOT NULL DEFAULT 0,
	FileName varchar(255) NOT NULL DEFAULT '',
	ImgType tinyint NOT NULL DEFAULT 0,
	IsFlipped tinyint NOT NULL DEFAULT 0,
	DegreesRotated int NOT NULL DEFAULT 0,
	ToothNumbers varchar(255) NOT NULL DEFAULT '',
	Note text NOT NULL DEFAULT '',
	SigIsTopaz tinyint NOT NULL DEFAULT 0,
	Signature text NOT NULL DEFAULT '',
	CropX int NOT NULL DEFAULT 0,
	CropY int NOT NULL DEFAULT 0,
	CropW int NOT NULL DEFAULT 0,
	CropH int NOT NULL DEFAULT 0,
	WindowingMin int NOT NULL DEFAULT 0,
	WindowingMax int NOT NULL DEFAULT 0,
	MountItemNum bigint NOT NULL DEFAULT 0,
	DateTStamp timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,
	RawBase64 text NOT NULL DEFAULT '',
	Thumbnail varchar(255) NOT NULL DEFAULT '',
	ExternalGUID varchar(255) NOT NULL DEFAULT '',
	ExternalSource varchar(255) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS eservicesignal (
	EServiceSignalNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ServiceCode int NOT NULL DEFAULT 0,
	ReasonCategory int NOT NULL DEFAULT 0,
	ReasonCode int NOT NULL DEFAULT 0,
	Severity tinyint NOT NULL DEFAULT 0,
	Description varchar(255) NOT NULL DEFAULT '',
	SigDateTime datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	Tag varchar(255) NOT NULL DEFAULT '',
	IsProcessed tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS emailattach (
	EmailAttachNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	EmailMessageNum bigint NOT NULL DEFAULT 0,
	DisplayedFileName varchar(255) NOT NULL DEFAULT '',
	ActualFileName varchar(255) NOT NULL DEFAULT '',
	EmailTemplateNum bigint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS insplan (
	PlanNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS inssub (
	InsSubNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PlanNum bigint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS labcase (
	LabCaseNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	LaboratoryNum bigint NOT NULL DEFAULT 0,
	AptNum bigint NOT NULL DEFAULT 0,
	PlannedAptNum bigint NOT NULL DEFAULT 0,
	DateTimeDue datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeCreated datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeSent datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeRecd datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeChecked datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	ProvNum bigint NOT NULL DEFAULT 0,
	Instructions text NOT NULL DEFAULT '',
	LabFee double NOT NULL DEFAULT 0,
	DateTStamp timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS laboratory (
	LaboratoryNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Description varchar(255) NOT NULL DEFAULT '',
	Phone varchar(255) NOT NULL DEFAULT '',
	Notes text NOT NULL DEFAULT '',
	Slip bigint NOT NULL DEFAULT 0,
	Address varchar(255) NOT NULL DEFAULT '',
	City varchar(255) NOT NULL DEFAULT '',
	State varchar(255) NOT NULL DEFAULT '',
	Zip varchar(255) NOT NULL DEFAULT '',
	Email varchar(255) NOT NULL DEFAULT '',
	WirelessPhone varchar(255) NOT NULL DEFAULT '',
	IsHidden tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS medication (
	MedicationNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	MedName varchar(255) NOT NULL DEFAULT '',
	GenericNum bigint NOT NULL DEFAULT 0,
	DateTStamp timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,
	RxCui bigint NOT NULL DEFAULT 0,
	MedDescript text NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS medicationpat (
	MedicationPatNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	MedicationNum bigint NOT NULL DEFAULT 0,
	PatNote text NOT NULL DEFAULT '',
	DateTStamp timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,
	DateStart datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateStop datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	MedDescript text NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS operatory (
	OperatoryNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	OpName varchar(255) NOT NULL DEFAULT '',
	Abbrev varchar(255) NOT NULL DEFAULT '',
	ItemOrder int NOT NULL DEFAULT 0,
	IsHidden tinyint NOT NULL DEFAULT 0,
	ProvDentist bigint NOT NULL DEFAULT 0,
	ProvHygienist bigint NOT NULL DEFAULT 0,
	IsHygiene tinyint NOT NULL DEFAULT 0,
	ClinicNum bigint NOT NULL DEFAULT 0,
	SetProspective tinyint NOT NULL DEFAULT 0,
	DateTStamp timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,
	IsWebSched tinyint NOT NULL DEFAULT 0,
	IsNewPatAppt tinyint NOT NULL DEFAULT 0,
	IsInHQView tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS patplan (
	PatPlanNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	InsSubNum bigint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS patient (
	PatNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	LName varchar(255) NOT NULL DEFAULT '',
	FName varchar(255) NOT NULL DEFAULT '',
	MiddleI varchar(255) NOT NULL DEFAULT '',
	Preferred varchar(255) NOT NULL DEFAULT '',
	PatStatus tinyint NOT NULL DEFAULT 0,
	Gender tinyint NOT NULL DEFAULT 0,
	Position tinyint NOT NULL DEFAULT 0,
	Birthdate datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	SSN varchar(255) NOT NULL DEFAULT '',
	Address varchar(255) NOT NULL DEFAULT '',
	Address2 varchar(255) NOT NULL DEFAULT '',
	City varchar(255) NOT NULL DEFAULT '',
	State varchar(255) NOT NULL DEFAULT '',
	Zip varchar(255) NOT NULL DEFAULT '',
	HmPhone varchar(255) NOT NULL DEFAULT '',
	WkPhone varchar(255) NOT NULL DEFAULT '',
	WirelessPhone varchar(255) NOT NULL DEFAULT '',
	Guarantor bigint NOT NULL DEFAULT 0,
	CreditType varchar(255) NOT NULL DEFAULT '',
	Email varchar(255) NOT NULL DEFAULT '',
	Salutation varchar(255) NOT NULL DEFAULT '',
	EstBalance double NOT NULL DEFAULT 0,
	PriProv bigint NOT NULL DEFAULT 0,
	SecProv bigint NOT NULL DEFAULT 0,
	FeeSched bigint NOT NULL DEFAULT 0,
	BillingType bigint NOT NULL DEFAULT 0,
	ImageFolder varchar(255) NOT NULL DEFAULT '',
	AddrNote text NOT NULL DEFAULT '',
	FamFinUrgNote text NOT NULL DEFAULT '',
	MedUrgNote text NOT NULL DEFAULT '',
	ApptModNote text NOT NULL DEFAULT '',
	StudentStatus varchar(255) NOT NULL DEFAULT '',
	SchoolName varchar(255) NOT NULL DEFAULT '',
	ChartNumber varchar(255) NOT NULL DEFAULT '',
	MedicaidID varchar(255) NOT NULL DEFAULT '',
	Bal_0_30 double NOT NULL DEFAULT 0,
	Bal_31_60 double NOT NULL DEFAULT 0,
	Bal_61_90 double NOT NULL DEFAULT 0,
	BalOver90 double NOT NULL DEFAULT 0,
	InsEst double NOT NULL DEFAULT 0,
	BalTotal double NOT NULL DEFAULT 0,
	EmployerNum bigint NOT NULL DEFAULT 0,
	EmploymentNote text NOT NULL DEFAULT '',
	County varchar(255) NOT NULL DEFAULT '',
	GradeLevel tinyint NOT NULL DEFAULT 0,
	Urgency tinyint NOT NULL DEFAULT 0,
	DateFirstVisit datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	ClinicNum bigint NOT NULL DEFAULT 0,
	HasIns varchar(255) NOT NULL DEFAULT '',
	TrophyFolder varchar(255) NOT NULL DEFAULT '',
	PlannedIsDone tinyint NOT NULL DEFAULT 0,
	Premed tinyint NOT NULL DEFAULT 0,
	Ward varchar(255) NOT NULL DEFAULT '',
	PreferConfirmMethod tinyint NOT NULL DEFAULT 0,
	PreferContactMethod tinyint NOT NULL DEFAULT 0,
	PreferRecallMethod tinyint NOT NULL DEFAULT 0,
	SchedBeforeTime time NOT NULL DEFAULT '00:00:00',
	SchedAfterTime time NOT NULL DEFAULT '00:00:00',
	SchedDayOfWeek tinyint unsigned NOT NULL DEFAULT 0,
	Language varchar(255) NOT NULL DEFAULT '',
	AdmitDate datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	Title varchar(255) NOT NULL DEFAULT '',
	PayPlanDue double NOT NULL DEFAULT 0,
	SiteNum bigint NOT NULL DEFAULT 0,
	DateTStamp timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,
	ResponsParty bigint NOT NULL DEFAULT 0,
	CanadianEligibilityCode tinyint unsigned NOT NULL DEFAULT 0,
	AskToArriveEarly int NOT NULL DEFAULT 0,
	PreferContactConfidential tinyint NOT NULL DEFAULT 0,
	SuperFamily bigint NOT NULL DEFAULT 0,
	TxtMsgOk tinyint NOT NULL DEFAULT 0,
	SmokingSnoMed varchar(255) NOT NULL DEFAULT '',
	Country varchar(255) NOT NULL DEFAULT '',
	DateTimeDeceased datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	BillingCycleDay int NOT NULL DEFAULT 0,
	SecUserNumEntry bigint NOT NULL DEFAULT 0,
	SecDateEntry datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	HasSuperBilling tinyint NOT NULL DEFAULT 0,
	PatNumCloneFrom bigint NOT NULL DEFAULT 0,
	DiscountPlanNum bigint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS proctp (
	ProcTPNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	TreatPlanNum bigint NOT NULL DEFAULT 0,
	PatNum bigint NOT NULL DEFAULT 0,
	ProcNumOrig bigint NOT NULL DEFAULT 0,
	ItemOrder int NOT NULL DEFAULT 0,
	Priority bigint NOT NULL DEFAULT 0,
	ToothNumTP varchar(255) NOT NULL DEFAULT '',
	Surf varchar(255) NOT NULL DEFAULT '',
	ProcCode varchar(255) NOT NULL DEFAULT '',
	Descript text NOT NULL DEFAULT '',
	FeeAmt double NOT NULL DEFAULT 0,
	PriInsAmt double NOT NULL DEFAULT 0,
	SecInsAmt double NOT NULL DEFAULT 0,
	PatAmt double NOT NULL DEFAULT 0,
	Discount double NOT NULL DEFAULT 0,
	Prognosis varchar(255) NOT NULL DEFAULT '',
	Dx varchar(255) NOT NULL DEFAULT '',
	ProcAbbr varchar(255) NOT NULL DEFAULT '',
	SecUserNumEntry bigint NOT NULL DEFAULT 0,
	SecDateEntry datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	SecDateTEdit datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	FeeAllowed double NOT NULL DEFAULT 0,
	TaxAmt double NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS procedurelog (
	ProcNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	AptNum bigint NOT NULL DEFAULT 0,
	OldCode varchar(255) NOT NULL DEFAULT '',
	ProcDate datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	ProcFee double NOT NULL DEFAULT 0,
	Surf varchar(255) NOT NULL DEFAULT '',
	ToothNum varchar(255) NOT NULL DEFAULT '',
	ToothRange varchar(255) NOT NULL DEFAULT '',
	Priority bigint NOT NULL DEFAULT 0,
	ProcStatus tinyint NOT NULL DEFAULT 0,
	ProvNum bigint NOT NULL DEFAULT 0,
	Dx bigint NOT NULL DEFAULT 0,
	PlannedAptNum bigint NOT NULL DEFAULT 0,
	PlaceService tinyint NOT NULL DEFAULT 0,
	Prosthesis varchar(255) NOT NULL DEFAULT '',
	DateOriginalProsth datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	ClaimNote text NOT NULL DEFAULT '',
	DateEntryC datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	ClinicNum bigint NOT NULL DEFAULT 0,
	MedicalCode varchar(255) NOT NULL DEFAULT '',
	DiagnosticCode varchar(255) NOT NULL DEFAULT '',
	ProcNumLab bigint NOT NULL DEFAULT 0,
	BillingTypeOne bigint NOT NULL DEFAULT 0,
	BillingTypeTwo bigint NOT NULL DEFAULT 0,
	CodeNum bigint NOT NULL DEFAULT 0,
	CodeMod1 varchar(255) NOT NULL DEFAULT '',
	CodeMod2 varchar(255) NOT NULL DEFAULT '',
	CodeMod3 varchar(255) NOT NULL DEFAULT '',
	CodeMod4 varchar(255) NOT NULL DEFAULT '',
	RevCode varchar(255) NOT NULL DEFAULT '',
	UnitQty int NOT NULL DEFAULT 0,
	BaseUnits int NOT NULL DEFAULT 0,
	StartTime int NOT NULL DEFAULT 0,
	StopTime int NOT NULL DEFAULT 0,
	DateTP datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	SiteNum bigint NOT NULL DEFAULT 0,
	CanadianTypeCodes varchar(255) NOT NULL DEFAULT '',
	ProcTime time NOT NULL DEFAULT '00:00:00',
	ProcTimeEnd time NOT NULL DEFAULT '00:00:00',
	DateTStamp timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,
	Prognosis bigint NOT NULL DEFAULT 0,
	DrugUnit tinyint NOT NULL DEFAULT 0,
	DrugQty float NOT NULL DEFAULT 0,
	UnitQtyType tinyint NOT NULL DEFAULT 0,
	StatementNum bigint NOT NULL DEFAULT 0,
	BillingNote text NOT NULL DEFAULT '',
	RepeatChargeNum bigint NOT NULL DEFAULT 0,
	DiagnosticCode2 varchar(255) NOT NULL DEFAULT '',
	DiagnosticCode3 varchar(255) NOT NULL DEFAULT '',
	DiagnosticCode4 varchar(255) NOT NULL DEFAULT '',
	Discount double NOT NULL DEFAULT 0,
	SnomedBodySite varchar(255) NOT NULL DEFAULT '',
	ProvOrderOverride bigint NOT NULL DEFAULT 0,
	IcdVersion tinyint unsigned NOT NULL DEFAULT 0,
	SecUserNumEntry bigint NOT NULL DEFAULT 0,
	SecDateEntry datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateComplete datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	OrderingReferralNum bigint NOT NULL DEFAULT 0,
	Note text NOT NULL DEFAULT '',
	UserNum bigint NOT NULL DEFAULT 0,
	Signature text NOT NULL DEFAULT '',
	TaxAmt double NOT NULL DEFAULT 0,
	IsPrincDiag tinyint NOT NULL DEFAULT 0,
	HideGraphics tinyint NOT NULL DEFAULT 0,
	IsLocked tinyint NOT NULL DEFAULT 0,
	IsDateProsthEst tinyint NOT NULL DEFAULT 0,
	IsCpoe tinyint NOT NULL DEFAULT 0,
	SigIsTopaz tinyint NOT NULL DEFAULT 0,
	IsAdditional tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS procedurecode (
	CodeNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ProcCode varchar(255) NOT NULL DEFAULT '',
	Descript text NOT NULL DEFAULT '',
	ProcCat bigint NOT NULL DEFAULT 0,
	BaseUnits int NOT NULL DEFAULT 0,
	MedicalCode varchar(255) NOT NULL DEFAULT '',
	RevenueCodeDefault varchar(255) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS providererx (
	ProviderErxNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	NationalProviderID varchar(255) NOT NULL DEFAULT '',
	IsIdentifyProofed tinyint NOT NULL DEFAULT 0,
	IsSentToHq tinyint NOT NULL DEFAULT 0,
	IsEpcs tinyint NOT NULL DEFAULT 0,
	UserId varchar(255) NOT NULL DEFAULT '',
	AccountId varchar(255) NOT NULL DEFAULT '',
	RegistrationKeyNum bigint NOT NULL DEFAULT 0,
	IsEnabled tinyint NOT NULL DEFAULT 0,
	ErxType tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS recall (
	RecallNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	DateDue datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateScheduled datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	IsDisabled tinyint NOT NULL DEFAULT 0,
	RescheduleDate datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	RecallDateTime datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DueDate datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	Dateduedate datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateDueCalc datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	IsWebSchedNew tinyint NOT NULL DEFAULT 0,
	RecallTriggerNum bigint NOT NULL DEFAULT 0,
	ClinicNum bigint NOT NULL DEFAULT 0,
	Note text NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS reseller (
	ResellerNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	UserName varchar(255) NOT NULL DEFAULT '',
	ResellerPassword varchar(255) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS resellerservice (
	ResellerServiceNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ResellerNum bigint NOT NULL DEFAULT 0,
	CodeNum bigint NOT NULL DEFAULT 0,
	Fee double NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS rxpat (
	RxNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	RxDate datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	Drug varchar(255) NOT NULL DEFAULT '',
	Sig text NOT NULL DEFAULT '',
	Disp varchar(255) NOT NULL DEFAULT '',
	Refills varchar(255) NOT NULL DEFAULT '',
	ProvNum bigint NOT NULL DEFAULT 0,
	Notes text NOT NULL DEFAULT '',
	PharmacyNum bigint NOT NULL DEFAULT 0,
	IsControlled tinyint NOT NULL DEFAULT 0,
	DateTStamp timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,
	RxCui bigint NOT NULL DEFAULT 0,
	DosageCode varchar(255) NOT NULL DEFAULT '',
	ErxGuid varchar(255) NOT NULL DEFAULT '',
	IsErxOld tinyint NOT NULL DEFAULT 0,
	ErxPharmacyInfo varchar(255) NOT NULL DEFAULT '',
	IsProcRequired tinyint NOT NULL DEFAULT 0,
	ProcNum bigint NOT NULL DEFAULT 0,
	DaysOfSupply double NOT NULL DEFAULT 0,
	PatientInstruction varchar(255) NOT NULL DEFAULT '',
	ClinicNum bigint NOT NULL DEFAULT 0,
	SendStatus tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS schedule (
	ScheduleNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	SchedDate datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	StartTime time NOT NULL DEFAULT '00:00:00',
	StopTime time NOT NULL DEFAULT '00:00:00',
	ProvNum bigint NOT NULL DEFAULT 0,
	SchedType tinyint NOT NULL DEFAULT 0,
	BlockoutType bigint NOT NULL DEFAULT 0,
	Note text NOT NULL DEFAULT '',
	ClinicNum bigint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS sheetdef (
	SheetDefNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Description varchar(255) NOT NULL DEFAULT '',
	SheetType tinyint NOT NULL DEFAULT 0,
	FontSize float NOT NULL DEFAULT 0,
	FontName varchar(255) NOT NULL DEFAULT '',
	Width int NOT NULL DEFAULT 0,
	Height int NOT NULL DEFAULT 0,
	IsLandscape tinyint NOT NULL DEFAULT 0,
	PageCount int NOT NULL DEFAULT 0,
	IsMultiPage tinyint NOT NULL DEFAULT 0,
	BypassGlobalLock tinyint NOT NULL DEFAULT 0,
	HasMobileLayout tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS sheetfield (
	SheetFieldNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	SheetNum bigint NOT NULL DEFAULT 0,
	FieldType tinyint NOT NULL DEFAULT 0,
	FieldName varchar(255) NOT NULL DEFAULT '',
	FieldValue text NOT NULL DEFAULT '',
	FontSize float NOT NULL DEFAULT 0,
	FontName varchar(255) NOT NULL DEFAULT '',
	FontIsBold tinyint NOT NULL DEFAULT 0,
	XPos int NOT NULL DEFAULT 0,
	YPos int NOT NULL DEFAULT 0,
	Width int NOT NULL DEFAULT 0,
	Height int NOT NULL DEFAULT 0,
	GrowthBehavior tinyint NOT NULL DEFAULT 0,
	RadioButtonValue text NOT NULL DEFAULT '',
	RadioButtonGroup varchar(255) NOT NULL DEFAULT '',
	IsRequired tinyint NOT NULL DEFAULT 0,
	TabOrder int NOT NULL DEFAULT 0,
	ReportableName varchar(255) NOT NULL DEFAULT '',
	TextAlign tinyint NOT NULL DEFAULT 0,
	IsLocked tinyint NOT NULL DEFAULT 0,
	ItemColor int NOT NULL DEFAULT 0,
	SigKey varchar(255) NOT NULL DEFAULT '',
	DateTimeSig datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	TabOrderMobile int NOT NULL DEFAULT 0,
	UiLabelMobile varchar(255) NOT NULL DEFAULT '',
	UiLabelMobileRadioButton varchar(255) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS sheetfielddef (
	SheetFieldDefNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	SheetDefNum bigint NOT NULL DEFAULT 0,
	FieldType tinyint NOT NULL DEFAULT 0,
	FieldName varchar(255) NOT NULL DEFAULT '',
	FieldValue text NOT NULL DEFAULT '',
	FontSize float NOT NULL DEFAULT 0,
	FontName varchar(255) NOT NULL DEFAULT '',
	FontIsBold tinyint NOT NULL DEFAULT 0,
	XPos int NOT NULL DEFAULT 0,
	YPos int NOT NULL DEFAULT 0,
	Width int NOT NULL DEFAULT 0,
	Height int NOT NULL DEFAULT 0,
	GrowthBehavior tinyint NOT NULL DEFAULT 0,
	RadioButtonValue text NOT NULL DEFAULT '',
	RadioButtonGroup varchar(255) NOT NULL DEFAULT '',
	IsRequired tinyint NOT NULL DEFAULT 0,
	ImageData text NOT NULL DEFAULT '',
	TabOrder int NOT NULL DEFAULT 0,
	ReportableName varchar(255) NOT NULL DEFAULT '',
	TextAlign tinyint NOT NULL DEFAULT 0,
	IsPaymentOption tinyint NOT NULL DEFAULT 0,
	IsLocked tinyint NOT NULL DEFAULT 0,
	ItemColor int NOT NULL DEFAULT 0,
	TabOrderMobile int NOT NULL DEFAULT 0,
	UiLabelMobile varchar(255) NOT NULL DEFAULT '',
	UiLabelMobileRadioButton varchar(255) NOT NULL DEFAULT '',
	LayoutMode tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS smsfrommobile (
	SmsFromMobileNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	ClinicNum bigint NOT NULL DEFAULT 0,
	CommlogNum bigint NOT NULL DEFAULT 0,
	MsgText text NOT NULL DEFAULT '',
	DateTimeReceived datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	SmsPhoneNumber varchar(255) NOT NULL DEFAULT '',
	MobilePhoneNumber varchar(255) NOT NULL DEFAULT '',
	MsgPart int NOT NULL DEFAULT 0,
	MsgTotal int NOT NULL DEFAULT 0,
	MsgRefID varchar(255) NOT NULL DEFAULT '',
	SmsStatus tinyint NOT NULL DEFAULT 0,
	Flags varchar(255) NOT NULL DEFAULT '',
	IsHidden tinyint NOT NULL DEFAULT 0,
	MatchCount int NOT NULL DEFAULT 0,
	GuidMessage varchar(255) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS smsphone (
	SmsPhoneNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ClinicNum bigint NOT NULL DEFAULT 0,
	PhoneNumber varchar(255) NOT NULL DEFAULT '',
	DateTimeActive datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeInactive datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	InactiveCode varchar(255) NOT NULL DEFAULT '',
	CountryCode varchar(255) NOT NULL DEFAULT '',
	IsPrimary tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS smstomobile (
	SmsToMobileNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	GuidMessage varchar(255) NOT NULL DEFAULT '',
	GuidBatch varchar(255) NOT NULL DEFAULT '',
	SmsPhoneNumber varchar(255) NOT NULL DEFAULT '',
	MobilePhoneNumber varchar(255) NOT NULL DEFAULT '',
	IsTimeSensitive tinyint NOT NULL DEFAULT 0,
	MsgType tinyint NOT NULL DEFAULT 0,
	MsgText text NOT NULL DEFAULT '',
	SmsStatus tinyint NOT NULL DEFAULT 0,
	MsgParts int NOT NULL DEFAULT 0,
	MsgChargeUSD float NOT NULL DEFAULT 0,
	ClinicNum bigint NOT NULL DEFAULT 0,
	CustErrorText text NOT NULL DEFAULT '',
	DateTimeSent datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeTerminated datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	IsHidden tinyint NOT NULL DEFAULT 0,
	MsgDiscountUSD float NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS treatplan (
	TreatPlanNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	DateTP datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	Heading varchar(255) NOT NULL DEFAULT '',
	Note text NOT NULL DEFAULT '',
	Signature text NOT NULL DEFAULT '',
	SigIsTopaz tinyint NOT NULL DEFAULT 0,
	ResponsParty bigint NOT NULL DEFAULT 0,
	DocNum bigint NOT NULL DEFAULT 0,
	TPStatus tinyint NOT NULL DEFAULT 0,
	SecUserNumEntry bigint NOT NULL DEFAULT 0,
	SecDateEntry datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	SecDateTEdit datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	UserNumPresenter bigint NOT NULL DEFAULT 0,
	TPType tinyint NOT NULL DEFAULT 0,
	SignaturePractice varchar(255) NOT NULL DEFAULT '',
	DateTSigned datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTPracticeSigned datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	SignatureText text NOT NULL DEFAULT '',
	SignaturePracticeText text NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS signalod (
	SignalNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	IType int NOT NULL DEFAULT 0,
	SigDateTime datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
);
CREATE TABLE IF NOT EXISTS apievent (
	ApiEventNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	EndPointUrl varchar(255) NOT NULL DEFAULT '',
	EventJson text NOT NULL DEFAULT '',
	DateTimeFired datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
);
CREATE TABLE IF NOT EXISTS xwebresponse (
	XWebResponseNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	ProvNum bigint NOT NULL DEFAULT 0,
	ClinicNum bigint NOT NULL DEFAULT 0,
	PaymentNum bigint NOT NULL DEFAULT 0,
	DateTEntry datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTUpdate datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	TransactionStatus tinyint NOT NULL DEFAULT 0,
	ResponseCode int NOT NULL DEFAULT 0,
	XWebResponseCode varchar(255) NOT NULL DEFAULT '',
	ResponseDescription varchar(255) NOT NULL DEFAULT '',
	OTK varchar(255) NOT NULL DEFAULT '',
	HpfUrl text NOT NULL DEFAULT '',
	HpfExpiration datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	TransactionID varchar(255) NOT NULL DEFAULT '',
	TransactionType varchar(255) NOT NULL DEFAULT '',
	Alias varchar(255) NOT NULL DEFAULT '',
	CardType varchar(255) NOT NULL DEFAULT '',
	CardBrand varchar(255) NOT NULL DEFAULT '',
	CardBrandShort varchar(255) NOT NULL DEFAULT '',
	MaskedAcctNum varchar(255) NOT NULL DEFAULT '',
	Amount double NOT NULL DEFAULT 0,
	ApprovalCode varchar(255) NOT NULL DEFAULT '',
	CardCodeResponse varchar(255) NOT NULL DEFAULT '',
	ReceiptID int NOT NULL DEFAULT 0,
	ExpDate varchar(255) NOT NULL DEFAULT '',
	EntryMethod varchar(255) NOT NULL DEFAULT '',
	ProcessorResponse varchar(255) NOT NULL DEFAULT '',
	BatchNum int NOT NULL DEFAULT 0,
	BatchAmount double NOT NULL DEFAULT 0,
	AccountExpirationDate date NOT NULL DEFAULT '0001-01-01',
	DebugError text NOT NULL DEFAULT '',
	PayNote text NOT NULL DEFAULT '',
	CCSource tinyint NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS creditcard (
	CreditCardNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	CCNumberMasked varchar(255) NOT NULL DEFAULT '',
	CCExpiration date NOT NULL DEFAULT '0001-01-01',
	XChargeToken varchar(255) NOT NULL DEFAULT '',
	PayConnectToken varchar(255) NOT NULL DEFAULT '',
	ClinicNum bigint NOT NULL DEFAULT 0,
	CCSource tinyint NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS payment (
	PayNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PayDate date NOT NULL DEFAULT '0001-01-01',
	PayAmt double NOT NULL DEFAULT 0,
	PayNote text NOT NULL DEFAULT '',
	PatNum bigint NOT NULL DEFAULT 0,
	ClinicNum bigint NOT NULL DEFAULT 0,
	Receipt text NOT NULL DEFAULT '',
	PaymentSource tinyint NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS paysplit (
	SplitNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	SplitAmt double NOT NULL DEFAULT 0,
	PatNum bigint NOT NULL DEFAULT 0,
	DatePay date NOT NULL DEFAULT '0001-01-01',
	PayNum bigint NOT NULL DEFAULT 0,
	ProvNum bigint NOT NULL DEFAULT 0,
	ClinicNum bigint NOT NULL DEFAULT 0,
	KeepTrack tinyint NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS webschedrecall (
	WebSchedRecallNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	RecallNum bigint NOT NULL DEFAULT 0,
	PatNum bigint NOT NULL DEFAULT 0,
	MsgTextToMobile text NOT NULL DEFAULT '',
	EmailText text NOT NULL DEFAULT '',
	DateTimeEntry datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	ApptNum bigint NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS clinicpref (
	ClinicPrefNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ClinicNum bigint NOT NULL DEFAULT 0,
	PrefName varchar(255) NOT NULL DEFAULT '',
	ValueString text NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS mobileappdevice (
	MobileAppDeviceNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ClinicNum bigint NOT NULL DEFAULT 0,
	DeviceName varchar(255) NOT NULL DEFAULT '',
	UniqueID varchar(255) NOT NULL DEFAULT '',
	IsAllowed tinyint NOT NULL DEFAULT 0,
	LastAttempt datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	LastLogin datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS pharmacy (
	PharmacyNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	StoreName varchar(255) NOT NULL DEFAULT '',
	Phone varchar(255) NOT NULL DEFAULT '',
	Fax varchar(255) NOT NULL DEFAULT '',
	Address varchar(255) NOT NULL DEFAULT '',
	City varchar(255) NOT NULL DEFAULT '',
	State varchar(255) NOT NULL DEFAULT '',
	Zip varchar(255) NOT NULL DEFAULT '',
	Note text NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS pharmclinic (
	PharmClinicNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PharmacyNum bigint NOT NULL DEFAULT 0,
	ClinicNum bigint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS userod (
	UserNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	UserName varchar(255) NOT NULL DEFAULT '',
	ProvNum bigint NOT NULL DEFAULT 0,
	Password varchar(255) NOT NULL DEFAULT '',
	ClinicNum bigint NOT NULL DEFAULT 0,
	IsHidden tinyint NOT NULL DEFAULT 0,
	ClinicIsRestricted tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS alertitem (
	AlertItemNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ClinicNum bigint NOT NULL DEFAULT 0,
	Description varchar(2000) NOT NULL DEFAULT '',
	Type tinyint NOT NULL DEFAULT 0,
	Severity tinyint NOT NULL DEFAULT 0,
	Actions tinyint NOT NULL DEFAULT 0,
	FormToOpen tinyint NOT NULL DEFAULT 0,
	FKey bigint NOT NULL DEFAULT 0,
	ItemValue varchar(4000) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS securitylog (
	SecurityLogNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PermType smallint NOT NULL DEFAULT 0,
	UserNum bigint NOT NULL DEFAULT 0,
	LogDateTime datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	LogText text NOT NULL DEFAULT '',
	PatNum bigint NOT NULL DEFAULT 0,
	CompName varchar(255) NOT NULL DEFAULT '',
	FKey bigint NOT NULL DEFAULT 0,
	LogSource tinyint NOT NULL DEFAULT 0,
	DateTPrevious datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
);
CREATE TABLE IF NOT EXISTS languageforeign (
	LanguageForeignNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ClassType text NOT NULL DEFAULT '',
	English text NOT NULL DEFAULT '',
	Culture varchar(255) NOT NULL DEFAULT '',
	Translation text NOT NULL DEFAULT '',
	Comments text NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS userclinic (
	UserClinicNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	UserNum bigint NOT NULL DEFAULT 0,
	ClinicNum bigint NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS hl7def (
	HL7DefNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Description varchar(255) NOT NULL DEFAULT '',
	IsEnabled tinyint NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS hl7msg (
	HL7MsgNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	HL7Status int NOT NULL DEFAULT 0,
	MsgText mediumtext NOT NULL DEFAULT '',
	AptNum bigint NOT NULL DEFAULT 0,
	PatNum bigint NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS userweb (
	UserWebNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	FKey bigint NOT NULL DEFAULT 0,
	FKeyType tinyint NOT NULL DEFAULT 0,
	UserName varchar(255) NOT NULL DEFAULT '',
	PasswordHash varchar(255) NOT NULL DEFAULT '',
	PasswordResetCode varchar(255) NOT NULL DEFAULT '',
	RequireUserNameChange tinyint NOT NULL DEFAULT 0,
	RequirePasswordChange tinyint NOT NULL DEFAULT 0,
	DateTimeLastLogin datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
);
CREATE TABLE IF NOT EXISTS program (
	ProgramNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ProgName varchar(100) NOT NULL DEFAULT '',
	Enabled tinyint NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS programproperty (
	ProgramPropertyNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ProgramNum bigint NOT NULL DEFAULT 0,
	PropertyDesc varchar(255) NOT NULL DEFAULT '',
	PropertyValue text NOT NULL DEFAULT '',
	ClinicNum bigint NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS emailaddress (
	EmailAddressNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	SMTPserver varchar(255) NOT NULL DEFAULT '',
	ServerPort int NOT NULL DEFAULT 0,
	UseSSL tinyint NOT NULL DEFAULT 0,
	EmailUsername varchar(255) NOT NULL DEFAULT '',
	EmailPassword varchar(255) NOT NULL DEFAULT '',
	SenderAddress varchar(255) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS referral (
	ReferralNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	LName varchar(100) NOT NULL DEFAULT '',
	FName varchar(100) NOT NULL DEFAULT '',
	EMail varchar(255) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS refattach (
	RefAttachNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ReferralNum bigint NOT NULL DEFAULT 0,
	PatNum bigint NOT NULL DEFAULT 0,
	ItemOrder int NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS statement (
	StatementNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	DateSent date NOT NULL DEFAULT '0001-01-01',
	IsSent tinyint NOT NULL DEFAULT 0,
	DocNum bigint NOT NULL DEFAULT 0,
	Note text NOT NULL DEFAULT '',
	BalTotal double NOT NULL DEFAULT 0,
	InsEst double NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS fhirsubscription (
	FHIRSubscriptionNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Criteria varchar(255) NOT NULL DEFAULT '',
	Reason varchar(255) NOT NULL DEFAULT '',
	SubStatus tinyint NOT NULL DEFAULT 0,
	ErrorNote text NOT NULL DEFAULT '',
	ChannelType tinyint NOT NULL DEFAULT 0,
	ChannelEndpoint varchar(255) NOT NULL DEFAULT '',
	ChannelPayLoad varchar(255) NOT NULL DEFAULT '',
	ChannelHeader varchar(255) NOT NULL DEFAULT '',
	DateEnd datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	APIKeyHash varchar(255) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS fhircontactpoint (
	FHIRContactPointNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	FHIRSubscriptionNum bigint NOT NULL DEFAULT 0,
	ContactSystem tinyint NOT NULL DEFAULT 0,
	ContactValue varchar(255) NOT NULL DEFAULT '',
	ContactUse tinyint NOT NULL DEFAULT 0,
	ItemOrder int NOT NULL DEFAULT 0,
	DateStart date NOT NULL DEFAULT '0001-01-01',
	DateEnd date NOT NULL DEFAULT '0001-01-01'
);
CREATE TABLE IF NOT EXISTS fhirsubscriptionstatusexpander (
	SubStatus tinyint NOT NULL DEFAULT 0,
	value int NOT NULL DEFAULT 0,
	code varchar(255) NOT NULL DEFAULT ''
);
INSERT INTO fhirsubscriptionstatusexpander (SubStatus,value,code) SELECT 0,1,'active' FROM DUAL
	WHERE NOT EXISTS (SELECT * FROM fhirsubscriptionstatusexpander WHERE SubStatus=0);
CREATE TABLE IF NOT EXISTS procnote (
	ProcNoteNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ProcNum bigint NOT NULL DEFAULT 0,
	EntryDateTime datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	Note text NOT NULL DEFAULT '',
	IsDeleted tinyint NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS histappointment (
	HistApptNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	HistApptAction tinyint NOT NULL DEFAULT 0,
	AptNum bigint NOT NULL DEFAULT 0,
	PatNum bigint NOT NULL DEFAULT 0,
	AptStatus tinyint NOT NULL DEFAULT 0,
	Pattern text NOT NULL DEFAULT '',
	Confirmed bigint NOT NULL DEFAULT 0,
	Op bigint NOT NULL DEFAULT 0,
	Op2 bigint NOT NULL DEFAULT 0,
	ProvNum bigint NOT NULL DEFAULT 0,
	ProvHyg bigint NOT NULL DEFAULT 0,
	AptDateTime datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	IsNewPatient tinyint NOT NULL DEFAULT 0,
	ProcDescript text NOT NULL DEFAULT '',
	Note text NOT NULL DEFAULT '',
	ClinicNum bigint NOT NULL DEFAULT 0,
	IsHygiene tinyint NOT NULL DEFAULT 0,
	Priority tinyint NOT NULL DEFAULT 0,
	DateTStamp datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeArrived datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeDismissed datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeAskedToArrive datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS snomed (
	SnomedNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	SnomedCode varchar(255) NOT NULL DEFAULT '',
	Description varchar(255) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS icd10 (
	Icd10Num bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Icd10Code varchar(255) NOT NULL DEFAULT '',
	Description varchar(255) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS icd9 (
	ICD9Num bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ICD9Code varchar(255) NOT NULL DEFAULT '',
	Description varchar(255) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS rxnorm (
	RxNormNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	RxCui varchar(255) NOT NULL DEFAULT '',
	Description text NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS fee (
	FeeNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Amount double NOT NULL DEFAULT 0,
	FeeSched bigint NOT NULL DEFAULT 0,
	CodeNum bigint NOT NULL DEFAULT 0,
	ClinicNum bigint NOT NULL DEFAULT 0,
	ProvNum bigint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS benefit (
	BenefitNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PlanNum bigint NOT NULL DEFAULT 0,
	PatPlanNum bigint NOT NULL DEFAULT 0,
	CodeNum bigint NOT NULL DEFAULT 0,
	BenefitType tinyint NOT NULL DEFAULT 0,
	Percent int NOT NULL DEFAULT 0,
	MonetaryAmt double NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS claimproc (
	ClaimProcNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ProcNum bigint NOT NULL DEFAULT 0,
	PatNum bigint NOT NULL DEFAULT 0,
	ProvNum bigint NOT NULL DEFAULT 0,
	ClinicNum bigint NOT NULL DEFAULT 0,
	PlanNum bigint NOT NULL DEFAULT 0,
	InsSubNum bigint NOT NULL DEFAULT 0,
	Status tinyint NOT NULL DEFAULT 0,
	ProcDate date NOT NULL DEFAULT '0001-01-01',
	FeeBilled double NOT NULL DEFAULT 0,
	InsEstTotal double NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS procgroupitem (
	ProcGroupItemNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ProcNum bigint NOT NULL DEFAULT 0,
	GroupNum bigint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS repeatcharge (
	RepeatChargeNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	ProcCode varchar(15) NOT NULL DEFAULT '',
	ChargeAmt double NOT NULL DEFAULT 0,
	ChargeAmtAlt double NOT NULL DEFAULT -1,
	DateStart date NOT NULL DEFAULT '0001-01-01',
	DateStop date NOT NULL DEFAULT '0001-01-01',
	IsEnabled tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS webpayment (
	WebPaymentNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	RegistrationKeyNum bigint NOT NULL DEFAULT 0,
	DateTimeTransmit datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeExpired datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
);
CREATE TABLE IF NOT EXISTS emailmessage (
	EmailMessageNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	ToAddress text NOT NULL DEFAULT '',
	FromAddress text NOT NULL DEFAULT '',
	Subject text NOT NULL DEFAULT '',
	BodyText longtext NOT NULL DEFAULT '',
	MsgDateTime datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	SentOrReceived tinyint NOT NULL DEFAULT 0,
	RecipientAddress varchar(255) NOT NULL DEFAULT '',
	RawEmailIn longtext NOT NULL DEFAULT '',
	ProvNumWebMail bigint NOT NULL DEFAULT 0,
	PatNumSubj bigint NOT NULL DEFAULT 0,
	CcAddress text NOT NULL DEFAULT '',
	BccAddress text NOT NULL DEFAULT '',
	HideIn tinyint NOT NULL DEFAULT 0,
	AptNum bigint NOT NULL DEFAULT 0,
	UserNum bigint NOT NULL DEFAULT 0,
	IsHtml tinyint NOT NULL DEFAULT 0,
	HtmlText longtext NOT NULL DEFAULT '',
	AreImagesDownloaded tinyint NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS ehrmeasureevent (
	EhrMeasureEventNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	DateTEvent datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	EventType tinyint NOT NULL DEFAULT 0,
	PatNum bigint NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS registrationkey (
	RegistrationKeyNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	RegKey varchar(255) NOT NULL DEFAULT '',
	Note varchar(255) NOT NULL DEFAULT '',
	DateStarted date NOT NULL DEFAULT '0001-01-01',
	DateDisabled date NOT NULL DEFAULT '0001-01-01',
	DateEnded date NOT NULL DEFAULT '0001-01-01',
	IsForeign tinyint NOT NULL DEFAULT 0,
	UsesServerVersion tinyint NOT NULL DEFAULT 0,
	IsFreeVersion tinyint NOT NULL DEFAULT 0,
	IsOnlyForTesting tinyint NOT NULL DEFAULT 0,
	VotesAllotted int NOT NULL DEFAULT 0,
	IsResellerCustomer tinyint NOT NULL DEFAULT 0,
	HasEarlyAccess tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS apptreminderrule (
	ApptReminderRuleNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	TypeCur tinyint NOT NULL DEFAULT 0,
	TSPrior time NOT NULL DEFAULT '00:00:00',
	ClinicNum bigint NOT NULL DEFAULT 0,
	TemplateSMS text NOT NULL DEFAULT '',
	TemplateEmailSubject text NOT NULL DEFAULT '',
	TemplateEmail text NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS apptremindersent (
	ApptReminderSentNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ApptNum bigint NOT NULL DEFAULT 0,
	ApptDateTime datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	ApptReminderRuleNum bigint NOT NULL DEFAULT 0,
	PatNum bigint NOT NULL DEFAULT 0,
	ClinicNum bigint NOT NULL DEFAULT 0,
	TSPrior time NOT NULL DEFAULT '00:00:00',
	IsSmsSent tinyint NOT NULL DEFAULT 0,
	IsEmailSent tinyint NOT NULL DEFAULT 0,
	DateTimeSent datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
) DEFAULT CHARSET=utf8mb4;
-- HQ's own office database (PrefName.IsODHQ) also holds the eService signals and who gets them by email (ErrorAlertSubscribers).
CREATE TABLE IF NOT EXISTS eservicesignalhq (
	EServiceSignalHQNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	CustPatNum bigint NOT NULL DEFAULT 0,
	ServiceCode int NOT NULL DEFAULT 0,
	ReasonCategory int NOT NULL DEFAULT 0,
	ReasonCode int NOT NULL DEFAULT 0,
	Severity int NOT NULL DEFAULT 0,
	Description varchar(255) NOT NULL DEFAULT '',
	SigDateTime datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	Tag varchar(255) NOT NULL DEFAULT '',
	IsProcessed tinyint NOT NULL DEFAULT 0,
	DateTimeErrorEmailSent datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	RegistrationKeyNum bigint NOT NULL DEFAULT 0,
	DateTimeTransmit datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeExpired datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS erroralertsubscriber (
	ErrorAlertSubscriberNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	SubscriberName varchar(255) NOT NULL,
	SubscriberEmail varchar(255) NOT NULL,
	SeverityLevel int NOT NULL
);
CREATE TABLE IF NOT EXISTS erroralertsubscription (
	ErrorAlertSubscriptionNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ErrorAlertSubscriberNum bigint NOT NULL,
	BroadcasterErrorCode int NOT NULL
);
CREATE TABLE IF NOT EXISTS webhostsynch (
	WebHostSynchNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	FKey bigint NOT NULL DEFAULT 0,
	FKeyType tinyint NOT NULL DEFAULT 0,
	IsAssociated tinyint NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS userodpref (
	UserOdPrefNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	UserNum bigint NOT NULL DEFAULT 0,
	Fkey bigint NOT NULL DEFAULT 0,
	FkeyType tinyint NOT NULL DEFAULT 0,
	ValueString text NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS deflink (
	DefLinkNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	DefNum bigint NOT NULL DEFAULT 0,
	FKey bigint NOT NULL DEFAULT 0,
	LinkType tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS commlog (
	CommlogNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	CommDateTime datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	CommType bigint NOT NULL DEFAULT 0,
	Note text NOT NULL DEFAULT '',
	Mode_ tinyint NOT NULL DEFAULT 0,
	SentOrReceived tinyint NOT NULL DEFAULT 0,
	UserNum bigint NOT NULL DEFAULT 0,
	DateTimeEnd datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	CommSource tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS recalltrigger (
	RecallTriggerNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	RecallTypeNum bigint NOT NULL DEFAULT 0,
	ItemOrder int NOT NULL DEFAULT 0,
	DoNotScheduleBefore int NOT NULL DEFAULT 0,
	DefaultInterval int NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS asapcomm (
	AsapCommNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	FKey bigint NOT NULL DEFAULT 0,
	FKeyType tinyint NOT NULL DEFAULT 0,
	ScheduleNum bigint NOT NULL DEFAULT 0,
	PatNum bigint NOT NULL DEFAULT 0,
	ClinicNum bigint NOT NULL DEFAULT 0,
	ShortGUID varchar(255) NOT NULL DEFAULT '',
	DateTimeEntry datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeExpire datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeSmsScheduled datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	SmsSendStatus tinyint NOT NULL DEFAULT 0,
	EmailSendStatus tinyint NOT NULL DEFAULT 0,
	DateTimeSmsSent datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeEmailSent datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	EmailMessageNum bigint NOT NULL DEFAULT 0,
	ResponseStatus tinyint NOT NULL DEFAULT 0,
	GuidMessageToMobile varchar(255) NOT NULL DEFAULT '',
	TemplateText text NOT NULL DEFAULT '',
	TemplateEmail text NOT NULL DEFAULT '',
	TemplateEmailSubj varchar(255) NOT NULL DEFAULT '',
	Note text NOT NULL DEFAULT '',
	Description varchar(255) NOT NULL DEFAULT '',
	DateTimeStart datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeStop datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS scheduleop (
	ScheduleOpNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ScheduleNum bigint NOT NULL DEFAULT 0,
	OperatoryNum bigint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS eservicesignup (
	EServiceSignupNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	CustPatNum bigint NOT NULL DEFAULT 0,
	RegistrationKeyNum bigint NOT NULL DEFAULT 0,
	ClinicNum bigint NOT NULL DEFAULT 0,
	SignupSource varchar(255) NOT NULL DEFAULT '',
	EService varchar(255) NOT NULL DEFAULT '',
	DateTimeStart datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeStop datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeEntry datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	Notes text NOT NULL,
	DateTimeStartZipwhip datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeStopZipwhip datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTStamp timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS displayreport (
	DisplayReportNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	InternalName varchar(255) NOT NULL DEFAULT '',
	Category tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

-- HQ's preferences, read by the reseller portal's listing on the eServices database (ResellerCustomerRPs)
CREATE TABLE IF NOT EXISTS preferencehq (
	PrefHQNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PrefName varchar(255) NOT NULL,
	ValueString text NOT NULL,
	Comments text NOT NULL
);

-- HQ's proxy instances, read on the eServices database by MonitoredServices' check of a proxy service (ProxyInstances.GetAll, GetLeastUsedProxyInstance)
CREATE TABLE IF NOT EXISTS proxyinstance (
	ProxyInstanceNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	MachineName varchar(255) NOT NULL,
	IsActive tinyint NOT NULL,
	IPImmortalListener varchar(255) NOT NULL,
	IPResponseListener varchar(255) NOT NULL,
	IPRequestListener varchar(255) NOT NULL,
	PortImmortalListener int NOT NULL,
	PortResponseListener int NOT NULL,
	PortRequestListener int NOT NULL,
	SocketTimeoutMS int NOT NULL,
	TransmissionTimeoutMS int NOT NULL,
	AckFrequencyMS int NOT NULL,
	KeepAliveFrequencyMS int NOT NULL,
	InitRequestThrottleMS int NOT NULL,
	DateTimeHeartbeat datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	ServiceName varchar(255) NOT NULL,
	ServiceDirectory varchar(255) NOT NULL,
	ProxyLoad int NOT NULL DEFAULT 0,
	MaximumLoad int NOT NULL DEFAULT 0,
	ProxyInstanceAction tinyint NOT NULL DEFAULT 0
);

-- IxneTec's members (IxneTecs): an email, its password hash or confirmation code, its patient and its login and reset times and counts in the last hour
CREATE TABLE IF NOT EXISTS emailcryopreservations (
	EmailCryopreservationNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Email varchar(255) NOT NULL DEFAULT '',
	Pass varchar(255) NOT NULL DEFAULT '',
	IsEmailConfirmed int NOT NULL DEFAULT 0,
	PassResetCode varchar(255) NOT NULL DEFAULT '',
	PassResetCodeExpireDate datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimePassReset datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeLoginAttempt datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	PassResetCount int NOT NULL DEFAULT 0,
	LoginAttemptCount int NOT NULL DEFAULT 0,
	DateTimeInsert datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	PatNum bigint NOT NULL DEFAULT 0,
	FromEmail date NOT NULL DEFAULT '0001-01-01',
	ToEmail date NOT NULL DEFAULT '0001-01-01'
) DEFAULT CHARSET=utf8mb4;

-- IxneTec's signed documents (attestation, HIPAA) of a member
CREATE TABLE IF NOT EXISTS ixnetecpreservation (
	DocNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	EmailCryopreservationNum bigint NOT NULL DEFAULT 0,
	PatNum bigint NOT NULL DEFAULT 0,
	DateTimeStart datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	Text text NOT NULL,
	DocType varchar(255) NOT NULL DEFAULT '',
	IsAttested tinyint NOT NULL DEFAULT 0,
	Signature text NOT NULL,
	FileName varchar(255) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;
