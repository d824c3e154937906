/*
 * Declares an empty class with no members.
 */
using WeldaNex;
using System.Web;

namespace CalmeFen {
	public class Operatories {
	}
}
