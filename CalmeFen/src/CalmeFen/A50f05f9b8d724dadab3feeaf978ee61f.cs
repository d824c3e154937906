namespace CalmeFen {
	///<summary>Stand-in for the missing decoder of the hidden strings that Serializing.BlockoutMW names by three numbers. It decodes nothing: every string is empty.</summary>
	public class A50f05f9b8d724dadab3feeaf978ee61f {
		public static string A53bdf8628ad54b08b3a7010e49487f33(int key,int start,int length) {
			return "";
		}
	}
}
