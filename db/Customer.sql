-- Tables of CalmeFen's own Crud classes in the Customer database (ConnectionNames.Customer).
CREATE TABLE IF NOT EXISTS eserviceversion (
	EServiceVersionNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	EService int NOT NULL,
	Version varchar(255) NOT NULL
);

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

CREATE TABLE IF NOT EXISTS mobileappclinic (
	MobileAppClinicNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	RegistrationKeyNum bigint NOT NULL,
	ClinicNum bigint NOT NULL,
	CustPatNum bigint NOT NULL,
	Username varchar(255) NOT NULL,
	PasswordHashed varchar(255) NOT NULL,
	ClinicToken varchar(255) NOT NULL,
	ClinicTokenExpiration date NOT NULL DEFAULT '0001-01-01',
	TwoFactorPhoneNumber varchar(255) NOT NULL,
	TwoFactorEmail varchar(255) NOT NULL,
	TwoFactorAuthCode varchar(255) NOT NULL,
	TwoFactorAuthCodeExpiration datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	NumberAuthCodeAttempts int NOT NULL,
	NumberLoginAttempts int NOT NULL,
	LastFailedLoginAttempt datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
);

CREATE TABLE IF NOT EXISTS preferencehq (
	PrefHQNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PrefName varchar(255) NOT NULL,
	ValueString text NOT NULL,
	Comments text NOT NULL
);

CREATE TABLE IF NOT EXISTS proxyconnectionattempt (
	ProxyConnectionAttemptNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	EConnectorIP varchar(255) NOT NULL,
	ProxyInstanceNum bigint NOT NULL,
	DateTimeAttempt datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
);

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

CREATE TABLE IF NOT EXISTS proxysummary (
	ProxySummaryNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ProxyInstanceNum varchar(255) NOT NULL,
	ConnectionSummary text NOT NULL
);

CREATE TABLE IF NOT EXISTS smsaccount (
	SMSAccountNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	RegistrationKeyNum bigint NOT NULL,
	CustPatNum bigint NOT NULL,
	DateTimeInitial datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateInactive datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	ReasonInactive varchar(255) NOT NULL
);

CREATE TABLE IF NOT EXISTS sms_clinic (
	SMSClinicNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	RegistrationKeyNum bigint NOT NULL,
	ClinicNum bigint NOT NULL,
	SmsMonthlyLimit float NOT NULL,
	CountryCode varchar(255) NOT NULL,
	DateTimeInitial datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeInactive datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	ReasonInactive text NOT NULL,
	MaxActiveVLNs int NOT NULL,
	SmsMonthlyUsage float NOT NULL,
	DateTimeUsageUpdated datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
);

CREATE TABLE IF NOT EXISTS smslog (
	SMSLogNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	GuidMessage varchar(255) NOT NULL,
	DateTimeEntry datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	LogCode int NOT NULL,
	OriginatedFrom int NOT NULL,
	TagLong bigint NOT NULL,
	TagString varchar(255) NOT NULL
);

CREATE TABLE IF NOT EXISTS shortguidlookup (
	ShortGuidLookupNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	RegistrationKeyNum bigint NOT NULL,
	ClinicNum bigint NOT NULL,
	EServiceCode varchar(255) NOT NULL,
	ShortGUID varchar(255) NOT NULL,
	DateTimeExpiration datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	Url varchar(255) NOT NULL
);

CREATE TABLE IF NOT EXISTS sms_clinic (
	SMSClinicNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	RegistrationKeyNum bigint NOT NULL,
	ClinicNum bigint NOT NULL,
	SmsMonthlyLimit float NOT NULL,
	CountryCode varchar(255) NOT NULL,
	DateTimeInitial datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeInactive datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	ReasonInactive text NOT NULL,
	MaxActiveVLNs int NOT NULL,
	SmsMonthlyUsage float NOT NULL,
	DateTimeUsageUpdated datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
);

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

CREATE TABLE IF NOT EXISTS definition (
	DefNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Category tinyint NOT NULL DEFAULT 0,
	ItemOrder int NOT NULL DEFAULT 0,
	ItemName varchar(255) NOT NULL DEFAULT '',
	ItemValue text NOT NULL DEFAULT '',
	ItemColor int NOT NULL DEFAULT 0,
	IsHidden tinyint NOT NULL DEFAULT 0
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


CREATE TABLE IF NOT EXISTS preference (
	PrefNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PrefName varchar(255) NOT NULL UNIQUE,
	ValueString text NOT NULL
);

CREATE TABLE IF NOT EXISTS userod (
	UserNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	UserName varchar(255) NOT NULL DEFAULT '',
	ProvNum bigint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS eserviceaccounthq (
	eServiceAccountNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	RegistrationKeyNum bigint NOT NULL DEFAULT 0,
	RegKey varchar(255) NOT NULL DEFAULT '',
	DateDisabled date NOT NULL DEFAULT '0001-01-01',
	DateTimeLastHeartbeatProxy datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeLastHeartbeatPortalInvites datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	ProgramVersion varchar(255) NOT NULL DEFAULT '',
	ProxyInstanceNum bigint NOT NULL DEFAULT 0
);

-- HQProxy reads HQ's accounts from eserviceaccounthq and writes their proxy instance, heartbeat and version back through EServiceAccounts (eserviceaccount).
CREATE OR REPLACE VIEW eserviceaccount AS SELECT * FROM eserviceaccounthq;

CREATE TABLE IF NOT EXISTS registrationkeyhq (
	RegistrationKeyNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	IsValid tinyint NOT NULL DEFAULT 0
);

-- HQ's eService signals, where HQProxy records its listeners' heartbeats and exits (EServiceSignalHQs).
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
	DateTimeExpired datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	Ignored tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;
