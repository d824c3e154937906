using System;
using System.Net;

namespace BrideZo {
	public partial class FHIRException {
		///<summary>An exception answered with the given status code; code and display of the outcome's coding stay empty.</summary>
		public FHIRException(string message,IssueSeverity severity,IssueType code,HttpStatusCode statusCode,string display=null)
			:this(message,severity,code,null,display,statusCode)
		{ }

		///<summary>code and display fill the coding of the OperationOutcome's issue details.</summary>
		public FHIRException(string message,IssueSeverity severity,IssueType issueType,string code,string display,HttpStatusCode statusCode):base(message) {
			Severity=severity;
			IssType=issueType;
			Code=code;
			Display=display;
			StatusCode=statusCode;
		}
	}
}
