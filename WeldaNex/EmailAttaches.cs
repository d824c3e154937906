using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the emailattach table.</summary>
	public class EmailAttaches {
		///<summary>The attachments of the email messages.</summary>
		public static List<EmailAttach> GetForEmails(List<long> listEmailMessageNums) {
			if(listEmailMessageNums.Count==0) {
				return new List<EmailAttach>();
			}
			return RowCrud.SelectMany<EmailAttach>("EmailMessageNum IN ("+string.Join(",",listEmailMessageNums.Select(x => SOut.Long(x)))+")");
		}

		///<summary>The row with the key, or null.</summary>
		public static EmailAttach GetOne(long emailAttachNum) {
			return RowCrud.SelectOne<EmailAttach>(emailAttachNum);
		}

		///<summary>The EmailAttachments folder inside the A to Z folder, where the attached files are kept.</summary>
		public static string GetAttachPath() {
			return CodeBase.ODFileUtils.CombinePaths(ImageStore.GetPreferredAtoZpath(),"EmailAttachments");
		}
	}
}
