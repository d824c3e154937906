using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using WeldaNex;
using WeldaNex.Crud;
using DataConnectionBase;
using CodeBase;

namespace BrideZo.DataInterface {
	///<summary>This is the interface between the REST handler classes and the DB layer for FHIR subscriptions.</summary>
	public class Subscriptions {
		#region Methods - Public

		#region Conversions

		///<summary>Use during a GET request when converting from a FHIRSubscription to a FHIR Subscription.</summary>
		public static Subscription FHIRSubscriptionToSubscription(WeldaNex.FHIRSubscription fSub) {
			Subscription retVal=new Subscription();
			retVal.id=SOut.Long(fSub.FHIRSubscriptionNum);
			retVal.criteria=fSub.Criteria;
			//Assume the contacts are already ordered ascending by ItemOrder.
			List<ContactPoint> points=new List<ContactPoint>();
			foreach(FHIRContactPoint point in fSub.ListContactPoints) {
				ContactPoint cp=new ContactPoint() {
					system=(ContactPointSystem)point.ContactSystem+1,//Add one because FHIR added an "unknown" value to the start of their ContactPointSystem enum
					value=point.ContactValue,
					use=(ContactPointUse)point.ContactUse+1,//Add one because FHIR added a "temp" value to the start of their ContactPointUse enum
					rank=point.ItemOrder,
					period=new Period(point.DateStart,point.DateEnd)
				};
				points.Add(cp);
			}
			if(points.Count>0) {
				retVal.contact=points;
			}
			retVal.reason=fSub.Reason;
			retVal.status=(SubscriptionStatus)fSub.SubStatus+1;//Add one because FHIR added an "error" value to the start of their status enum
			retVal.error=fSub.ErrorNote;
			retVal.channel=new Channel() {
				type=(SubscriptionChannelType)fSub.ChannelType+1,//Add one because FHIR added an "email" value to the start of their channel type enum
				endpoint=fSub.ChannelEndpoint,
				payload=fSub.ChannelPayLoad,
				header=fSub.ChannelHeader
			};
			retVal.end=fSub.DateEnd;
			return retVal;
		}
		
		///<summary>Used during a PUT request when converting a FHIR Subscription to a FHIRSubscription.  Assumes that
		///the PUT request doesn't include all of the information required to save an acceptable subscription and
		///uses this to make sure it is saveable.</summary>
		public static void AssignNecessaryFields(FHIRSubscription sub) {
			sub.SubStatus=WeldaNex.SubscriptionStatus.Active;
		}

		///<summary>Use during a PUT or POST request when converting a FHIR Subscription to a FHIRSubscription.  Pass in an
		///existing subscription for updates or null for a new subscription.
		///Assume that the passed in subscription already has it's issues checked and fixed.  Calling code should get the fixed
		///subscription back from CheckForIssues.</summary>
		public static FHIRSubscription SubscriptionToFHIRSubscription(Subscription sub,FHIRSubscription fSub,string apiKey) {
			fSub=fSub==null?new FHIRSubscription():fSub.Copy();
			fSub.FHIRSubscriptionNum=SIn.Long(sub.id,true);
			fSub.Criteria=sub.criteria;
			fSub.Reason=sub.reason;
			fSub.SubStatus=(WeldaNex.SubscriptionStatus)sub.status-1;//Subtract one because FHIR added an "error" value to the start of their status enum
			fSub.ErrorNote=sub.error;
			if(sub.channel!=null) {
				fSub.ChannelType=(WeldaNex.SubscriptionChannelType)sub.channel.type-1;//Subtract one because FHIR added an "email" value to the start of their channel type enum
				fSub.ChannelEndpoint=sub.channel.endpoint;
				fSub.ChannelPayLoad=sub.channel.payload;
				fSub.ChannelHeader=sub.channel.header;
			}
			fSub.DateEnd=sub.end;
			//Check an api key and make sure it is valid before setting the key.
			if(!string.IsNullOrEmpty(fSub.APIKeyHash)) {
				ValidateApiKey(fSub,apiKey);
			}
			if(apiKey=="none") {
				fSub.APIKeyHash="none";
			}
			else {
				fSub.APIKeyHash=HashString(apiKey);
			}
			List<FHIRContactPoint> contacts=new List<FHIRContactPoint>();
			if(sub.contact!=null) {
				foreach(ContactPoint point in sub.contact) {
					FHIRContactPoint fpoint=new FHIRContactPoint() {
						ContactSystem=(WeldaNex.ContactPointSystem)point.system-1,//Subtract one because FHIR added an "unknown" value to the start of their ContactPointSystem enum
						ContactValue=point.value,
						ContactUse=(WeldaNex.ContactPointUse)point.use-1,//Subtract one because FHIR added a "temp" value to the start of their ContactPointUse enum
						ItemOrder=point.rank,
						DateStart=point.period==null?DateTime.MinValue:point.period.start,
						DateEnd=point.period==null?DateTime.MinValue:point.period.end
					};
					contacts.Add(fpoint);
				}
			}
			fSub.ListContactPoints=contacts;
			return fSub;
		}

		///<summary>Hashes the given apiKey and checks against the passed in FHIRSubscription's hash.  If not a match then throws an exception with the forbidden
		///http status code.</summary>
		public static void ValidateApiKey(FHIRSubscription fSub,string apiKey) {
			if(fSub.APIKeyHash!=HashString(apiKey)) {
				throw new FHIRException("Invalid Api Key.  Use the api key that used to create this subscription.",IssueSeverity.error,IssueType.forbidden,HttpStatusCode.Forbidden);
			}
		}
		#endregion Conversions
		#region Validation

		///<summary>Checks the given subscription for issues and returns any found issues for a bulk insert.  Also
		///corrects any issues that it can fix (such as setting an off-spec status).</summary>
		public static List<Issue> CheckForIssues(Subscription sub) {
			List<Issue> issues=new List<Issue>();
			#region Validate Criteria (assume we only support Patient and Appointment active search)
			if(string.IsNullOrEmpty(sub.criteria) ||
				(!sub.criteria.ToLower().StartsWith("patient?age") && //Most limited resource that we can know is specifically a subscription criteria.
				!sub.criteria.ToLower().StartsWith("appointment?active")))
			{
				issues.Add(new Issue(IssueSeverity.error,IssueType.not_supported,
					Lans.g("FHIRSubscriptions","Unable to parse subscription criteria.  Please refer to the spec.  Currently only supports " +
					"searching patients and appointments.")));
			}
			else if(sub.criteria.ToLower().StartsWith("patient?age")) {
				if(sub.criteria.ToLower()!="patient?age") { //we do not support null searches yet.
					//Similar to PatientFHIRs.GetPatientFHIRsFromSearch.
					if(sub.criteria.Contains("?")) {
						NameValueCollection nvcUrlParams=System.Web.HttpUtility
							.ParseQueryString(sub.criteria.Substring(sub.criteria.IndexOf("?")));
						try {
							PatientFHIRs.ConstructQuerySearch(nvcUrlParams.AllKeys.ToDictionary(x=>x,x=>nvcUrlParams[x]));
						}
						catch(Exception e) {
							e.DoNothing();
							issues.Add(new Issue(IssueSeverity.error,IssueType.structure,
								Lans.g("FHIRSubscriptions","Unable to parse subscription criteria.  Criteria appears to be in the wrong format or has " +
								"invalid search parameters.  Please refer to the spec.")));
						}
					}
					else {
						issues.Add(new Issue(IssueSeverity.error,IssueType.structure,
							Lans.g("FHIRSubscriptions","Unable to parse subscription criteria.  Missing '?' symbol.  Please refer to the spec.")));
					}
				}
			}
			else if(sub.criteria.ToLower().StartsWith("appointment?active")) {
				if(sub.criteria.ToLower() != "appointment?active") { //we do not support null searches yet.
					//Similar to AppointmentFHIRs.GetAppointmentsFromSearch
					if(sub.criteria.Contains("?")) {
						NameValueCollection nvcUrlParams=System.Web.HttpUtility
							.ParseQueryString(sub.criteria.Substring(sub.criteria.IndexOf("?")));
						try {
							AppointmentFHIRs.ConstructQuerySearchNonDeleted(nvcUrlParams.AllKeys.ToDictionary(x => x, x => nvcUrlParams[x]));
						}
						catch(Exception e) {
							e.DoNothing();
							issues.Add(new Issue(IssueSeverity.error,IssueType.structure,
								Lans.g("FHIRSubscriptions","Unable to parse subscription criteria.  Criteria appears to be in the wrong format or has " +
								"invalid search parameters.  Please refer to the spec.")));
						}
					}
					else {
						issues.Add(new Issue(IssueSeverity.error,IssueType.structure,
							Lans.g("FHIRSubscriptions","Unable to parse subscription criteria.  Missing '?' symbol.  Please refer to the spec.")));
					}
				}
			}
			#endregion Validate Criteria
			#region Validate Channel
			if(sub.channel==null) {
				issues.Add(new Issue(IssueSeverity.error,IssueType.structure,
					Lans.g("FHIRSubscriptions","Subscription channel is required.  Please refer to the spec.")));
			}
			else {
				if(sub.channel.type!=SubscriptionChannelType.rest_hook) {
					//Since this api only supports the rest_hook type this condition should never be met based off of the limited range of possible values
					//for this property.
					issues.Add(new Issue(IssueSeverity.error,IssueType.not_supported,
						Lans.g("FHIRSubscriptions","Subscription channel.type must equal rest_hook currently.  Please refer to the spec.")));
				}
				Uri endpointUri;
				if(!Uri.TryCreate(sub.channel.endpoint,UriKind.Absolute,out endpointUri) ||
					(endpointUri.Scheme!=Uri.UriSchemeHttp&&endpointUri.Scheme!=Uri.UriSchemeHttps)) 
				{
					issues.Add(new Issue(IssueSeverity.error,IssueType.structure,
						Lans.g("FHIRSubscriptions","Subscription channel endpoint must be a valid url.  Please refer to the spec.")));
				}
			}
			#endregion Validate Channel
			return issues;
		}

		///<summary>Simple convenience function designed to be used by WIFHIR only to hash the incoming apikey.  The WIFHIR service
		///decides what key is allowed to be saved with a subscription and is not up to the server to dictate.</summary>
		public static string HashString(string inputString) {
			return Authentication.HashPasswordMD5(inputString);
		}
		#endregion Validation
		#region Queries

		///<summary>Use during a GET request when searching for one specific subscription.
		///Calling code should catch the FHIRException if it fires and return that response to the http request.</summary>
		public static Subscription FindOneSubscription(string id,string apiKey) {
			FHIRSubscription fSub=FHIRSubscriptions.GetOne(SIn.Long(id,true));
			if(fSub==null) {
				return null;
			}
			ValidateApiKey(fSub,apiKey);
			return FHIRSubscriptionToSubscription(fSub);
		}

		///<summary>Use during a GET request when searching subscriptions based on url parameters.</summary>
		public static List<Subscription> GetSubscriptionsFromSearch(IEnumerable<KeyValuePair<string,string>> urlParams) {
			string command=@"SELECT * FROM fhirsubscription ";
			string whereClause="";
			bool hasWhere=false;
			foreach(KeyValuePair<string,string> kv in urlParams) {
				if(kv.Key.ToLower()=="status") {
					command+="INNER JOIN fhirsubscriptionstatusexpander ON (fhirsubscriptionstatusexpander.SubStatus=fhirsubscription.SubStatus AND (";
					hasWhere=true;
					int countSubStatus=0;
					//Split up on commas
					foreach(string status in kv.Value.Split(',')) {
						countSubStatus++;
						if(countSubStatus>1) {
							command+="OR ";
						}
						command+="(TRUE";
						SearchToken token=new SearchToken(status);
						//Parse status
						if(token.IsSystemSpecified) {
							SubscriptionStatus subStatus;
							if(!Enum.TryParse<SubscriptionStatus>(token.System.Replace('-','_').ToLower(),true,out subStatus))
							{
								throw new FHIRException("Invalid Api Key.  Use the api key that used to create this subscription.",
									IssueSeverity.error,IssueType.value,
									"Requested "+Lans.g("FHIRSubscriptions","system")+" value was invalid for parameter.",
									Lans.g("FHIRSubscriptions","Incorrect value for")+" "+kv.Key
									+"[="+kv.Value+"]. "+Lans.g("FHIRSubscriptions","Refer to criteria in the spec for approved "
									+"values."),HttpStatusCode.BadRequest);
							}
							command+=" AND fhirsubscriptionstatusexpander.value="+SOut.Int((int)subStatus);
						}
						//Parse token
						command+=" AND fhirsubscriptionstatusexpander.code='"+SOut.String(token.Code)+"')";
					}
					command+=")";
				}
				else if(kv.Key.ToLower()=="contact") {
					whereClause+="AND fhirsubscription.FHIRSubscriptionNum IN (SELECT FHIRSubscriptionNum FROM fhircontactpoint WHERE "+QueryHelper.ConstructEqualsClause(kv.Value,"ContactValue")+")";	
				}
				else if(kv.Key.ToLower()=="payload") {
					string channelTypeString="";
					//Split up on commas
					foreach(string channelType in kv.Value.Split(',')) {
						SearchToken token=new SearchToken(channelType);
						//Parse channelType
						if(token.IsSystemSpecified && token.System.ToLower()!=SubscriptionChannelType.rest_hook.ToString().ToLower())
						{
							throw new FHIRException("Only Rest Hook type is allowed for payload.",
								IssueSeverity.error,IssueType.structure,HttpStatusCode.BadRequest);
						}
						WeldaNex.SubscriptionChannelType subType;
						if(!Enum.TryParse<WeldaNex.SubscriptionChannelType>(token.Code.Replace('-','_').ToLower(),true,out subType)) {
							throw new FHIRException("Invalid Api Key.  Use the api key that used to create this subscription.",
									IssueSeverity.error,IssueType.value,
									"Requested "+Lans.g("FHIRSubscriptions","system")+" value was invalid for parameter.",
									Lans.g("FHIRSubscriptions","Incorrect value for")+" "+kv.Key
									+"[="+kv.Value+"]. "+Lans.g("FHIRSubscriptions","Refer to criteria in the spec for approved "
									+"values."),HttpStatusCode.BadRequest);
						}
						if(channelTypeString!="") {
							channelTypeString+=",";
						}
						channelTypeString+=SOut.Int((int)subType);
					}
					whereClause+=@"AND ChannelType IN ("+channelTypeString+")";
				}
				else if(kv.Key.ToLower()=="criteria") {
					whereClause+="AND "+QueryHelper.ConstructEqualsClause(kv.Value,"Criteria");
				}
				else if(kv.Key.ToLower()=="reason" || kv.Key.ToLower()=="error") {
					whereClause+="AND "+(kv.Key.ToLower()=="reason" ? "Reason" : "ErrorNote")+" LIKE '"+SOut.String("%"+kv.Value+"%")+"'";
				}
				else if(kv.Key.ToLower()=="type") {
					whereClause+="AND ChannelType="+SOut.Int((int)PIn.Enum<SubscriptionChannelType>(kv.Value,true))+" ";
				}
				else if(kv.Key.ToLower()=="apikeyhash") {
					if(kv.Value!="none") {
						whereClause+="AND APIKeyHash='"+SOut.String(HashString(kv.Value))+"'";
					}
				}
				else {
					throw new FHIRException("Query parameter " + kv.Key + " not supported for Subscription.",
						IssueSeverity.error,IssueType.not_supported,HttpStatusCode.BadRequest);					
				}
			}
			command+=(hasWhere?"":"WHERE TRUE ")+whereClause;
			if(hasWhere) {
				command+=")";
			}
			List<FHIRSubscription> subs=FHIRSubscriptionCrud.SelectMany(command);
			return subs.Select(x=>FHIRSubscriptionToSubscription(x)).ToList();
		}
		#endregion Queries
		#region Process

		///<summary>Puts all active subscriptions into a List converting to FHIR subscriptions first.  Then goes through each subscription and looks to see if
		///the criteria matches any patients that have came in or out of scope since the last time a subscription was pushed for a given subscription.
		///If so then pushes the sub via a web request to the subscribers endpoint.</summary>
		public static void ProcessSubscriptions(DateTime lastProcessed,CodeBase.Logger.IWriteLine log) {
			log.WriteLine("Processing FHIR Subscriptions.  Last processed: "+lastProcessed.ToString(),LogLevel.Verbose);
			int countPublished=0;
			try {
				DeleteForgottenSubscriptions();
				Dictionary<string,string> nvcUrlParams=new Dictionary<string,string>();
				nvcUrlParams.Add("status",SubscriptionStatus.active.ToString());
				List<Subscription> activeSubs=GetSubscriptionsFromSearch(nvcUrlParams);
				foreach(Subscription currentSub in activeSubs) {
					try {
						log.WriteLine("Looking for changes in subscription #"+currentSub.id+" for criteria "+currentSub.criteria,LogLevel.Verbose);
						List<KeyValuePair<string,string>> nvcSubCriteria=new List<KeyValuePair<string,string>>();
						if(currentSub.criteria.Contains("?")) {
							//Parse the criteria into params
							NameValueCollection nvcUrlParamsCriteria=System.Web.HttpUtility
								.ParseQueryString(currentSub.criteria.Substring(currentSub.criteria.IndexOf("?")));
							nvcSubCriteria=nvcUrlParamsCriteria.AllKeys.Where(x=>!string.IsNullOrEmpty(x))
								.Select(x=>new KeyValuePair<string,string>(x,nvcUrlParamsCriteria[x]))
								.ToList();
						}
						//Additionally search for modified since the last time we ran the search to get the modified ones
						nvcSubCriteria.Add(new KeyValuePair<string,string>("_lastUpdated","gt"+lastProcessed.ToString()));//=lastProcessed will be the start of the last run plus the delay time
						List<Resource> results=new List<Resource>();
						if(currentSub.criteria.ToLower().StartsWith("patient?age")) {
							results=PatientFHIRs.GetPatientFHIRsFromSearch(nvcSubCriteria).Cast<Resource>().ToList();
						}
						else if(currentSub.criteria.ToLower().StartsWith("appointment?active")) {
							results=AppointmentFHIRs.GetAppointmentsFromSearch(nvcSubCriteria).Cast<Resource>().ToList();
						}
						if(results.Count>0) {
							log.WriteLine(results.Count+" results for subscription "+string.Join(",",results.Select(x=>x.id)),LogLevel.Verbose);
							using(System.Net.WebClient wc=new System.Net.WebClient()) {
								log.WriteLine("Sending to "+currentSub.channel.endpoint+" using header: "
									+(string.IsNullOrEmpty(currentSub.channel.header)?"none":"(hidden)"),LogLevel.Verbose);
								if(!string.IsNullOrEmpty(currentSub.channel.header)) {
									wc.Headers.Add(currentSub.channel.header);
								}
								wc.UploadValues(currentSub.channel.endpoint,new System.Collections.Specialized.NameValueCollection());
								countPublished++;
							}
						}
					}
					catch(Exception e) {
						log.WriteLine("Error occurred when processing subscription "+currentSub.id+" for endpoint "+currentSub.channel.endpoint+":\r\n"
							+MiscUtils.GetExceptionText(e),LogLevel.Error);
						//Update the sub to state it contains an error
						//We need to compare to see if we made changes, get a non-polluted one for the has table
						FHIRSubscription fSub=SubscriptionToFHIRSubscription(currentSub,null,"none");
						FHIRSubscription fSubOld=fSub.Copy();
						fSub.ErrorNote="FHIR Subscription Processing Error on "+DateTime.Now.ToString()+":\r\n"+e.Message;
						FHIRSubscriptions.Update(fSub,fSubOld);
					}
				}
			}
			catch(Exception e) {
				log.WriteLine("General error on Processing Subscription:\r\n"+MiscUtils.GetExceptionText(e),LogLevel.Error);
			}
			log.WriteLine(countPublished+" subscriptions were published.",LogLevel.Information);
		}

		///<summary>Goes through the FHIRSubscription table and deletes the ones that are completely off spec and unable to make the
		///jump to Subscription for any reason.</summary>
		private static void DeleteForgottenSubscriptions() {
			List<Subscription> subs=GetSubscriptionsFromSearch(new Dictionary<string,string>())
				.Cast<Subscription>().ToList();
			subs.RemoveAll(x=>x.end>=DateTime.Now || x.end.Year<1880);
			if(subs.Count==0) {
				return;//No forgotten subscriptions
			}
			//Subscriptions to delete are those which are "forgotten", meaning their end dates have passed.
			DataCore.NonQ("DELETE FROM fhirsubscription WHERE FHIRSubscriptionNum IN ("
				+string.Join(",",subs.Select(x=>SOut.Long(SIn.Long(x.id,true))))+")",new OdSqlParameter[0]);
		}

		#endregion Process
		#region Resource Capability

		///<summary>Include one for every GET command we have in devtools.</summary>
		public static RestResource GetResourceCapability() {
			RestResource retVal=new RestResource() {
				type=ResourceType.Subscription,
				interaction=new List<ResourceInteraction>()
			};
			retVal.interaction.Add(new ResourceInteraction() {
				code=TypeRestfulInteraction.read
			});
			retVal.interaction.Add(new ResourceInteraction() {
				code=TypeRestfulInteraction.create
			});
			retVal.interaction.Add(new ResourceInteraction() {
				code=TypeRestfulInteraction.update
			});
			retVal.interaction.Add(new ResourceInteraction() {
				code=TypeRestfulInteraction.delete
			});
			retVal.interaction.Add(new ResourceInteraction() {
				code=TypeRestfulInteraction.search_type
			});				
			retVal.versioning=ResourceVersionPolicy.no_version;
			retVal.readHistory=false;
			retVal.updateCreate=false;
			retVal.conditionalCreate=false;
			retVal.conditionalUpdate=false;
			retVal.conditionalDelete=ConditionalDeleteStatus.not_supported;
			retVal.searchParam=new List<RestSearchParam>();
			retVal.searchParam.Add(new RestSearchParam() {
				name="status",
				type=SearchParamType._string,
				documentation="Search on the status of the subscription."
			});
			retVal.searchParam.Add(new RestSearchParam() {
				name="contact",
				type=SearchParamType._string,
				documentation="Search on the subscription contact value."
			});
			retVal.searchParam.Add(new RestSearchParam() {
				name="payload",
				type=SearchParamType._string,
				documentation="Search for channel type in the payload of the subscription."
			});
			retVal.searchParam.Add(new RestSearchParam() {
				name="_payload",
				type=SearchParamType.token,
				documentation="Search for channel type in the payload of the subscription.\r\nCustomizable based off of payload resource."
			});
			retVal.searchParam.Add(new RestSearchParam() {
				name="type",
				type=SearchParamType.token,
				documentation="Search for channel type in the subscription using code only."
			});
			retVal.searchParam.Add(new RestSearchParam() {
				name="criteria",
				type=SearchParamType.uri,
				documentation="Search for the subscription criteria."
			});
			retVal.searchParam.Add(new RestSearchParam() {
				name="reason",
				type=SearchParamType._string,
				documentation="Search for the subscription reason."
			});
			return retVal;
		}
		#endregion Resource Capability
		#endregion Methods - Public
	}
}
