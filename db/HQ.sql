-- Tables of CalmeFen's own Crud classes in the HQ database (ConnectionNames.HQ).
CREATE TABLE IF NOT EXISTS econnectorstat (
	EConnectorStatNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	RegistrationKeyNum bigint NOT NULL,
	EConnectorStatStr text NOT NULL
);

CREATE TABLE IF NOT EXISTS smslogarchive (
	SMSLogArchiveNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	DateTimeArchive datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	SMSLogNum bigint NOT NULL,
	GuidMessage varchar(255) NOT NULL,
	DateTimeEntry datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	LogCode int NOT NULL,
	OriginatedFrom int NOT NULL,
	TagLong bigint NOT NULL,
	TagString text NOT NULL
);

CREATE TABLE IF NOT EXISTS sessiontoken (
	SessionTokenNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Token varchar(255) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS smsmtarchive (
	SMSMTArchiveNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	DateTimeArchive datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	SMSMTTerminatedNum bigint NOT NULL DEFAULT 0,
	GuidMessage varchar(255) NOT NULL DEFAULT '',
	GuidBatch varchar(255) NOT NULL DEFAULT '',
	CustPatNum bigint NOT NULL DEFAULT 0,
	ClinicNum bigint NOT NULL DEFAULT 0,
	IsTimeSensitive tinyint NOT NULL DEFAULT 0,
	MsgType int NOT NULL DEFAULT 0,
	CustSenderIP varchar(255) NOT NULL DEFAULT '',
	PhonePat varchar(255) NOT NULL DEFAULT '',
	PhoneProv varchar(255) NOT NULL DEFAULT '',
	MsgParts int NOT NULL DEFAULT 0,
	MsgCostEuro float NOT NULL DEFAULT 0,
	MsgChargeUSD float NOT NULL DEFAULT 0,
	DateTimeEntry datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeSendAttempt datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeTerminated datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	StatusCodeForSend int NOT NULL DEFAULT 0,
	StatusCodeForReceipt int NOT NULL DEFAULT 0,
	MsgStatusCust int NOT NULL DEFAULT 0,
	DebugError text NOT NULL,
	CustErrorText text NOT NULL,
	MsgDiscountUSD float NOT NULL DEFAULT 0,
	RegistrationKeyNum bigint NOT NULL DEFAULT 0,
	DateTimeTransmit datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeExpired datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS confirmationterminated (
	ConfirmationTerminatedNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ClinicNum bigint NOT NULL DEFAULT 0,
	IsForSms tinyint NOT NULL DEFAULT 0,
	IsForEmail tinyint NOT NULL DEFAULT 0,
	ApptNum bigint NOT NULL DEFAULT 0,
	PhonePat varchar(255) NOT NULL DEFAULT '',
	DateTimeConfirmExpire datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	SecondsFromEntryToExpire int NOT NULL DEFAULT 0,
	ShortGUID varchar(255) NOT NULL DEFAULT '',
	ConfirmCode varchar(255) NOT NULL DEFAULT '',
	MsgTextToMobileTemplate text NOT NULL DEFAULT '',
	MsgTextToMobile text NOT NULL DEFAULT '',
	DateTimePendingEntryHQ datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeRSVP datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	RSVPStatus int NOT NULL DEFAULT 0,
	ResponseDescript text NOT NULL DEFAULT '',
	GuidMessageToMobile text NOT NULL DEFAULT '',
	EmailSubjTemplate text NOT NULL DEFAULT '',
	EmailSubj text NOT NULL DEFAULT '',
	EmailTextTemplate text NOT NULL DEFAULT '',
	EmailText text NOT NULL DEFAULT '',
	GuidMessageFromMobile text NOT NULL DEFAULT '',
	DateTimeTerminatedEntryHQ datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	MsgTextFromMobile text NOT NULL DEFAULT '',
	RegistrationKeyNum bigint NOT NULL DEFAULT 0,
	DateTimeTransmit datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeExpired datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
) DEFAULT CHARSET=utf8mb4;


CREATE TABLE IF NOT EXISTS fhirapikey (
	FHIRAPIKeyNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	APIKey varchar(255) NOT NULL,
	RegistrationKeyNum bigint NOT NULL,
	RegistrationKey varchar(255) NOT NULL,
	FHIRDeveloperNum bigint NOT NULL,
	KeyStatus int NOT NULL,
	DateCreated date NOT NULL DEFAULT '0001-01-01',
	DateDisabled date NOT NULL DEFAULT '0001-01-01'
);

CREATE TABLE IF NOT EXISTS fhirapikeypermission (
	FHIRAPIKeyPermissionNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	FHIRAPIKeyNum bigint NOT NULL,
	Permission int NOT NULL
);

CREATE TABLE IF NOT EXISTS fhirdeveloper (
	FHIRDeveloperNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL,
	DeveloperName varchar(255) NOT NULL,
	Email varchar(255) NOT NULL,
	Phone varchar(255) NOT NULL,
	DateCreated date NOT NULL DEFAULT '0001-01-01'
);

CREATE TABLE IF NOT EXISTS eserviceaccount (
	EServiceAccountNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Guarantor bigint NOT NULL DEFAULT 0,
	IpAddress varchar(255) NOT NULL DEFAULT '',
	ListenerPort varchar(255) NOT NULL DEFAULT '',
	DateTimeLastHeartbeat datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	IsMobileWebEnabled tinyint NOT NULL DEFAULT 0,
	IsWebSchedEnabled tinyint NOT NULL DEFAULT 0,
	IsNexmoEnabled tinyint NOT NULL DEFAULT 0,
	IsPatientPortalEnabled tinyint NOT NULL DEFAULT 0,
	IsWebFormsEnabled tinyint NOT NULL DEFAULT 0,
	ProgramVersion varchar(255) NOT NULL DEFAULT '',
	ListenerType int NOT NULL DEFAULT 0,
	DateTimeLastHeartbeatProxy datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	IsConfirmationRequestEnabled tinyint NOT NULL DEFAULT 0,
	IsWebSchedNewPatApptEnabled tinyint NOT NULL DEFAULT 0,
	IsBundleEnabled tinyint NOT NULL DEFAULT 0,
	Legacy varchar(255) NOT NULL DEFAULT '',
	HasClinics varchar(255) NOT NULL DEFAULT '',
	IsResellerSoftwareOnlyEnabled tinyint NOT NULL DEFAULT 0,
	IsWebSchedAsapEnabled tinyint NOT NULL DEFAULT 0,
	ProxyInstanceNum bigint NOT NULL DEFAULT 0,
	Country varchar(255) NOT NULL DEFAULT '',
	MsgChargeUSDOverride float NOT NULL DEFAULT 0,
	SuperFamily bigint NOT NULL DEFAULT 0,
	DateTimeLastHeartbeatPortalInvites datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	IsEClipboardEnabled tinyint NOT NULL DEFAULT 0,
	RegistrationKeyNum bigint NOT NULL DEFAULT 0,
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

CREATE TABLE IF NOT EXISTS monitoredservice (
	MonitoredServiceNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ServiceName varchar(255) NOT NULL DEFAULT '',
	ServiceType varchar(255) NOT NULL DEFAULT '',
	CheckSource varchar(255) NOT NULL DEFAULT '',
	TroubleshootingSteps text NOT NULL,
	LastCheck datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	LastGoodCheck datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	WebPage varchar(255) NOT NULL DEFAULT '',
	MySQLServer varchar(255) NOT NULL DEFAULT '',
	MySQLDatabase varchar(255) NOT NULL DEFAULT '',
	MySQLUser varchar(255) NOT NULL DEFAULT '',
	MySQLPasswordObf varchar(255) NOT NULL DEFAULT '',
	Priority varchar(255) NOT NULL DEFAULT '',
	ResponsibleEmployee bigint NOT NULL DEFAULT 0,
	StatusUpdate text NOT NULL,
	StatusUpdateTime datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	ServiceIsActive tinyint NOT NULL DEFAULT 1
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS monitoredstatus (
	MonitoredStatuseNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	FKey bigint NOT NULL DEFAULT 0,
	FKeyType varchar(255) NOT NULL DEFAULT '',
	Status varchar(255) NOT NULL DEFAULT '',
	StatusCode int NOT NULL DEFAULT 0,
	ErrorDesc text NOT NULL,
	DateTimeStatus datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS employeecontact (
	EmployeeContactNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Name varchar(255) NOT NULL DEFAULT '',
	PhoneNumber varchar(255) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;
