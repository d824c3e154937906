/*
 * Exposes create, read, update and delete for FHIR Subscription resources, each gated by the
 * FHIRIntegration permission. The base read-write controller drives the flow, and these overrides
 * load the stored FHIRSubscription row, convert between the resource and that row, check issues,
 * fill needed fields and persist. The request's API key is carried into conversion,
 * single-resource reads and the pre-delete check.
 */
using System.Collections.Generic;
using DataConnectionBase;
using WeldaNex;
using BrideZo.DataInterface;

namespace BrideZo {	
	///<summary>Subscription endpoints</summary>
	public class SubscriptionController:FHIRReadWriteController<Subscription,FHIRSubscription> {
		public SubscriptionController() {
		}

		protected override APIPermission CreatePermission {
			get {
				return APIPermission.FHIRIntegration;
			}
		}

		protected override APIPermission UpdatePermission {
			get {
				return APIPermission.FHIRIntegration;
			}
		}

		protected override APIPermission ReadPermission {
			get {
				return APIPermission.FHIRIntegration;
			}
		}

		protected override APIPermission DeletePermission {
			get {
				return APIPermission.FHIRIntegration;
			}
		}

		protected override FHIRSubscription GetTableBase(string id) {
			// The string id is parsed as a long key for the stored row before it is fetched.
			return FHIRSubscriptions.GetOne(SIn.Long(id,true));
		}

		protected override Subscription TableBaseToResource(FHIRSubscription tableType) {
			return Subscriptions.FHIRSubscriptionToSubscription(tableType);
		}

		protected override FHIRSubscription ResourceToTableBase(Subscription sub,FHIRSubscription subF) {
			// The request's API key is passed with the resource so the conversion can tie the
			// stored row to the caller.
			return Subscriptions.SubscriptionToFHIRSubscription(sub,subF,FhirRequest.ApiKey);
		}

		protected override List<Issue> CheckForIssues(FHIRSubscription subF,Subscription sub) {
			// Issues are judged from the incoming resource alone.
			return Subscriptions.CheckForIssues(sub);
		}

		protected override void AssignNecessaryFields(FHIRSubscription tableType) {
			Subscriptions.AssignNecessaryFields(tableType);
		}

		protected override void Insert(FHIRSubscription subF,Subscription resource) {
			FHIRSubscriptions.Insert(subF);
		}

		protected override void Update(FHIRSubscription subF,FHIRSubscription tableTypeOld,Subscription resource) {
			// Fields are assigned again here, so the changed row is saved with them filled.
			Subscriptions.AssignNecessaryFields(subF);
			FHIRSubscriptions.Update(subF);
		}

		protected override List<Subscription> GetResourcesFromSearch(SerializableDictionary<string,string> urlParams) {
			return Subscriptions.GetSubscriptionsFromSearch(urlParams);
		}

		protected override Subscription GetOneResource(string id,SerializableDictionary<string,string> urlParams) {
			// The API key goes with the id, so a single read is looked up in the caller's context.
			return Subscriptions.FindOneSubscription(id,FhirRequest.ApiKey);
		}

		protected override void ValidateBeforeDelete(FHIRSubscription fSub) {
			// The row is checked against the request's API key before the base controller goes on
			// to Delete.
			Subscriptions.ValidateApiKey(fSub,FhirRequest.ApiKey);
		}

		///<summary>Performs the actual deletion of the subscription.</summary>
		protected override void Delete(FHIRSubscription tableType) {
			FHIRSubscriptions.Delete(tableType.FHIRSubscriptionNum);
		}
	}
}
