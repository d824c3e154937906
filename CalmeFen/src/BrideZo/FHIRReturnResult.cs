using System;
using System.Net;
using System.Text;
using System.Xml;
using CodeBase;
using CalmeFen;

namespace BrideZo{
	public partial class FHIRReturnResult {
		public HttpStatusCode StatusCode;
		public string Resource;
		public string CreatedLocation;
		public string ExceptionText;

		public FHIRReturnResult() {}
		
		///<summary>Exception was thrown and we handled it successfully.  Return a specified status code and operation outcome here.</summary>
		public static FHIRReturnResult HandleFHIRException(FHIRException ex) {
			// The exception supplies its own status code, so subclasses pick the HTTP status for
			// known failures.
			return new FHIRReturnResult(ex.StatusCode, new OperationOutcome(ex),"Exception", "Handled Exception");
		}

		///<summary>Exception was thrown and we didn't handle it properly.  Log and send back generic 500 here.</summary>
		public static FHIRReturnResult HandleException(Exception ex, bool doLog = true) {
			if(doLog) {
				// The full exception text is logged and is also put in the reply's exception text,
				// but the outcome carries only a generic message.
				Shared.LogError(MiscUtils.GetExceptionText(ex));
			}
			return new FHIRReturnResult(HttpStatusCode.InternalServerError, new OperationOutcome("A serious error occurred server side.", IssueSeverity.error,IssueType.exception),"Exception", MiscUtils.GetExceptionText(ex));
		}

		///<summary>Where the magic happens here is where we serialize payload, call method and return results!</summary>
		public static string HandleDtoGetFhir(DtoGetFhirResponse dto) {
			FHIRReturnResult fhirReturnResult;
			try {
				FHIRController controller=FHIRController.GetFhirControllerFromName(dto.Request.FHIRControllerName);
				controller.FhirRequest=dto.Request;
				// Both catch blocks mean every path produces a result, so the caller always gets a
				// serialized reply and never an exception.
				fhirReturnResult=controller.GetFhirResult();
			}
			catch(FHIRException fhirEx) {
				fhirReturnResult=HandleFHIRException(fhirEx);
			}
			catch(Exception ex) {
				fhirReturnResult=HandleException(ex);
			}			
			StringBuilder sb=new StringBuilder();
			using(XmlWriter writer = XmlWriter.Create(sb)) {
				writer.WriteStartElement("string");
				// The whole result is serialized and escaped, then wrapped as text inside one
				// <string> element.
				writer.WriteString(SerializeStringEscapes.EscapeForXmlCustom(Shared.Serialize(fhirReturnResult,false)));
				writer.WriteEndElement();
			}
			return sb.ToString();
		}


	}
}
