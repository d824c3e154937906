namespace WeldaNex {
	public class Cache {
		///<summary>What the types name is read again by every program on this database: a signal of each type (Signalods.SetInvalid). The
		///web layer here keeps no caches of its own.</summary>
		public static void Refresh(params InvalidType[] arrayInvalidTypes) {
			foreach(InvalidType invalidType in arrayInvalidTypes) {
				Signalods.SetInvalid(invalidType);
			}
		}
	}
}
