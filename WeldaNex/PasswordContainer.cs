namespace WeldaNex {
	///<summary>A password as stored: how it was hashed, the salt and the hash.</summary>
	public class PasswordContainer {
		public HashTypes HashType;
		public string Salt;
		public string Hash;

		public PasswordContainer(HashTypes hashType,string salt,string hash) {
			HashType=hashType;
			Salt=salt;
			Hash=hash;
		}
	}

	public enum HashTypes {
		None,
		SHA512
	}
}
