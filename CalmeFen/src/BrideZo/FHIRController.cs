/*
 * Routes a FHIR request to a resource-specific controller and supplies the shared helpers those
 * controllers use. A resource name is parsed into a ResourceType, which the switch maps to a new
 * controller instance; the caller sets FhirRequest before calling GetFhirResult. Both lookup
 * failures and bad payloads surface as FHIRException values that carry an HTTP status.
 */
using Newtonsoft.Json;
using WeldaNex;
using System;
using System.Net;

namespace BrideZo {
	public abstract class FHIRController {
		/// <summary>
		/// Per-request state that subclasses read while handling the call.
		/// </summary>
		public CalmeFen.FHIRRequest FhirRequest;

		public abstract FHIRReturnResult GetFhirResult();

		public abstract APIPermission GetApiPermission(string httpMethod);

		/// <summary>
		/// Subclasses override this to report whether their resource ids are not long values.
		/// </summary>
		public virtual bool IsIdALong => true;

		public static ResourceType GetControllerName(string controllerName) {
			// The parse ignores case, and Enum.TryParse also accepts numeric strings, so a number
			// with no matching member passes here and reaches the default case below.
			if(!Enum.TryParse(controllerName,true,out ResourceType controllerNamesIndex)) {
				// Unknown resource names become a 404 error.
				throw new FHIRException(EmbeddedStringDecoder4.DecodeResourceString4(1301190115, 97881421, 383519134) + controllerName + EmbeddedStringDecoder4.DecodeResourceString4(414406306, 97881445, 383519140),IssueSeverity.error,IssueType.exception,HttpStatusCode.NotFound);
			}
			return controllerNamesIndex;
		}

		///<summary>Determines which FHIR resource controller the request should be routed to, and returns that controller.</summary>
		///<exception cref="FHIRException">Thrown if the requested FHIR resource doesn't exist.</exception>
		public static FHIRController GetFhirControllerFromName(string controllerName) {
			return GetFhirControllerFromName(GetControllerName(controllerName));
		}

		///<summary>Determines which FHIR resource controller the request should be routed to, and returns that controller.</summary>
		///<exception cref="FHIRException">Thrown if the requested FHIR resource doesn't exist.</exception>
		public static FHIRController GetFhirControllerFromName(ResourceType controllerName) {
			// Returns a new controller on every call, so no request state is shared between
			// requests.
			switch(controllerName) {
				case ResourceType.AllergyIntolerance:
					return new AllergyIntoleranceController();

				case ResourceType.Appointment:
					return new AppointmentController();

				case ResourceType.CapabilityStatement:
					return new CapabilityStatementController();

				case ResourceType.Condition:
					return new ConditionController();

				case ResourceType.Location:
					return new LocationController();

				case ResourceType.Medication:
					return new MedicationController();

				case ResourceType.MedicationStatement:
					return new MedicationStatementController();

				case ResourceType.Organization:
					return new OrganizationController();

				case ResourceType.Patient:
					return new PatientController();

				case ResourceType.Practitioner:
					return new PractitionerController();

				case ResourceType.Procedure:
					return new ProcedureController();

				case ResourceType.ProcedureRequest:
					return new ProcedureRequestController();

				case ResourceType.Schedule:
					return new ScheduleController();

				case ResourceType.Slot:
					return new SlotController();

				case ResourceType.Subscription:
					return new SubscriptionController();

				default:
					// A name that parses to a ResourceType with no case here gives 501, not 404.
					throw new FHIRException(EmbeddedStringDecoder4.DecodeResourceString4(708319490, 97881433, 383519164)+controllerName.ToString()+EmbeddedStringDecoder4.DecodeResourceString4(992384481, 97881439, 383519118),IssueSeverity.error,IssueType.exception,HttpStatusCode.NotImplemented);
			}
		}

		///<summary>Returns a method not allowed FHIR exception. Used by child FHIR controllers to easily throw a method not allowed exception.</summary>
		public static FHIRException GetMethodNotAllowedException() {
			// Returns the exception instead of throwing it, so callers write throw
			// GetMethodNotAllowedException().
			return new FHIRException(EmbeddedStringDecoder4.DecodeResourceString4(1329728747, 97881353, 383519200),IssueSeverity.error,IssueType.not_supported,HttpStatusCode.MethodNotAllowed);
		}

		/// <summary> T: Type resource that is being parsed.</summary>
		public static T ParseResource<T>(string payloadString,string contentType) where T:Resource {
			T resource;
			// A missing content type is accepted; any other value must start with the decoded
			// prefix or the request fails with 415 below.
			if(string.IsNullOrEmpty(contentType) || contentType.StartsWith(EmbeddedStringDecoder4.DecodeResourceString4(2030631295, 97881109, 383519148))) {
				JsonSerializerSettings settings=new JsonSerializerSettings();
				// Adds the FHIR enum converter so enum members in the payload are read by that
				// converter.
				settings.Converters.Add(new FHIRStringEnumConverter());
				settings.NullValueHandling=NullValueHandling.Ignore;
				try {
					resource=JsonConvert.DeserializeObject<T>(payloadString,settings);
				}
				catch(Exception ex) {
					// Any deserialization error is rethrown as a 400 structure issue that carries
					// the parser's message.
					throw new FHIRException(ex.Message,IssueSeverity.error,IssueType.structure,HttpStatusCode.BadRequest);
				}
				// A payload that deserializes to null is also rejected with 400 rather than
				// returned.
				if(resource==null) {
					throw new FHIRException(EmbeddedStringDecoder4.DecodeResourceString4(555245316, 97881201, 383519184),IssueSeverity.error,IssueType.structure,HttpStatusCode.BadRequest);
				}
			}
			else {
				throw new FHIRException(EmbeddedStringDecoder4.DecodeResourceString4(839035330, 97881501, 383519120)+contentType+EmbeddedStringDecoder4.DecodeResourceString4(318017094, 97881533, 383519148),IssueSeverity.error,IssueType.not_supported,HttpStatusCode.UnsupportedMediaType);
			}
			return resource;
		}
	}
}
