using System;
using System.Collections.Generic;

namespace WeldaNex {
	///<summary>A FHIR API key as the web app checks it: its permissions, status and developer, and where the office's eConnector listens.
	///Built from the fhirapikey, fhirapikeypermission, fhirdeveloper and eservice account rows; not a row itself.</summary>
	public class APIKey {
		public string Key;
		public string DeveloperName;
		public List<APIPermission> Permissions=new List<APIPermission>();
		public APIKeyStatus KeyStatus;
		public string RegKey;
		public long RegKeyNum;
		///<summary>Address of the office's eConnector listener.</summary>
		public string IPAddress;
		public int ListenerPort;
		///<summary>The eConnector is reached through HQ's proxy.</summary>
		public bool UseHqProxy;
		///<summary>When the key was last read from the database.</summary>
		public DateTime LastChecked;
	}
}
