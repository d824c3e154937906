using System.Collections.Generic;

namespace CalmeFen {
	///<summary> This is the dto object used when calling the remoting role version of these same named methods.  
	///These methods include the credentials in the request, which gives them additional security over making calls to WeldaNex directly.
	///</summary>

	public class EhrCCDDto {

		public static string GetDownloadCCDForPatient(Credentials credentials,long patNumRegarding,long transmissionNum) {
			return Remoting.Meth.GetTable(credentials,CcdRemotingStrings.A013586bce3cf405393bb92331fefe297(1843587718,1253815292,560599985),transmissionNum,new List<string> { "PatNumRegarding" },new object[] { patNumRegarding }).Serialize();
		}

		public static string ViewedPatientCCD(Credentials credentials,long patNumRegarding,long transmissionNum) {
			return Remoting.Meth.GetString(credentials,CcdRemotingStrings.A013586bce3cf405393bb92331fefe297(1699107944,1253815202,560600001),transmissionNum,new List<string> { "PatNumRegarding" },new object[] { patNumRegarding }).Serialize();
		}

		public static string SendCCDForPatient(Credentials credentials,long patNumRegarding,string toAddress,string subject,string body,long transmissionNum) {
			return Remoting.Meth.GetVoid(credentials,CcdRemotingStrings.A013586bce3cf405393bb92331fefe297(1465397444,1253815108,560600003),transmissionNum,new List<string> { "PatNumRegarding","toAddress","subject","body" },new object[] { patNumRegarding,toAddress,subject,body }).Serialize();
		}
	}
}
