-- Tables of CalmeFen's own Crud classes in the RegKey database (ConnectionNames.RegKey).
CREATE TABLE IF NOT EXISTS eserviceclinic (
	EServiceClinicNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	CustPatNum bigint NOT NULL,
	RegistrationKeyNum bigint NOT NULL,
	ClinicNum bigint NOT NULL,
	ClinicTitle text NOT NULL,
	IsHidden tinyint NOT NULL,
	ItemOrder int NOT NULL
);

CREATE TABLE IF NOT EXISTS eservicefeature (
	EServiceFeatureNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	CustPatNum bigint NOT NULL,
	RegistrationKeyNum bigint NOT NULL,
	EService varchar(255) NOT NULL,
	Feature varchar(255) NOT NULL,
	FeatureStatus varchar(255) NOT NULL,
	DateTimeEntry datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTStamp timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,
	Tag text NOT NULL,
	Notes text NOT NULL
);

CREATE TABLE IF NOT EXISTS eservicesignd (
	EServiceSignalNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	RegistrationKeyNum bigint NOT NULL,
	PatNum bigint NOT NULL,
	RedactedType varchar(255) NOT NULL,
	`Signal` text NOT NULL,
	SigDateTime datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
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
	HasEarlyAccess tinyint NOT NULL DEFAULT 0,
	IsDoneDevComp tinyint NOT NULL DEFAULT 0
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
	DateTStamp timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,
	PatNum bigint NOT NULL DEFAULT 0,
	SuperFamily bigint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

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

