using System;
using System.Collections.Generic;

namespace BrideZo {
	public enum CapabilityResourceStatus {
		active,
	}

	public enum CapabilityStatementKind {
		instance,
	}

	///<summary>How the server treats content it does not know.</summary>
	public enum UnknownContentCode {
		both,
	}

	///<summary>The software that serves the capability statement.</summary>
	public class CapabilityStatementSoftware {
		public string name;
		public string version;
		public DateTime releaseDate;
	}

	///<summary>This installation of the software.</summary>
	public class CapabilityStatementImplementation {
		public string description;
		public string url;
	}

	///<summary>A contact of the publisher of the capability statement.</summary>
	public class PublisherContact {
		public string name;
		public List<ContactPoint> telecom;
	}

	///<summary>What the server offers over REST.</summary>
	public class ConformanceRest {
		public RestfulConformanceMode mode;
		public string documentation;
		public RestSecurity security;
		public List<RestResource> resource;
		public List<RestInteraction> interaction;
		public List<RestSearchParam> searchParam;
	}

	public enum RestfulConformanceMode {
		server,
	}

	public class RestSecurity {
		///<summary>Whether the server adds CORS headers.</summary>
		public bool cors;
		public string description;
	}

	///<summary>An interaction the server offers across all resource types.</summary>
	public class RestInteraction {
		public SystemRestfulInteraction code;
	}

	public enum SystemRestfulInteraction {
		search_system,
	}

	///<summary>A document the server handles. None are described yet.</summary>
	public class ConformanceDocument {
	}

	///<summary>An interaction the server offers for one resource type. An underscore is written as a dash.</summary>
	public enum TypeRestfulInteraction {
		read,
		update,
		delete,
		create,
		search_type,
	}

	public enum ResourceVersionPolicy {
		no_version,
	}

	public enum ConditionalDeleteStatus {
		not_supported,
	}

	///<summary>The leading underscore of _string is left out when written.</summary>
	public enum SearchParamType {
		number,
		date,
		_string,
		token,
		reference,
		uri,
	}

	///<summary>The leading underscore of _in is left out when written.</summary>
	public enum SearchModiferCode {
		_in,
	}
}
