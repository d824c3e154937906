namespace CalmeFen.Const {
	///<summary>Settings of the text the portal shows.</summary>
	public class MsgText {
		///<summary>The language and culture of the portal's text and numbers.</summary>
		public const string LangISOTag="en-US";
	}
}
