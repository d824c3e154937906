using System.Linq;
using CalmeFen;

namespace CalmeFen.TableTypes {
	/// <summary>
	/// Pulled from the Anchors online demo
	/// Represents each row in the JSON file that represents a template link for forms
	/// </summary>
	[TableTypeWebCore(HasJavaTableType=true,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=false,AutoGenCSharpDataInterface=false)]
	public class UrlAnchorST {
		///<summary>Pulled from JSON 'description'</summary>
		public string Description;
		///<summary>Pulled from JSON 'url'</summary>
		public string URL;
		///<summary>Pulled from JSON 'anchorText'</summary>
		public string AnchorText;
		/// <summary>
		/// Parameterless constructor, kept for deserializing the JSON file rows.
		/// </summary>
		public UrlAnchorST(){

		}
	}
}
