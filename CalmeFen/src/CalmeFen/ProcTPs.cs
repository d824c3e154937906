/*
 * Declares ProcTPs in the CalmeFen namespace as a public class with no members.
 */
using CodeBase;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WeldaNex;
using CalmeFen.TableTypes;
using CalmeFen.Crud;
using CalmeFen.Serializing;
using System.Windows.Forms;
using CalmeFen.Remoting;

namespace CalmeFen {
	public class ProcTPs {
	}
}
