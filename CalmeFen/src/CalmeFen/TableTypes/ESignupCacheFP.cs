using System;
using System.Collections.Generic;
using WeldaNex;
namespace CalmeFen.TableTypes {
	///<summary>The <see cref="ESignupCacheFP"/> class represents the information that the front end needs about each eService registry</summary>
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class ESignupCacheFP {
		///<summary>The RegistrationKey of the owner of this ESignupCache</summary>
		public long RegistrationKeyNum;
		///<summary>Is this practice being billed to a reseller?</summary>
		public bool IsResellerCustomer;
		///<summary>Is this practice on support?</summary>
		public bool IsOnSupport;
		///<summary>Is this practice a foreign (non US) customer? Wrapper for ESignupCacheHQ.IsForeign, defaults to false; Foreign</summary>
		public bool IsForeign;
		///<summary>Does this practice have clinics?  If yes, then the front end will need to look in ClinicESignups for eService signup info.</summary>
		public bool HasClinics;
		///<summary>OD, EConnector, and Proxy version</summary>
		public string ProgramVersion;
		///<summary>eService Legacy proprties, controlls legacy fee schedule visibility</summary>
		public EServiceLegacy Legacy;
		///<summary>The last time we recieved a heartbeat from the listener</summary>
		public DateTime LastHeartbeat;
		///<summary>0 for v1 and 1 for v2</summary>
		public ListenerServiceType ListenerType;
		///<summary>A list of <see cref="ESignupClinicFP"/> that holds additional eService information for each clinic</summary>
		public List<ESignupClinicFP> ListESignupClinics;
		///<summary>List of countries that the HQ allows the customer to have.</summary>
		public List<CountryCodeFP> CountryCodesAllowed;
		///<summary>The signup portal permission level of the customer</summary>
		public SignupPortalPermission PermissionLevel;
		///<summary>The next billing date</summary>
		public DateTime DateNextBill;
		///<summary>Orphaned eServices are eServices that were not negated by a new purchase of service.</summary>
		public bool HasOrphanedEServices;
	}
}
