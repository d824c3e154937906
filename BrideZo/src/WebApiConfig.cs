/*
 * Sets JSON output to drop null properties and use the FHIR enum converter and contract resolver.
 * It then maps attribute routes and three convention routes, the last of which catches every other
 * path.
 */
using System.Web.Http;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json;

namespace BrideZo
{
	public static class WebApiConfig
	{
		public static void Register(HttpConfiguration config)
		{
			config.Formatters.JsonFormatter.SerializerSettings.Converters.Add(new FHIRStringEnumConverter());
			config.Formatters.JsonFormatter.SerializerSettings.NullValueHandling = NullValueHandling.Ignore;
			config.Formatters.JsonFormatter.SerializerSettings.ContractResolver = new FHIRContractResolver();
			// Web API routes
			config.MapHttpAttributeRoutes();
			// Order matters
			config.Routes.MapHttpRoute("RefreshCacheController", "refreshcache", new {controller = "RefreshCache", action = "Proxy"});
			config.Routes.MapHttpRoute("ManageController", "manage/{action}", new { controller = "Manage" });
			// The catch-all must stay last; placed earlier, it would take refreshcache and manage
			// requests.
			config.Routes.MapHttpRoute("HqFHIRController", "{*anything}", new { controller = "HqFHIR", action = "Proxy" });
		}
	}
}
