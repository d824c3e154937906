namespace WeldaNex {
	///<summary>Rows of the webhostsynch table: office rows (by FKeyType) that the dedicated web server mirrors.</summary>
	public class WebServer_WebHostSynchs {
		///<summary>The kind of row webhostsynch.FKey points to. Stored as its number.</summary>
		public enum WebHostSynchType {
			Userod
		}
	}
}
