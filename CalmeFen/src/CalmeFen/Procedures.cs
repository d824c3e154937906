/*
 * Declares a Procedures class with only a public parameterless constructor.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CodeBase;
using CalmeFen;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using CalmeFen.Remoting;
using CalmeFen.Serializing;
using WeldaNex;


namespace CalmeFen {
	public class Procedures {

		public Procedures() {
		}
	}
}
