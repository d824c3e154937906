/*
 * Checks a version with a lander web service, then asks an update service for a URL and returns
 * the text of its result node. The second request runs only when the first reply contains a
 * decoded marker string. All failures come back as one exception whose message is a decoded prefix
 * plus the original message. A small helper also loads a query result into a DataTable with a
 * given name.
 */
using System;
using System.Data;
using System.Net;
using System.Text;
using System.Xml;
using WeldaNex;

namespace CalmeFen
{
    public class aaShared
    {
        public const string STRTYPE_MySql = "MySql";

        public static string ValidateVersion(string versionFromURL, string applicationName)
        {
            try
            {
                CalmeFen.WebServiceLander.WebServiceLander webServiceLander = WebServiceLanderProxy.GetWebServiceLanderInstance();
                string programVersion = PrefC.GetString(PrefName.ProgramVersion);
                // The payload joins the URL version, the stored program version and the
                // application name, with decoded separators between them.
                string payload = StringResourceDecoder.DecodeString(1568975477, 1546981248, 1536827707) + versionFromURL
                    + StringResourceDecoder.DecodeString(1166685457, 1546981244, 1536827661) + programVersion
                    + StringResourceDecoder.DecodeString(2140752773, 1546981162, 1536827675) + applicationName
                    + StringResourceDecoder.DecodeString(1226083760, 1546981128, 1536827659);
                DtoWebLander result = new DtoWebLander(webServiceLander.ProcessRequest(DtoWebLander.BuildInput(WebLanderMethodNames.ValidateVersion, payload)));
                // If the reply lacks the marker, a decoded string is returned and the update
                // service is never called.
                if (!result.DtoNode.InnerText.Contains(StringResourceDecoder.DecodeString(264475942, 1546981146, 1536827687)))
                {
                    return StringResourceDecoder.DecodeString(1890646211, 1546981146, 1536827689);
                }
                CalmeFen.com.ixnovex.Service1 updateService = new CalmeFen.com.ixnovex.Service1();
                updateService.Url = PrefC.GetString(PrefName.UpdateServerAddress);
                // A proxy is set only when the stored proxy address differs from a decoded
                // constant; its user name and password come from stored preferences.
                if (PrefC.GetString(PrefName.UpdateWebProxyAddress) != StringResourceDecoder.DecodeString(979065775, 1546981146, 1536827689))
                {
                    IWebProxy proxy = new WebProxy(PrefC.GetString(PrefName.UpdateWebProxyAddress));
                    ICredentials credentials = new NetworkCredential(PrefC.GetString(PrefName.UpdateWebProxyUserName), PrefC.GetString(PrefName.UpdateWebProxyPassword));
                    proxy.Credentials = credentials;
                    updateService.Proxy = proxy;
                }
                // The request body is built in this order: two decoded pieces, the registration
                // key, two decoded pieces, the application name, then two decoded pieces.
                StringBuilder strBuild = new StringBuilder();
                strBuild.Append(StringResourceDecoder.DecodeString(2106046218, 1546981100, 1536827687));
                strBuild.Append(StringResourceDecoder.DecodeString(1496256206, 1546981066, 1536827659));
                strBuild.Append(PrefC.GetString(PrefName.RegistrationKey));
                strBuild.Append(StringResourceDecoder.DecodeString(411171637, 1546981030, 1536827661));
                strBuild.Append(StringResourceDecoder.DecodeString(1328463032, 1546981042, 1536827709));
                strBuild.Append(applicationName);
                strBuild.Append(StringResourceDecoder.DecodeString(1689355569, 1546981020, 1536827711));
                strBuild.Append(StringResourceDecoder.DecodeString(708776222, 1546980972, 1536827705));
                XmlDocument xmlDoc = DtoWebLander.StringToXmlDocument(updateService.RequestPatientPortalURL(DtoWebLander.DecorateXmlString(strBuild.ToString())));
                // The false argument lets a missing error node come back as null, which the check
                // below depends on.
                XmlNode errorNode = DtoWebLander.GetNode(xmlDoc, StringResourceDecoder.DecodeString(554166675, 1546980962, 1536827683), false);
                if (errorNode != null)
                {
                    // This exception is caught below and wrapped again, so callers see the decoded
                    // prefix before the error node's text.
                    throw new Exception(errorNode.InnerText);
                }
                return DtoWebLander.GetNode(xmlDoc, StringResourceDecoder.DecodeString(1209110181, 1546980988, 1536827695)).InnerText;
            }
            catch (Exception ex)
            {
                throw new Exception(StringResourceDecoder.DecodeString(1480569787, 1546980880, 1536827717) + ex.Message);
            }
        }

        public static DataTable GetDataTable(string command, string tableName = "")
        {
            DataTable table = DataCore.GetTable(command);
            // With the default argument, the table's name is set to an empty string, replacing any
            // name DataCore gave it.
            table.TableName = tableName;
            return table;
        }
    }
}
