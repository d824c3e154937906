/*
 * Loads one statement by its short id, together with header info for the statement's clinic and,
 * when asked, its PDF. A lookup of unknown content, which includes the id after SOut.String,
 * returns the row; a missing statement or a failed download becomes an ODException.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using CodeBase;
using WeldaNex;

namespace CalmeFen {
	public class ViewStatementActPPs {
		public ViewStatementActPPs() {
		}

		public static TableTypes.ViewStatementActPP GetStatementByShortGuid(Credentials credentials, string shortGuid,bool doGetPdf) {
			DataTable table=aaShared.GetDataTable(ResourceStringDecoderEleven.DecodeResourceStringEleven(1681131141,761945006,152236610)
				+DataConnectionBase.SOut.String(shortGuid)+ResourceStringDecoderEleven.DecodeResourceStringEleven(1407235256,761944994,152236138),
				ResourceStringDecoderEleven.DecodeResourceStringEleven(1025009927,761944968,152236148));
			TableTypes.ViewStatementActPP vsa = new TableTypes.ViewStatementActPP();
			vsa.Statement=Serializing.ViewStatementPP.FromDataTable(table).FirstOrDefault();
			if(vsa.Statement==null) {
				throw new ODException("Invalid Id");
			}
			// The first row is present here because Statement was found above.
			vsa.HeaderInfo = HeaderInfoPPs.GetHeaderInfoForClinic(credentials,DataConnectionBase.SIn.Long(table.Rows[0]["ClinicNum"].ToString(),true));
		  if (doGetPdf) {
				try {
					vsa.StatementPdf = BlobFileSTs.DownloadDocument(credentials,vsa.Statement.DocNum);
				}
				catch (Exception e) {
					// The original error is dropped, so callers only see "File not found".
					e.DoNothing();
					throw new ODException("File not found");
				}
			}
			return vsa;
		}

	}
}
