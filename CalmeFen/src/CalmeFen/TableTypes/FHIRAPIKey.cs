using WeldaNex;
using System;
using System.Collections.Generic;
using CalmeFen;
using CalmeFen.TableTypes;

namespace CalmeFen.TableTypes {
	///<summary>An API Key used to access the Fast Healthcare Interoperability Resources (FHIR) API.</summary>
	[ConvertDbWebCore(ConnectionName = ConnectionNames.Customer)]
	public class FHIRAPIKey:TableBase {
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey = true)]
		public long FHIRAPIKeyNum;
		///<summary>The unique API Key.</summary>
		public string APIKey;
		///<summary>FK to the registration key this key is associated to.</summary>
		public long RegistrationKeyNum;
		///<summary>Not a column in the DB, only for display purposes in the UI and transfer purposes with eConnector. This will hold the registration key that is associated with this API Key.  This gets set when the API is started for caching purposes and then again before sending the API key to the customer.</summary>
		public string RegistrationKey;
		///<summary>FK to fhirdeveloper.FHIRDeveloperNum. The developer who generated this key. 0=no associated developer.</summary>
		public long FHIRDeveloperNum;
		///<summary>The current status of FHIRKey. This may change in the future as we transition from the legacy implementation.</summary>
		public APIKeyStatus KeyStatus;
		///<summary>Date the key was created.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateEntry)]
		public DateTime DateCreated;
		///<summary>Date the key was disabled.</summary>
		public DateTime DateDisabled;
		///<summary>Not a database column. Used to display developer information in some instances.</summary>
		[CrudColumn(IsNotDbColumn = true)]
		public FHIRDeveloper Developer;
		///<summary>Not a database column. Used to display all permissions, in some instances, related to this <see cref="FHIRAPIKey"/></summary>
		[CrudColumn(IsNotDbColumn=true)]
		public List<APIPermission> ListPermissions;
		
		///<summary>Returns a copy of this object.</summary>
		public FHIRAPIKey Copy() {
			// Shallow copy: Developer and ListPermissions are shared with the original, so
			// changing the list on the copy also changes the source key.
			return (FHIRAPIKey)MemberwiseClone();
		}
	}
}
