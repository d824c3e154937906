namespace WeldaNex {
	///<summary>A setting a user saved for itself: a row (Fkey, of the kind FkeyType) and a value.</summary>
	[CrudTable]
	public class UserOdPref:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long UserOdPrefNum;
		public long UserNum;
		public long Fkey;
		public UserOdFkeyType FkeyType;
		public string ValueString;
	}

	///<summary>The kind of row userodpref.Fkey points to. Stored as its number.</summary>
	public enum UserOdFkeyType {
		///<summary>The clinic the user last chose.</summary>
		Clinic
	}
}
