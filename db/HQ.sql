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
