using WeldaNex;
using System.Linq;
using CalmeFen;

namespace CalmeFen.TableTypes {
	/// <summary>
	/// Not a DB table but represents an input to the WebServiceHQ
	/// </summary>
	[TableTypeWebCore(HasJavaTableType=false,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=false,AutoGenCSharpDataInterface=false)]
	public class WebServiceHQValidateVersion {
		/// <summary>
		/// Version of the desktop program being checked.
		/// </summary>
		public string ProgramVersion;
		/// <summary>This identifies the version of the ASP.NET code, AKA the InternalTools solution, aka the cloud. We have to sync this everytime we upload new code over the Internet Variables
		///returned from HQ so that we know what version we're on. When we uploaded cloud updates we push up the new version number to every clinic's database so we can validate on OD proper
		///so that the desktop client says in sync with its data store.</summary>
		public string WebAppVersion;
		/// <summary>
		/// Identifies which eService the version check is for.
		/// </summary>
		public eServiceCode EServiceCode;
		/// <summary>
		/// Parameterless constructor, kept for serialization.
		/// </summary>
		public WebServiceHQValidateVersion(){

		}
	}
}
