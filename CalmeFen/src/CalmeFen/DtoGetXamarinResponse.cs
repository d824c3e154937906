using System;

namespace CalmeFen {
	public class DtoGetXamarinResponse:DataTransferObject {
		///<summary>A XamarinDtoInfo, already serialized as JSON.</summary>
		public string XamarinDtoInfoJSON;

		///<summary>Type matches the class name for serialization.</summary>
		public DtoGetXamarinResponse() {
			Type="DtoGetXamarinResponse";
		}
	}
}
