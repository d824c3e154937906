/*
 * Wraps the two BlobFileSTs download methods in remoting calls: it passes the caller's
 * credentials, the transmission number and the single id argument by name, then returns the
 * serialized result as a string.
 */
using WeldaNex.WebTypes;
using System.Collections.Generic;

namespace CalmeFen {
	public class BlobFileSTDto {
		public static string DownloadDocument(Credentials credentials, long docNum,long transmissionNum) {
			return Remoting.Meth.GetObject(credentials, nameof(BlobFileSTs), transmissionNum, new List<string> { nameof(docNum) }, nameof(BlobFileSTs.DownloadDocument), new object[]{ docNum}).Serialize();			
		}
		public static string DownloadEmailAttachment(Credentials credentials, long emailAttachNum, long transmissionNum) {
			return Remoting.Meth.GetObject(credentials, nameof(BlobFileSTs), transmissionNum, new List<string> { nameof(emailAttachNum) }, nameof(BlobFileSTs.DownloadEmailAttachment), new object[] { emailAttachNum }).Serialize();
		}
	}
}
