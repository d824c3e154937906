namespace WeldaNex {
	///<summary>Translation of the program's texts. This project holds no translations: every text is shown in the English it is written in.</summary>
	public class Lans {
		///<summary>The text in the user's language; sender names the form or class the text belongs to.</summary>
		public static string g(string sender,string text) {
			return text;
		}
	}
}
