// DO NOT CONVERT TO CODESYSTEM FILE

namespace CalmeFen.TableTypes {
	///<summary>MISDS eligibility response</summary>
	[TableTypeWebCore(HasJavaTableType=true,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=false,AutoGenCSharpDataInterface=false)]
	public class ProvisionEligibilityResponse {
		///<summary>Is the office is qualified to get provisioned? Determine with isEligible from the server.</summary>
		public bool IsEligible;
		///<summary>Why is the office is qualified to get provisioned?</summary>
		public string Description;
		///<summary>The HTTP status code of the response. Any inproperly handled exception in the server code will be sent to the client as a 500.</summary>
		public int StatusCode;
		///<summary></summary>
		public ProvisionEligibilityResponse() {}
	}

	///<summary>MISDS registration response</summary>
	[TableTypeWebCore(HasJavaTableType=true,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=false,AutoGenCSharpDataInterface=false)]
	public class ProvisionRequestResponse {
		///<summary>Is the registration successful?</summary>
		public bool IsSuccessfulRequest;
		///<summary>What is the reason registration failed? If registration was successful should be empty string.</summary>
		public string Description;
		///<summary>The HTTP status code of the response.</summary>
		public int StatusCode;
		///<summary>Current LoginToken so EHR bridge can authenticate with API without needing access to the encrypted Program.PropertyValue.</summary>
		protected internal string Password;
		///<summary></summary>
		public ProvisionRequestResponse() {}
	}
}
