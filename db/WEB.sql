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
