namespace WeldaNex {
	///<summary>One email of the office, in plain text.</summary>
	public class EmailMessage {
		public string FromAddress;
		public string ToAddress;
		public string Subject;
		public string BodyText;
	}
}
