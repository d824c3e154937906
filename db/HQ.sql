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

