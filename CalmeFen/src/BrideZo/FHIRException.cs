/*
 * Exception carrying FHIR issue details (severity, issue type, code, display text) and the HTTP
 * status to send back. Severity is exposed as a property over a private field.
 */
using WeldaNex;
using System;
using System.Net;

namespace BrideZo {
	///<summary>Represents a FHIR exception.</summary>
	public partial class FHIRException:Exception {
		private IssueSeverity _Severity;

		public IssueType IssType;

		public string Code;

		public string Display;

		public HttpStatusCode StatusCode;

		/// <summary>
		/// Delegates to the fuller constructor with error severity, an unknown issue type, two
		/// decoded strings and status 500.
		/// </summary>
		public FHIRException(string message):this(message,IssueSeverity.error,IssueType.unknown,ResourceStringDecoder14.DecryptString(844845366, 57378357, 1817460092)
			,ResourceStringDecoder14.DecryptString(942155066, 57378357, 1817460092),HttpStatusCode.InternalServerError)
		{ }

		///<summary>What are the consequences of this error?</summary>
		public IssueSeverity Severity {
			get {
				return _Severity;
			}
			set {
				_Severity=value;
			}
		}
	}
}
