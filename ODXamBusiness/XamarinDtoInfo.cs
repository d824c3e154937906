using System.Collections.Generic;

namespace ODXamBusiness {
	///<summary>A mobile app's call: the class and static method to run and its parameters, each serialized by XamConvert, in the method's order.</summary>
	public class XamarinDtoInfo {
		public string ClassName;
		public string MethodName;
		public List<string> ListSerializedParameters;
	}
}
