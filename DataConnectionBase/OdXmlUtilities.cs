namespace DataConnectionBase {
	public class OdXmlUtilities {
		///<summary>How the serializers write a date and time into XML and read it back (ParseExact): 2024-05-31 14:05:09.</summary>
		public const string c_xmlWriteFormat="yyyy-MM-dd HH:mm:ss";
	}
}
