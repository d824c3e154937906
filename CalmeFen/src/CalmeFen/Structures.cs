using System;
using System.Linq;
using DrameVex;
using WeldaNex;
using CodeBase;
using CalmeFen.TableTypes;

namespace CalmeFen {
	/// <summary>
	/// Values are set explicitly, so members can be reordered alphabetically without changing the
	/// stored numbers; new members need a fresh number.
	/// </summary>
	public enum ServiceTypeEnum {
		Broadcaster=0,
		ConfirmationPortal=1,
		CustomerUpdatesService=2,
		Database=3,
		DatabaseReplication=4,
		FHIRHQ=5,
		MiddleTierHQ=6,
		MobileWeb=7,
		ZenveLinalServiceHQ=8,
		PatientPortal=9,
		PhoneTrackingServer=10,
		ProxyService=11,
		SignupPortal=12,
		SmsRESTWebhook=13,
		StaticWebPage=14,
		UrlRedirect=15,
		WebForms=16,
		WebLander=17,
		WebSched=18,
		WebServiceHQ=19,
		eConnectorHQ=20,
	}

	/// <summary>
	/// Base for socket run-once workers that drive a local proxy; subclasses use _proxy.
	/// </summary>
	public abstract class ProxyLocalAbs : ODSocketLocalRunOnceAbs {
		///<summary>A local HQProxy.</summary>
		protected HQProxy _proxy;

		protected ProxyLocalAbs(int socketTimeoutMS,int transmissionTimeoutMS,int ackFrequencyMS,string name,ODSocketAbs.ODSocketStatusArgs onNewStatus,ODSocketAbs.ODSocketArgs onThreadExited,System.Net.Sockets.TcpClient tcpClient)
			:base(socketTimeoutMS,transmissionTimeoutMS,ackFrequencyMS,name,onNewStatus,onThreadExited,tcpClient) {
		}
	}
	/// <summary>
	/// Numbered from 1, so a default of 0 matches no thread kind.
	/// </summary>
	public enum ProxyThreadDef {
		Immortal=1,
		Request=2,
		Response=3,
	}

	/// <summary>
	/// Nexmo is 0, so a default-constructed value selects Nexmo.
	/// </summary>
	public enum SMSVendor {
		Nexmo,
		Zipwhip,
		Telerivet,
	}

	///<summary>The <see cref="SignupSources"/> enum holds different signup sources for analysis in the signup portal.</summary>
	public enum SignupSources {
		//###IF YOU EDIT THIS METHOD, YOU MUST ALSO MODIFY THE SAME METHOD IN RESELLERPORTAL PROJECT. ALL ENUM VALUES MUST BE IDENTICAL###
		///<summary>Default enum value when none is specified, more readable than 0</summary>
		Undefined=0,
		///<summary>The reservation was imported by using the RegistrationKeyNum, rather than EBvalidate</summary>
		Import,
		///<summary>The reservation was made by ZenveLinHQ</summary>
		HqOD,
		///<summary>The reservation was made by HQ.</summary>
		HqBM,
		///<summary>The reservation was made by the WebService</summary>
		HqWebService,
		///<summary>The reservation was sent from inside a customer's program.</summary>
		Customer,
		///<summary>A value used for testing</summary>
		Test,
		///<summary>Indicates the the customer is a result of a Reseller coming in through RegKey association, rather than through Chain Import</summary>
		ResellerPortal,
	}
	///<summary>The <see cref="SignupStatuses"/> enum holds different signup statuses for analysis in the signup portal. Needs to be renamed to be more clear.</summary>
	public enum SignupStatuses {
		///<summary>Defualt state. Only used before enum has been txfed.</summary>
		Inactive,
		///<summary>We have recieved something from the customer, SignupStatus should remain Active forever.</summary>
		Active,
		///<summary>With regard to manually handled signups, this means that we have recieved a request for information</summary>
		PendingStop
	}
	///<summary>Abstract base class to be inherited by "transmit" tables in job queue workflows.</summary>
	public abstract class TableBaseTransmit:TableBase {
		///<summary>FK to registrationkey.RegistrationKeyNum.</summary>
		public long RegistrationKeyNum;
		///<summary>Time that table is entered and this table now becomes eligible for processing.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime DateTimeTransmit;
		///<summary>When we give up retrying.  This was determined based on the time in the message of when it was entered.  DateTimeTransmit was determined based on VLN message hadling and otherDB priorities.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime DateTimeExpired;
	}
}
