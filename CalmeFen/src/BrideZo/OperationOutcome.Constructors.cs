using System.Collections.Generic;

namespace BrideZo {
	public partial class OperationOutcome {
		///<summary>An outcome listing every issue found, e.g. while validating a resource.</summary>
		public OperationOutcome(List<Issue> listIssues) {
			issue=listIssues;
		}

		///<summary>An outcome of one issue whose details text is the message.</summary>
		public OperationOutcome(string message,IssueSeverity severity,IssueType issueType) {
			issue=new List<Issue>() { new Issue(severity,issueType,message) };
		}
	}
}
