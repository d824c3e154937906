using System;
using System.Collections.Generic;
using Newtonsoft;
using Newtonsoft.Json;

namespace BrideZo {
	//https://www.hl7.org/fhir/capabilitystatement.html
	public class CapabilityStatement:DomainResource{
		#region Fields

		//the url at which this capability statement instance is made available
		public string url;
		/// <summary> The version of this capability statement - business/conventional versions.</summary>
		public string version;
		public string name;
		/// <summary>
		/// The status, kind and acceptUnknown enums always serialize a value, since they cannot be
		/// null.
		/// </summary>
		public CapabilityResourceStatus status;
		public bool experimental;
		public string publisher;
		/// <summary> Contacts of the organization who publishes this capability statement. </summary>
		public List<PublisherContact> contact;
		/// <summary>
		/// date is a value type, so it has a value even when it is never assigned.
		/// </summary>
		public DateTime date;
		public string description;//Natural language description of the CapabilityStatement
		public string requirements;//why capability statement is defined,
		public string copyright;//Use and/or publishing restrictions
		public CapabilityStatementKind kind;
		public CapabilityStatementSoftware software;
		public CapabilityStatementImplementation implementation;
		/// <summary>
		/// Holds the version of the standard the server implements, as distinct from the version
		/// field above.
		/// </summary>
		public string fhirVersion;
		public UnknownContentCode acceptUnknown;
		public List<string> format;
		/// <summary>List of profiles supported by the system</summary>
		public List<Resource> profile;
		public List<ConformanceRest> rest;
		public List<ConformanceMessaging> messaging;
		public List<ConformanceDocument> document;
		#endregion
	}
}
