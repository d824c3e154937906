using System.Xml.Serialization;

namespace CalmeFen.TableTypes {
	///<summary>Abs class to help us manage web service output. All web services should inherit from here</summary>
	public abstract class WebServiceHQOutputAbs {
		///<summary>Error we return from the code</summary>
		public string Error;

		///<summary>Whether this has an error.</summary>
		[XmlIgnore]
		public bool IsError{
			// A null or an empty Error both count as no error, so setting Error to an empty string
			// clears the error state.
			get{
				return !string.IsNullOrEmpty(Error);
			}
		}

		///<summary>Default constructor for serialization.</summary>
		protected WebServiceHQOutputAbs() {
			
		}


	}
}
