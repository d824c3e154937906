using System.CodeDom.Compiler;
using System.Security.Permissions;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using WeldaNex;

namespace CalmeFen.WebServiceLander {
	[GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
	public delegate void GetAvailableVersionsCompletedEventHandler(object sender, GetAvailableVersionsCompletedEventArgs e);

	[GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
	public delegate void ProcessRequestCompletedEventHandler(object sender, ProcessRequestCompletedEventArgs e);
}
