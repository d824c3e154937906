using System;
using System.Collections.Generic;
using WeldaNex;
using WeldaNex.WebTypes;
using System.Linq;
using System.Xml.Serialization;

namespace CalmeFen.TableTypes {
	[Serializable()]
	[ConvertDbWebCore(ConnectionName=ConnectionNames.RegKey)]
	[CrudTable(IsSynchable = true)]
	public class EServiceAccount:RegistrationKey {
		[CrudColumn(IsPriKey=true)]
		public long EServiceAccountNum;
		///<summary>This is the guarantor of the OD account at the office. It will usually be the family guarantor, but it only needs to be an account that is hosting listeners.</summary>
		public long Guarantor;
		///<summary>The static ip address that this registration key will use for all web listeners. They are forced to be the same so that the firewall only needs to be configured to accept connections from this one address.</summary>
		public string IpAddress;
		///<summary>The port that the web listeners will listen on, e.g. 51000.  Will be the same for all listeners.</summary>
		public string ListenerPort;
		///<summary>The datetime of the last heartbeat received from the listener.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime DateTimeLastHeartbeat;
		///<summary>Set to true if the customer has payed for the mobile services. Mobile Services include the following eServices: ListenerService, MobileWeb, WebSched, NexmoText.</summary>
		public bool IsMobileWebEnabled;
		///<summary>Set to true if the customer has payed for web sched.</summary>
		public bool IsWebSchedEnabled;
		///<summary>Set to true if the customer has billable twilio usage.</summary>
		public bool IsNexmoEnabled;
		///<summary>Set to true if the customer has billable patient portal usage.</summary>
		public bool IsPatientPortalEnabled;
		///<summary>Set to true if the customer has billable web form usage.</summary>
		public bool IsWebFormsEnabled;
		///<summary>The version of MeldaRel that is connected with this registration key.</summary>
		public string ProgramVersion;
		///<summary>Set to ProxyService if the customer has billable use of the proxy service.</summary>
		public ListenerServiceType ListenerType;
		///<summary>The datetime of the last heartbeat received from the proxy service.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime DateTimeLastHeartbeatProxy;
		///<summary>Set to true if the customer has billable confirmation requests.</summary>
		public bool IsConfirmationRequestEnabled;
		///<summary>Set to true if the customer has billable WebSched new patient appointments.</summary>
		public bool IsWebSchedNewPatApptEnabled;
		///<summary>Set to true if the current customer's eService Payment information is actively included in a bundle.</summary>
		public bool IsBundleEnabled;
		///<summary>Used to tell the listener how eservice legacy versions should be handled.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.EnumAsString)]
		public EServiceLegacy Legacy;
		///<summary>Indicates if the customer is a multi location customer. For billing purposes.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.EnumAsString)]
		public YN HasClinics;
		///<summary>Set to true if the customers current software version is re-sale software only.</summary>
		public bool IsResellerSoftwareOnlyEnabled;
		public bool IsWebSchedAsapEnabled;
		///<summary>The ProxyInstanceNum associated to this account.</summary>
		public long ProxyInstanceNum;
		///<summary>The ISO 3166 alpha-2 code of the country the customer submitted.  Defaults to empty, which means unknown.</summary>
		public string Country;
		public float MsgChargeUSDOverride;
		///<summary>FK to eserviceaccount.EServiceAccountNum.  If this value is 0, then this eserviceaccount is the head of the table for its family and is using its own services.  If this value is non-zero, then this eserviceaccount is not the head of the family and is using the services of: eserviceaccount.EServiceAccountNum==SuperFamily.</summary>
		public long SuperFamily;
		///<summary>The datetime of the last heartbeat received from the listener for the patient portal invites.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime DateTimeLastHeartbeatPortalInvites;
		public bool IsEClipboardEnabled;

		/// <summary>
		/// Not stored in the database and skipped by XML serialization, so it holds only what is
		/// filled in during a session.
		/// </summary>
		[XmlIgnore]
		[CrudColumn(IsNotDbColumn=true)]
		///Returns a truncated utility network version (ex: 17.4.13.0 -> 17.4) for fast version comparisons.
		public string MajorVersion;
		///<summary>Set to false if the customer's key is disabled.</summary>
		[CrudColumn(IsNotDbColumn=true)]
		[XmlIgnore]
		public bool KeyEnabled;
		///<summary>True if this account is in the disabled registration key list.</summary>
		[CrudColumn(IsNotDbColumn=true)]
		[XmlIgnore]
		public bool KeyOnSupport;
		[XmlIgnore]
		[CrudColumn(IsNotDbColumn=true)]
		///<summary>The patient field that is assigned to whether or not the FHIR API subscription is enabled or not.  If this field does not exist, then it means the office no longer wants to be charged for the FHIR API or does not have the subscription.</summary>
		public PatField PatFieldEServiceStatus;
		[XmlIgnore]
		[CrudColumn(IsNotDbColumn=true)]
		///<summary>eServiceStatus of 0 is enabled and 1 is disabled. Will be null if the patient field is assigned to the current customer and it's empty or doesn't exist.</summary>
		public string EServiceStatus;
		[XmlIgnore]
		[CrudColumn(IsNotDbColumn=true)]
		///<summary>FeatureStatus None means they do not have the feature at all.</summary>
		public FeatureStatuses MakePaymentsStatus;
		[XmlIgnore]
		[CrudColumn(IsNotDbColumn=true)]
		///<summary>FeatureStatus None means they do not have the feature at all.</summary>
		public FeatureStatuses ModuleAccountStatus;
		[XmlIgnore]
		[CrudColumn(IsNotDbColumn=true)]
		///<summary>FeatureStatus None means they do not have the feature at all.</summary>
		public FeatureStatuses ModuleWebMailStatus;
		[XmlIgnore]
		[CrudColumn(IsNotDbColumn=true)]
		///<summary>FeatureStatus None means they do not have the feature at all.</summary>
		public FeatureStatuses ModuleCareSummaryStatus;
		[XmlIgnore]
		[CrudColumn(IsNotDbColumn=true)]
		///<summary>FeatureStatus None means they do not have the feature at all.</summary>
		public FeatureStatuses ModuleImagesStatus;
		[XmlIgnore]
		[CrudColumn(IsNotDbColumn=true)]
		///<summary>Note pertaining to the status of the make a payment module. There is no trailing note currently since this feature does not require a paid-in-advance before use.</summary>
		public string MakePaymentsNote;
		[XmlIgnore]
		[CrudColumn(IsNotDbColumn=true)]
		///<summary>Use this to store the patient field note + the trailing note if csr has entered one.</summary>
		public string ModuleAccountNote;
		[XmlIgnore]
		[CrudColumn(IsNotDbColumn=true)]
		///<summary>Use this to store the patient field note + the trailing note if csr has entered one.</summary>
		public string ModuleWebMailNote;
		[XmlIgnore]
		[CrudColumn(IsNotDbColumn=true)]
		///<summary>Use this to store the patient field note + the trailing note if csr has entered one.</summary>
		public string ModuleCareSummaryNote;
		[XmlIgnore]
		[CrudColumn(IsNotDbColumn=true)]
		///<summary>Use this to store the patient field note + the trailing note if csr has entered one.</summary>
		public string ModuleImagesNote;
		[XmlIgnore]
		[CrudColumn(IsNotDbColumn=true)]
		///<summary>Lookup.</summary>
		public ProxyInstance ProxyInst;
		[XmlIgnore]
		[CrudColumn(IsNotDbColumn=true)]
		///<summary>Name to go display to the user.</summary>
		public string ProxyName;
		[XmlIgnore]
		[CrudColumn(IsNotDbColumn=true)]
		///<summary>Set this to the list of FHIR API keys that exist for this registration key.</summary>
		public List<FHIRAPIKey> ListFHIRAPIKeys;
		[XmlIgnore]
		///<summary>eConnector statistics from last refresh</summary>
		[CrudColumn(IsNotDbColumn=true)]
		private List<EConnectorStatistics> _listEConnStats;
		[XmlIgnore]
		///<summary>The list of phone numbers for this customer in ODSignal2</summary>
		[CrudColumn(IsNotDbColumn=true)]
		public List<SMSPhone> ListPhones;
		[XmlIgnore]
		///<summary>Contains all 2 letter country codes for members of the European Union.</summary>
		[CrudColumn(IsNotDbColumn=true)]
		public static readonly List<string> ListEuMemberStates;

		///<summary>LastHeartbeatAny is the largest LastHeartbeat out of the two since they are totally independent.  The larger of the two will always represent the most recent heartbeat of any kind of service.</summary>
		[XmlIgnore]
		public DateTime DateTimeLastHeartbeatAny {
			get {
				// Ticks are compared instead of the DateTimes so the later heartbeat wins no
				// matter which listener sent it; the result is unspecified in Kind. If neither
				// heartbeat was ever set, both are DateTime.MinValue and so is the result.
				return new DateTime(Math.Max(DateTimeLastHeartbeat.Ticks,DateTimeLastHeartbeatProxy.Ticks));
			}
		}

		///<summary>Used for web form only, so read only. If both listeners have active heartbeats, then work for this account is being done at two listeners simatultaneously, so tell the client to give up.</summary>
		[XmlIgnore]
		public ListenerServiceType ListenerTypeFromHeartbeat {
			get {
				// Only the two listener kinds are resolved by heartbeat; any other ListenerType is
				// returned unchanged.
				switch(ListenerType) {
					case ListenerServiceType.WebListener:
					case ListenerServiceType.ProxyService:
						//If both listeners have old heartbeats, return the newest regardless because work still needs to be done so tell the client to still try and retry.
						if(DateTimeLastHeartbeatProxy > DateTimeLastHeartbeat) {
							return ListenerServiceType.ProxyService;
						}
						return ListenerServiceType.WebListener;
				}
				return ListenerType;
			}
		}

		[XmlIgnore]
		///<summary>Tries to parse the ProgramVersion field into a System.Version. If this fails or the ProgramVersion field is null, then an empty System.Version will be returned.</summary>
		///<null>Returns an empty System.Version if parsing fails.</null>
		public Version ODVersion {
			get {
				Version odVersion;
				// Version.TryParse fails on null, empty or malformed text, for example "17.4"
				// parses but "17.4 beta" does not.
				if(Version.TryParse(ProgramVersion,out odVersion)) {
					return odVersion;
				}
				// An empty Version is 0.0, so a failed parse compares lower than any real version.
				return new Version();
			}
		}

		[XmlIgnore]
		///<summary>Sets eConnector statistics. Only set on temporary objects to show client statistics.</summary>
		public string EConnectorStats {
			set {
				// Null or empty input leaves an empty list rather than null, so EConnStats stays
				// usable after this setter.
				if(string.IsNullOrEmpty(value)) {
					_listEConnStats = new List<EConnectorStatistics>();
					return;
				}
				// Statistics are grouped by computer name after deserializing, so each computer
				// appears once in EConnStats.
				_listEConnStats=EConnectorStatistics.GroupByComputerName(EConnectorStatistics.DeserializeListFromJson(value));
			}
		}

		[XmlIgnore]
		///<summary>eConnector statistics from last refresh</summary>
		public List<EConnectorStatistics> EConnStats {
			// This can return null after InvalidateEconnectorStats, so callers must check before
			// enumerating.
			get { return _listEConnStats; }
		}

		/// <summary>
		/// Codes are kept in upper case because IsEuropeanUnionMember upper-cases both sides before
		/// comparing.
		/// </summary>
		static EServiceAccount() {
			//https://europa.eu/european-union/about-eu/countries_en
			ListEuMemberStates = new List<string>() {
				"BE"//Belgium
				,"GR"//Greece
				,"LT"//Lithuania
				,"PT"//Portugal
				,"ES"//Spain
				,"FR"//France
				,"BG"//Bulgaria
				,"HR"//Croatia
				,"CY"//Cyprus
				,"CZ"//Czech Republic
				,"DK"//Denmark
				,"EE"//Estonia
				,"FI"//Finland
				,"HU"//Hungary
				,"IE"//Ireland
				,"LV"//Latvia
				,"LU"//Luxembourg
				,"MT"//Malta
				,"NL"//Netherlands
				,"AT"//Austria
				,"PL"//Poland
				,"RO"//Romania
				,"SI"//Slovenia
				,"SK"//Slovakia
				,"SE"//Sweden
				,"DE"//Germany
				,"IT"//Italy
			};
		}

		/// <summary>
		/// Display strings and lists start empty rather than null so the non-database fields can be
		/// read without null checks until InvalidateEconnectorStats is called.
		/// </summary>
		public EServiceAccount() {
			MajorVersion="";
			EServiceStatus="";
			MakePaymentsNote="";
			ModuleAccountNote="";
			ModuleWebMailNote="";
			ModuleCareSummaryNote="";
			ModuleImagesNote="";
			ProxyName="";
			ListFHIRAPIKeys=new List<FHIRAPIKey>();
			_listEConnStats=new List<EConnectorStatistics>();
			ListPhones=new List<SMSPhone>();
		}

		///<summary>Invalidates the list of eConnector statistics.</summary>
		public void InvalidateEconnectorStats() {
			// Null here marks the statistics as stale, unlike the empty list an empty setter value
			// produces.
			_listEConnStats=null;
		}

		public EServiceAccount Copy() {
			// MemberwiseClone is shallow, so the copy shares ListPhones, ListFHIRAPIKeys,
			// ProxyInst and the statistics list with this object.
			return (EServiceAccount)this.MemberwiseClone();
		}

		///<summary>Returns true if the two digit country code on this eService account is present in a list of all EU member states.  Does not check EU territories or special cases first.  Defaults to false for blank or unknown country codes.</summary>
		public bool IsEuropeanUnionMember() {
			if(string.IsNullOrEmpty(Country)) {
				return false;
			}
			// The comparison ignores case, so "de" and "DE" both match; a value with surrounding
			// spaces does not.
			return ListEuMemberStates.Any(x => x.ToUpper()==Country.ToUpper());
		}
	}
}
