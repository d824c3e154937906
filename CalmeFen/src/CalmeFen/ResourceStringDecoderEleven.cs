namespace CalmeFen {
	///<summary>Stand-in for a decoder of hidden strings (the statement query of ViewStatementActPPs) that is not part of this code. It decodes nothing and gives no plain text.</summary>
	internal static class ResourceStringDecoderEleven {
		internal static string DecodeResourceStringEleven(int key,int start,int length) {
			return "";
		}
	}
}
