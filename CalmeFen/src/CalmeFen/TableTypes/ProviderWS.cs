using System;
using WeldaNex;

namespace CalmeFen.TableTypes {
	///<summary>Object used as a data transfer object for Provider entries for Callback Schedulers.
	///This object omits potentially sensitive Provider data.</summary>
	[TableTypeWebCore(HasJavaTableType=true,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=false,AutoGenCSharpDataInterface=true)]
	public class ProviderWS {
		/// <summary>
		/// Only display fields are carried; everything else on Provider is left out of this DTO.
		/// </summary>
		public long ProvNum;
		public string Abbr;
		public string LName;
		public string FName;
		public string MI;
		public string Suffix;
		public string WebSchedDescript;
		public string WebSchedImageBase64;

		///<summary>Explicit operator to convert Provider into ProviderWS.</summary>
		public static explicit operator ProviderWS(Provider prov) {
			return new ProviderWS(){
				Abbr					=prov.Abbr,
				FName					=prov.FName,
				LName					=prov.LName,
				MI						=prov.MI,
				ProvNum				=prov.ProvNum,
				Suffix				=prov.Suffix,
				WebSchedDescript	=prov.WebSchedDescript,
				WebSchedImageBase64	=ProviderC.GetWebSchedImageString(prov.WebSchedImageBase64)
			};
		}
	}
}
