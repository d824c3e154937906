/*
 * Names the REST endpoints, each as a resource prefix and an action.
 */
using CalmeFen.Headmaster;

namespace CalmeFen.Headmaster {
	///<summary>For REST APIs.</summary>
	public enum ApiEndpoint {
		Device_HelloWorld,
		Device_List,
		Device_Update,
		Device_UpdateStatus,
		Device_Ping,
		Headmaster_Login,
		Headmaster_Prefs,
		Service_List,
		Service_Update,
		Service_UpdateStatus,
		Service_Check,
		User_List,
		/// <summary>
		/// Members number from 0 in order, so adding one in the middle renumbers every member after
		/// it.
		/// </summary>
		ResponseGroup_List,
	}
}
