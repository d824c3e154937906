using System;
using System.Text;

namespace CalmeFen {
	///<summary>Text escapes for the generated XML serializers. An XmlReader decodes the entities; ReplaceEscapes then undoes the escape it cannot: \r and the characters that XML 1.0 does not allow at all.</summary>
	public class SerializeStringEscapes {
		///<summary>Starts an escape for a character that XML cannot carry, followed by its code as four hex digits. A private-use character, escaped itself when it occurs in text. \r goes this way too: newline normalization would turn it into \n, and a character reference (&amp;#13;) is lost again when a nested list is passed on with ReadOuterXml.</summary>
		private const char _marker='\uE000';

		///<summary>Returns text that is valid XML element content and reads back as the same string. Null becomes empty.</summary>
		public static string EscapeForXml(string text) {
			if(string.IsNullOrEmpty(text)) {
				return "";
			}
			StringBuilder builder=new StringBuilder(text.Length);
			foreach(char c in text) {
				switch(c) {
					case '&': builder.Append("&amp;"); break;
					case '<': builder.Append("&lt;"); break;
					case '>': builder.Append("&gt;"); break;
					case '"': builder.Append("&quot;"); break;
					case '\'': builder.Append("&apos;"); break;
					default:
						if((c<' ' && c!='\t' && c!='\n') || c==_marker || c=='\uFFFE' || c=='\uFFFF') {
							builder.Append(_marker).Append(((int)c).ToString("X4"));
						}
						else {
							builder.Append(c);
						}
						break;
				}
			}
			return builder.ToString();
		}

		///<summary>Reverses the escapes of EscapeForXml that remain after an XmlReader has decoded the entities. Null becomes empty.</summary>
		public static string ReplaceEscapes(string text) {
			if(string.IsNullOrEmpty(text)) {
				return "";
			}
			if(text.IndexOf(_marker)<0) {
				return text;
			}
			StringBuilder builder=new StringBuilder(text.Length);
			for(int i=0;i<text.Length;i++) {
				if(text[i]==_marker && i+4<text.Length) {
					builder.Append((char)Convert.ToInt32(text.Substring(i+1,4),16));
					i+=4;
				}
				else {
					builder.Append(text[i]);
				}
			}
			return builder.ToString();
		}

		///<summary>Escapes only the markup characters &amp;, &lt; and &gt;, for whole documents (such as a CCD) carried as text, where quotes and line breaks stay as they are.</summary>
		public static string EscapeForXmlCustom(string text) {
			if(string.IsNullOrEmpty(text)) {
				return "";
			}
			return text.Replace("&","&amp;").Replace("<","&lt;").Replace(">","&gt;");
		}

		///<summary>Percent-encodes the text for use as one part of a URL. Null becomes empty.</summary>
		public static string EscapeForURL(string text) {
			if(string.IsNullOrEmpty(text)) {
				return "";
			}
			return Uri.EscapeDataString(text);
		}
	}
}
