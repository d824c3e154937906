/*
 * Turns a HomeActWS record into an XML string whose element names match the cases Deserialize
 * looks for. Each flag is written as 1 or 0 inside its own element, all under one root.
 */
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DataConnectionBase;
using CalmeFen.TableTypes;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

namespace CalmeFen.Serializing
{
    /// <summary>
    /// Handles the serialization and deserialization of the HomeActWS class.
    /// </summary>
    public partial class HomeActWS  // this file just contains the constructors and the Serialize methods
    {
        public HomeActWS()
        {
        }

        public static string Serialize(TableTypes.HomeActWS homeactws)
        {
            StringBuilder sb = new StringBuilder();
            // A null record becomes a self-closed root, which Deserialize maps back to null.
            if (homeactws == null)
            {
                sb.Append(@"<HomeActWS/>");
                return sb.ToString();
            }
            sb.Append(@"<HomeActWS>");
            // For example, a record with only DoAllowChildren set writes
            // <DoAllowChildren>1</DoAllowChildren>, followed by 0 for each of the other three
            // flags.
            sb.Append(@"<DoAllowChildren>").Append(homeactws.DoAllowChildren ? 1 : 0).Append(@"</DoAllowChildren>");
            sb.Append(@"<DoVerifyInfo>").Append(homeactws.DoVerifyInfo ? 1 : 0).Append(@"</DoVerifyInfo>");
            sb.Append(@"<Do2StepEmailAuth>").Append(homeactws.Do2StepEmailAuth ? 1 : 0).Append(@"</Do2StepEmailAuth>");
            sb.Append(@"<Do2StepTextAuth>").Append(homeactws.Do2StepTextAuth ? 1 : 0).Append(@"</Do2StepTextAuth>");
            sb.Append(@"</HomeActWS>");
            return sb.ToString();
        }
    }
}
