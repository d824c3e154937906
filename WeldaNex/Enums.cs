namespace WeldaNex {
	///<summary>What a program that logs in as no user (UserNum 0) is.</summary>
	public enum EServiceTypes {
		None,
		EConnector,
		EConnectorNoPat,
		APIService
	}

	///<summary>The eServices. Stored as numbers: the SQL of the callers names Broadcaster 1, ListenerService 11 and HQProxyService 13.</summary>
	public enum eServiceCode {
		Undefined,
		Broadcaster=1,
		APIConnectivityBeta,
		Bundle,
		Confirmation,
		ConfirmationRequest,
		ConsoleApps,
		DentalIntel,
		ECentralConfirm,
		EClipboard,
		EmailMarketing,
		ListenerService=11,
		EmailMarketingBeta,
		HQProxyService=13,
		Emails,
		FeaturePortal,
		Forms,
		Genius,
		HQConfirmationRequest,
		HQProxy,
		Hygiene,
		IntegratedTexting,
		IntegratedTextingNexmo,
		IntelliMetric,
		IntelliMetricProcs,
		Kiosk,
		LabCases,
		McArdle,
		MoPrevenna,
		MobileSync,
		MobileWeb,
		OAuth,
		Oradenta,
		PatientPortal,
		Payment,
		PaymentPortal,
		QuareViaApps,
		RecallReminders,
		Recalls,
		RepeatingCharges,
		Reputation,
		ResellerSoftwareOnly,
		SecureEmailBeta,
		ShoppingCartWeebly,
		ShortGuidLander,
		SignupPortal,
		SmsText,
		Statements,
		SuperAdmin,
		SurveyNps,
		SurveyVerbatim,
		SurveyVerbatimAudio,
		Surveyat1_800_Repair,
		TextMessaging,
		Texting,
		UpdateService,
		VoiceMail,
		VoiceOver,
		WebChat,
		WebForms,
		WebSched,
		WebSchedASAP,
		WebSchedASAPReal,
		WebSchedNewPat,
		WebSchedNewPatient,
		WebSchedRecall,
		WebSchedVerify
	}

	///<summary>Severity of an eService signal. The callers' SQL reads 1 as normal, 2 as warning (heartbeats), 3 to 5 as problems and a stopped thread (Critical) as 5.</summary>
	public enum eServiceSignalSeverity {
		None,
		Working,
		Warning,
		Medium,
		Error,
		Critical
	}

	///<summary>Where a confirmation request stands.</summary>
	public enum RSVPStatusCodes {
		AwaitingTransmit,
		PendingRsvp,
		PositiveRsvp,
		NegativeRsvp,
		Callback,
		Expired,
		Failed,
		TimedOut
	}

	///<summary>How an office's eConnector listens.</summary>
	public enum ListenerServiceType {
		NoListener,
		Normal,
		Proxy,
		DisabledByHQ,
		ListenerService,
		ListenerServiceProxy,
		WebListener,
		ProxyService,
		MeldaRelHQProxy
	}

	///<summary>How the eServices of an older version are billed (stored as the name).</summary>
	public enum EServiceLegacy {
		BillByClinic,
		IsLegacyCustomer,
		NotLegacyCustomer
	}

	///<summary>Yes, no or not known (stored as the name).</summary>
	public enum YN {
		Unknown,
		Yes,
		No
	}

	///<summary>What a user of the signup portal may do.</summary>
	public enum SignupPortalPermission {
		FullPermissions,
		Admin,
		Accounting,
		FullPayment,
		CompleteFormWithPayment
	}

	///<summary>What sent a text message.</summary>
	public enum SmsMessageSource {
		TwoFactorAuth,
		TwoStepAuth,
		Reminder,
		Confirmation,
		RecallWebSched,
		PatientPortalInvite,
		WebSchedNewPatAppt,
		WebSchedASAP
	}

	///<summary>Whether a sent text message arrived, and whether it was charged.</summary>
	public enum SmsDeliveryStatus {
		Pending,
		DeliveryConf,
		DeliveryUnconf,
		FailNoCharge,
		FailWithCharge
	}

	///<summary>Kinds of redacted eService data (stored as the name).</summary>
	public enum EServiceRedactedType {
		Undefined
	}

	///<summary>What an ASAP message is about.</summary>
	public enum AsapCommFKeyType {
		Recall
	}

	///<summary>The state of an appointment. Stored as numbers; the callers' SQL takes 1, 2 and 5 as the ones on the schedule.</summary>
	public enum ApptStatus {
		None=0,
		Scheduled=1,
		Complete=2,
		UnschedList=3,
		Broken=5,
		Planned=6
	}

	///<summary>Where an API key is in its approval.</summary>
	public enum APIKeyStatus {
		Pending,
		Submitted,
		Full,
		Recertification,
		Suspended
	}

	///<summary>What an API key may do.</summary>
	public enum APIPermission {
		AllergyProcOrObsRead,
		AppointmentCreate,
		AppointmentEdit,
		AppointmentQuery,
		AppointmentsRead,
		DiseaseRead,
		FHIRCapabilityStatement,
		FHIRIntegration,
		Organization,
		PatientCreate,
		PatientRead,
		PatientUpdate,
		ProcCreate,
		ProcEdit,
		ProcRead,
		ProcUpdate,
		Provider,
		ProviderRead,
		Providers,
		TreatPlanEdit
	}

	///<summary>Error codes of the broadcaster. Stored as numbers; the code names none of them.</summary>
	public enum BroadcasterErrorCodes {
	}

	///<summary>Where the processing of a payment stands. Sent as its number; the code names none of them.</summary>
	public enum ProcessStat {
	}
}
