/*
 * Models one issue in an operation outcome; the three-argument constructor wraps plain details
 * text in a CodeableConcept and leaves diagnostics and location null.
 */
using System.Collections.Generic;

namespace BrideZo
{
    public class Issue
    {
		public IssueSeverity severity;
		public IssueType code;
		public CodeableConcept details;
		public string diagnostics;
		public List<string> location;

		public Issue() { }

		public Issue(IssueSeverity severity, IssueType code, string details)
        {
			this.severity = severity;
			this.code = code;
			this.details = new CodeableConcept(details);
        }
    }
}
