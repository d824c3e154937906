/*
 * Declares an empty WebPayments class in the CalmeFen namespace.
 */
using CodeBase;
using WeldaNex;
using System.Reflection.Emit;
using System.Resources;
using WeldaNex.Crud;    using CodeBase;   using System.Xml.Serialization;

namespace CalmeFen{
	public class WebPayments {
		
	}
}
