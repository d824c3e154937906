using System;

namespace WeldaNex {
	///<summary>A row of the commlog table: a note of a communication with the patient.</summary>
	[Serializable]
	[CrudTable]
	public class Commlog:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long CommlogNum;
		public long PatNum;
		public DateTime CommDateTime;
		///<summary>The DefNum of its commlog type (DefCat.CommLogTypes).</summary>
		public long CommType;
		public string Note;
		public CommItemMode Mode_;
		public CommSentOrReceived SentOrReceived;
		public long UserNum;
		public DateTime DateTimeEnd;
		///<summary>What made the commlog.</summary>
		public CommItemSource CommSource;
	}

	///<summary>How the communication was made. Stored as its number.</summary>
	public enum CommItemMode {
		None,
		Email,
		Mail,
		Phone,
		InPerson,
		Text
	}

	///<summary>Stored as its number.</summary>
	public enum CommSentOrReceived {
		Neither,
		Sent,
		Received
	}

	///<summary>The commlog types the program writes by itself; a commlog type definition with the name in its ItemValue is the one used.</summary>
	public enum CommItemSource {
		User,
		OtherAutomated
	}

	public enum CommItemTypeAuto {
		MISC,
		WEB,
		APPT
	}
}
