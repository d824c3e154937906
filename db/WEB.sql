-- Tables of CalmeFen's own Crud classes in the WEB database (ConnectionNames.WEB).
CREATE TABLE IF NOT EXISTS confirmationpending (
	ConfirmationPendingNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	RegistrationKeyNum bigint NOT NULL,
	ClinicNum bigint NOT NULL,
	IsForSms tinyint NOT NULL,
	IsForEmail tinyint NOT NULL,
	ApptNum bigint NOT NULL,
	PhonePat varchar(255) NOT NULL,
	DateTimeConfirmExpire datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	SecondsFromEntryToExpire int NOT NULL,
	ShortGUID varchar(255) NOT NULL,
	ConfirmCode varchar(255) NOT NULL,
	MsgTextToMobileTemplate text NOT NULL,
	MsgTextToMobile text NOT NULL,
	EmailSubjTemplate text NOT NULL,
	EmailSubj text NOT NULL,
	EmailTextTemplate text NOT NULL,
	EmailText text NOT NULL,
	DateTimeEntryHQ datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeRSVP datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	RSVPStatus int NOT NULL,
	ResponseDescript text NOT NULL,
	GuidMessageToMobile text NOT NULL
);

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

CREATE TABLE IF NOT EXISTS errorcodeseverity (
	ErrorCodeSeverityNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	BroadcasterErrorCode int NOT NULL,
	Severity int NOT NULL
);
-- The web forms of the offices (WebForms.cs): their sheet definitions, the sheets patients fill in, and a log.
CREATE TABLE IF NOT EXISTS sheetdef (
	SheetDefNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	DentalOfficeID bigint NOT NULL DEFAULT 0,
	Description varchar(255) NOT NULL DEFAULT '',
	IsWebForm tinyint NOT NULL DEFAULT 0,
	PatientForm tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS sheetfielddef (
	SheetFieldDefNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	SheetDefNum bigint NOT NULL DEFAULT 0,
	FieldType tinyint NOT NULL DEFAULT 0,
	FieldName varchar(255) NOT NULL DEFAULT '',
	FieldValue mediumtext NOT NULL DEFAULT '',
	ImageField varchar(255) NOT NULL DEFAULT '',
	Width int NOT NULL DEFAULT 0,
	Height int NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS signalod (
	SignalNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	DentalOfficeID bigint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS sheet (
	SheetNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PatNum bigint NOT NULL DEFAULT 0,
	SheetType varchar(255) NOT NULL DEFAULT '',
	InternalCheckS int NOT NULL DEFAULT 0,
	DateTimeSheet datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	FontSize float NOT NULL DEFAULT 0,
	Width int NOT NULL DEFAULT 0,
	Height int NOT NULL DEFAULT 0,
	Bounds int NOT NULL DEFAULT 0,
	IsLandscape tinyint NOT NULL DEFAULT 0,
	HasMobileLayout tinyint NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS sheetfield (
	SheetFieldNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	SheetNum bigint NOT NULL DEFAULT 0,
	FieldType tinyint NOT NULL DEFAULT 0,
	FieldName varchar(255) NOT NULL DEFAULT '',
	FieldValue mediumtext NOT NULL DEFAULT '',
	FontSize float NOT NULL DEFAULT 0,
	FontName varchar(255) NOT NULL DEFAULT '',
	FontIsBold tinyint NOT NULL DEFAULT 0,
	XPos int NOT NULL DEFAULT 0,
	YPos int NOT NULL DEFAULT 0,
	Width int NOT NULL DEFAULT 0,
	Height int NOT NULL DEFAULT 0,
	GrowthBehavior int NOT NULL DEFAULT 0,
	RadioButtonValue varchar(255) NOT NULL DEFAULT '',
	RadioButtonGroup varchar(255) NOT NULL DEFAULT '',
	IsRequired tinyint NOT NULL DEFAULT 0,
	TabOrder int NOT NULL DEFAULT 0,
	ReportableName varchar(255) NOT NULL DEFAULT '',
	TextAlign int NOT NULL DEFAULT 0,
	ItemColor int NOT NULL DEFAULT 0,
	TabOrderMobile int NOT NULL DEFAULT 0,
	UiLabelMobile varchar(255) NOT NULL DEFAULT '',
	UiLabelMobileRadioButton varchar(255) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS weblog (
	WebLogNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	DentalOfficeID bigint NOT NULL DEFAULT 0,
	SheetDefNumList text NOT NULL DEFAULT '',
	RawMessage text NOT NULL DEFAULT '',
	CreationDate datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	LogType varchar(255) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE IF NOT EXISTS confirmationarchive (
	ConfirmationArchiveNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	DateTimeArchive datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	ConfirmationTerminatedNum bigint NOT NULL DEFAULT 0,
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
