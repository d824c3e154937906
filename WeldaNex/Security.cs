namespace WeldaNex {
	public class Security {
		///<summary>The user logged in to the calling program, which sets it.</summary>
		public static Userod CurUser { get; set; }
	}
}
