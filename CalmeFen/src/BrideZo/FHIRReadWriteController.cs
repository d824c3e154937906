using System.Collections.Generic;
using System.Net;
using CodeBase;

namespace BrideZo {
	/// <summary>
	/// Base for resources that can be created, updated and deleted as well as read. R is the
	/// incoming resource and T is the table row it maps to.
	/// </summary>
	public abstract class FHIRReadWriteController<R,T> : FHIRReadController<R> where R : Resource where T : WeldaNex.TableBase {

		protected FHIRReadWriteController() {}

		protected override FHIRReturnResult CreateResource() {
			R resource = FHIRController.ParseResource<R>(FhirRequest.RequestPayload,"Create");
			// Passing default(T) as the old row tells the mapper this is a new record with nothing
			// to merge into.
			T tableType = ResourceToTableBase(resource,default(T));
			//check for issues and validate known issues
			List<Issue> listIssues = CheckForIssues(tableType, resource);
			// Validation failures come back as a 406 reply with an outcome listing every issue, so
			// nothing is written and no exception is thrown.
			if(!listIssues.IsNullOrEmpty()) {
				return new FHIRReturnResult(HttpStatusCode.NotAcceptable, new OperationOutcome(listIssues),"Create","Problems Validating Resource");
			}
			//assign necessary fields for mapping
			AssignNecessaryFields(tableType);
			//insert
			Insert(tableType, resource);
			// The insert is expected to set the generated primary key on tableType, so the hooks
			// and the mapping back can see the new id.
			OnInsertComplete(tableType);
			CreateLogOnInsert(tableType,FhirRequest.DeveloperName);
			// The reply is rebuilt from the stored row rather than echoing the payload, so
			// resource.id in the location is the id the database gave.
			resource = TableBaseToResource(tableType);
			return new FHIRReturnResult(HttpStatusCode.Created, resource, FhirRequest.FHIRControllerName+"/"+resource.id, "Created");
		}

		protected override FHIRReturnResult UpdateResource(string id){
			R resource = FHIRController.ParseResource<R>(FhirRequest.RequestPayload,"Update");
			//lookup using primary key and rest action
			T tableTypeOld = GetTableBase(id);			
			// A missing id is an error here, unlike delete, so an update never turns into a
			// create.
			if(tableTypeOld==null) {
				//resource not found, cannot update
				throw new FHIRException("Resource not found to update.", IssueSeverity.error, IssueType.not_supported, HttpStatusCode.MethodNotAllowed);
			}
			// The old row is passed in so the mapper can start from it, and it is kept to compare
			// with during the update and the log.
			T tableType = ResourceToTableBase(resource,tableTypeOld);
			//check for issues and validate known issues
			List<Issue> listIssues=CheckForIssues(tableType, resource);
			if(!listIssues.IsNullOrEmpty()) {
				// The operation text says "Create" even on this update path.
				return new FHIRReturnResult(HttpStatusCode.NotAcceptable, new OperationOutcome(listIssues),"Create","Problems Validating Resource");
			}

			//update
			Update(tableType,tableTypeOld,resource);
			resource=TableBaseToResource(tableType);
			CreateLogOnUpdate(tableType,tableTypeOld,FhirRequest.DeveloperName);
			return new FHIRReturnResult(HttpStatusCode.OK, resource, "Updated", "Updated");
		}

		protected override FHIRReturnResult DeleteResource(string id) {
			T tableType = GetTableBase(id);
			// A missing row still returns 204, so a repeated delete gets the same reply as the
			// first one.
			if(tableType==null) {
				//resource not found, nothing to delete.
				//return result created but do not send back a location value.  FHIR spec treats delete as idempodent which means that the delete 
				//call can be repeated from the user perspective throws no errors and returns the same result.  So pretend in every case that we deleted it
				//I know this isn't traditionally accurate, but we are taking their guidance on this.
				return new FHIRReturnResult(HttpStatusCode.NoContent, null, "Deleted", "Deletion Successful");
			}
			// Subclasses block a delete by throwing, and that exception stops Delete from running.
			ValidateBeforeDelete(tableType);
			Delete(tableType);
			return new FHIRReturnResult(HttpStatusCode.NoContent, null, "Deleted", "Deletion Successful");
		}

		///<summary>Override to perform actions after insert has completed successfully.</summary>
		protected virtual void OnInsertComplete(T tableType) {

		}

		///<summary>validate that it is acceptable to delete the requested resource. Throw exception with necessary messaging if it can't be deleted.</summary>
		protected virtual void ValidateBeforeDelete(T tableTypeDb) {
			
		}

		protected abstract WeldaNex.APIPermission CreatePermission{ get;}
		protected abstract WeldaNex.APIPermission UpdatePermission { get; }
		protected abstract WeldaNex.APIPermission DeletePermission { get; }

		///<summary>Overide this to create log on insert.</summary>
		protected virtual void CreateLogOnInsert(T tableType, string developerName) {
			
		}
		///<summary>Overide this to create log on update.</summary>
		protected virtual void CreateLogOnUpdate(T tableType, T tableTypeOld, string developerName) {
			
		}

		/// <summary>
		/// Maps the HTTP verb to the permission a caller must hold. Matching is exact, so any other
		/// verb or a lowercase one throws a 405.
		/// </summary>
		public override WeldaNex.APIPermission GetApiPermission(string httpMethod) {
			switch(httpMethod) {
				case "GET":
					return ReadPermission;
				case "POST":
					return CreatePermission;
				case "PUT":
					return UpdatePermission;
				case "DELETE":
					return DeletePermission;
			}
			throw new FHIRException("Unsupported http method encountered.", IssueSeverity.error, IssueType.not_supported, HttpStatusCode.MethodNotAllowed);
		}

		///<summary>Retrieves the table type for the specified primary key.  Can return null</summary>
		protected abstract T GetTableBase(string id);
		///<summary>Returns the Resource for the passed in tabletype</summary>
		protected abstract R TableBaseToResource(T tableType);
		///<summary>Returns the T for the Resource passed in</summary>
		protected abstract T ResourceToTableBase(R resource, T tableTypeOld);
		///<summary>Returns a list of Issues if any validation issues found for resource or if problems mapping TableType. </summary>
		protected abstract List<Issue> CheckForIssues(T tableType, R resource);
		///<summary>Assigns fields on a given table type that are necessary for a CRUD operation.</summary>
		protected abstract void AssignNecessaryFields(T tableType);
		///<summary>Creates the passed in table type into database and maps databaseGeneratedPrimaryKey back to the table type.</summary>
		protected abstract void Insert(T tableType, R resource);
		///<summary>Updates tableType to the database.</summary>
		protected abstract void Update(T tableType,T tableTypeOld, R resource);
		///<summary>Deletes the table type from the database.</summary>
		protected abstract void Delete(T tableType);
	}
}
