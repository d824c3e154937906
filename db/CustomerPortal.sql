-- Tables of CalmeFen's own Crud classes in the CustomerPortal database (ConnectionNames.CustomerPortal).
CREATE TABLE IF NOT EXISTS smsmounsent (
	SMSMOUnsentNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PhonePat varchar(255) NOT NULL,
	PhoneProv varchar(255) NOT NULL,
	Message text NOT NULL,
	DateTimeVendorSent datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeODRcv datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	MsgRefID varchar(255) NOT NULL,
	MsgPart int NOT NULL,
	MsgTotal int NOT NULL
);

CREATE TABLE IF NOT EXISTS smsmtsent (
	SMSMTSentNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	GuidMessage varchar(255) NOT NULL,
	GuidBatch varchar(255) NOT NULL,
	RegistrationKeyNum bigint NOT NULL,
	CustPatNum bigint NOT NULL,
	ClinicNum bigint NOT NULL,
	IsTimeSensitive tinyint NOT NULL,
	MsgType int NOT NULL,
	CustSenderIP varchar(255) NOT NULL,
	PhonePat varchar(255) NOT NULL,
	PhoneProv varchar(255) NOT NULL,
	MsgParts int NOT NULL,
	MsgCostEuro float NOT NULL,
	MsgChargeUSD float NOT NULL,
	DateTimeEntry datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeSendAttempt datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	MsgDiscountUSD float NOT NULL,
	MessageId varchar(255) NOT NULL
);

CREATE TABLE IF NOT EXISTS smsmtunsent (
	SMSMTUnsentNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	GuidMessage varchar(255) NOT NULL,
	GuidBatch varchar(255) NOT NULL,
	RegistrationKeyNum bigint NOT NULL,
	CustPatNum bigint NOT NULL,
	ClinicNum bigint NOT NULL,
	IsTimeSensitive tinyint NOT NULL,
	MsgType int NOT NULL,
	CustSenderIP varchar(255) NOT NULL,
	PhonePat varchar(255) NOT NULL,
	MsgText varchar(255) NOT NULL,
	DateTimeEntry datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeLastSendAttempt datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	RetryAttempts int NOT NULL,
	DebugError text NOT NULL
);

CREATE TABLE IF NOT EXISTS smsrate (
	SMSRateNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	VlnMonthlyCostEuro float NOT NULL,
	MsgCostEuro float NOT NULL,
	MsgChargeUSD float NOT NULL,
	ExchangeRateEuroToUS float NOT NULL,
	MsgSurchargeUSD float NOT NULL,
	CountryCode varchar(255) NOT NULL,
	IsFixedMsgCharge tinyint NOT NULL,
	IsSupported tinyint NOT NULL,
	DateTStamp timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,
	VlnMonthlyChargeUSD float NOT NULL,
	ZipwhipMonthlyChargeUSD float NOT NULL
);

CREATE TABLE IF NOT EXISTS transmission (
	TransmissionNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	RegistrationKeyNum bigint NOT NULL,
	TableType varchar(255) NOT NULL,
	FKeyNum bigint NOT NULL,
	TransmissionAttempts int NOT NULL,
	DateTimeEntry datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeNextRetry datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeExpiration datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	Tag text NOT NULL,
	Dto text NOT NULL
);

CREATE TABLE IF NOT EXISTS websched_reminder (
	WebSchedReminderNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	RegistrationKeyNum bigint NOT NULL,
	ClinicNum bigint NOT NULL,
	IsForSms tinyint NOT NULL,
	IsForEmail tinyint NOT NULL,
	RecallNum bigint NOT NULL,
	PhonePat varchar(255) NOT NULL,
	EmailPat varchar(255) NOT NULL,
	ShortGUID varchar(255) NOT NULL,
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
	DateTimeFirstVisited datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
);

CREATE TABLE IF NOT EXISTS smsmtreceipt (
	SMSMTReceiptNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	GuidMessage varchar(255) NOT NULL DEFAULT '',
	PhonePat varchar(255) NOT NULL DEFAULT '',
	PhoneProv varchar(255) NOT NULL DEFAULT '',
	DateTimePatRcv datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeVendorSent datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	MsgCostEuro float NOT NULL DEFAULT 0,
	Status varchar(255) NOT NULL DEFAULT '',
	StatusCodeForReceipt int NOT NULL DEFAULT 0,
	DebugError text NOT NULL,
	VendorPlatform varchar(255) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS smsmoarchive (
	SMSMOArchiveNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	DateTimeArchive datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	SMSMOTerminatedNum bigint NOT NULL DEFAULT 0,
	CustPatNum bigint NOT NULL DEFAULT 0,
	PhonePat varchar(255) NOT NULL DEFAULT '',
	PhoneProv varchar(255) NOT NULL DEFAULT '',
	DateTimeVendorSent datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeODRcv datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	MsgRefID varchar(255) NOT NULL DEFAULT '',
	MsgPart int NOT NULL DEFAULT 0,
	MsgTotal int NOT NULL DEFAULT 0,
	GuidMessage varchar(255) NOT NULL DEFAULT '',
	RegistrationKeyNum bigint NOT NULL DEFAULT 0,
	DateTimeTransmit datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeExpired datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS smsmoterminated (
	SMSMOTerminatedNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	CustPatNum bigint NOT NULL DEFAULT 0,
	PhonePat varchar(255) NOT NULL DEFAULT '',
	PhoneProv varchar(255) NOT NULL DEFAULT '',
	DateTimeVendorSent datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeODRcv datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	MsgRefID varchar(255) NOT NULL DEFAULT '',
	MsgPart int NOT NULL DEFAULT 0,
	MsgTotal int NOT NULL DEFAULT 0,
	GuidMessage varchar(255) NOT NULL DEFAULT '',
	RegistrationKeyNum bigint NOT NULL DEFAULT 0,
	DateTimeTransmit datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeExpired datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS smsmtterminated (
	SMSMTTerminatedNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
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
	DebugError text NOT NULL DEFAULT '',
	CustErrorText text NOT NULL DEFAULT '',
	MsgDiscountUSD float NOT NULL DEFAULT 0,
	RegistrationKeyNum bigint NOT NULL DEFAULT 0,
	DateTimeTransmit datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeExpired datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS smsphonehistory (
	SMSPhoneHistoryNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	RegistrationKeyNum bigint NOT NULL DEFAULT 0,
	CustPatNum bigint NOT NULL DEFAULT 0,
	VLN varchar(255) NOT NULL DEFAULT '',
	ClinicNum bigint NOT NULL DEFAULT 0,
	CountryCode varchar(255) NOT NULL DEFAULT '',
	Reason text NOT NULL DEFAULT '',
	DateTimeActivated datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeDisabled datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	VendorPlatform varchar(255) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS smsphone (
	SMSPhoneNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	CustPatNum bigint NOT NULL DEFAULT 0,
	VLN varchar(255) NOT NULL DEFAULT '',
	ClinicNum bigint NOT NULL DEFAULT 0,
	CountryCode varchar(255) NOT NULL DEFAULT '',
	DateTimeActivated datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	VendorPlatform varchar(255) NOT NULL DEFAULT '',
	IsTollFree tinyint NOT NULL DEFAULT 0,
	ApiPassword varchar(255) NOT NULL DEFAULT '',
	SessionToken varchar(255) NOT NULL DEFAULT '',
	ProvisionStatus int NOT NULL DEFAULT 0,
	RegistrationKeyNum bigint NOT NULL DEFAULT 0,
	DateTimeTransmit datetime NOT NULL DEFAULT '0001-01-01 00:00:00',
	DateTimeExpired datetime NOT NULL DEFAULT '0001-01-01 00:00:00'
) DEFAULT CHARSET=utf8mb4;


CREATE TABLE IF NOT EXISTS smsmetric (
	SMSMetricNum bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
	CustPatNum bigint NOT NULL DEFAULT 0,
	RegistrationKeyNum bigint NOT NULL DEFAULT 0,
	ClinicNum bigint NOT NULL DEFAULT 0,
	DateUsage date NOT NULL DEFAULT '0001-01-01',
	MoMsgCount bigint NOT NULL DEFAULT 0,
	MetricsJson text NOT NULL
) DEFAULT CHARSET=utf8mb4;
