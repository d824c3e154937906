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
