// Stand-in for the cloud file storage an office may keep its A to Z folder in (Dropbox, Amazon S3 and the like), which is not part of this code.
// No call leaves this machine: each one is recorded in Sent, and no file is found in the cloud. Compiled into WeldaNex/WeldaNex.csproj.
using System.Collections.Generic;

namespace WeldaNex {
	public class CloudStorage {
		///<summary>Each call made, as its name and arguments.</summary>
		public static List<string> Sent=new List<string>();

		///<summary>Downloads the file of the cloud folder; here no file is there, so the content is empty.</summary>
		public static OpenDentalCloud.Core.TaskStateDownload Download(string folder,string fileName,bool doRunAsync) {
			lock(Sent) {
				Sent.Add("Download "+folder+" "+fileName+" "+doRunAsync);
			}
			return new OpenDentalCloud.Core.TaskStateDownload { FileContent=new byte[0] };
		}
	}
}

namespace OpenDentalCloud.Core {
	///<summary>The outcome of a cloud download: the bytes of the file.</summary>
	public class TaskStateDownload {
		public byte[] FileContent;
	}
}
