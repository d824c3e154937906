namespace BrideZo {
	///<summary>Parses a token search value: "code", "system|code" or "|code" (no system). A modifier after a colon in the code, e.g. "name:desc",
	///is kept as Type.</summary>
	public class SearchToken {
		///<summary>The system of codes that stand for definitions (Def rows) of this server.</summary>
		public const string OD_SYSTEM_DEF_BASE="urn:meldarel:def";
		public string System;
		public string Code;
		///<summary>The text after a colon in the code, or "".</summary>
		public string Type;
		///<summary>True if the value held a '|'. The system can still be "".</summary>
		public bool IsSystemSpecified;

		public SearchToken(string value) {
			value=value??"";
			System="";
			Code=value;
			Type="";
			int indexBar=value.IndexOf('|');
			if(indexBar>=0) {
				IsSystemSpecified=true;
				System=value.Substring(0,indexBar);
				Code=value.Substring(indexBar+1);
			}
			int indexColon=Code.IndexOf(':');
			if(indexColon>=0) {
				Type=Code.Substring(indexColon+1);
				Code=Code.Substring(0,indexColon);
			}
		}
	}
}
