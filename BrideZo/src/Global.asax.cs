/*
 * Startup initializes the core, then registers and finalizes the Web API configuration.
 */
using System.Web;
using System.Web.Http;
using System.Web.Routing;

namespace BrideZo
{
	public class WebApiApplication : System.Web.HttpApplication
	{
		protected void Application_Start()
		{
			CalmeFen.InitWebCore.Init(HttpRuntime.BinDirectory,HttpRuntime.AppDomainAppPath,doThrowOnFail:false);
			WebApiConfig.Register(GlobalConfiguration.Configuration);
			// Runs after Register, so it finalizes the routes and formatters set there.
			GlobalConfiguration.Configuration.EnsureInitialized();
		}
	}
}
