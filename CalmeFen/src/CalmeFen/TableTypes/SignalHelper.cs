using System;
using System.Linq;
using WeldaNex;

namespace CalmeFen.TableTypes {
	///<summary>Simple DTO for a security log entry.</summary>
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = true, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class SecurityLogPP {
		///<summary>The date and time of the log.</summary>
		public DateTime LogDateTime;
		///<summary>The text of the log.</summary>
		public string LogText;
	}
	///<summary>Simple DTO to group object types.</summary>
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class StatementHeaderPP {
		///<summary>PK for the statement.</summary>
		public long StatementNum;
		///<summary>PK of the Patient.</summary>
		public long PatNum;
		///<summary>PK of the Guarantors PatNum</summary>
		public long Guarantor;
		///<summary>The document num for the statement, if empty zero.</summary>
		public long DocNum;
		///<summary>PayNum for Superfam if present.</summary>
		public long PayNum;
		///<summary>PatName, can be corrupted.</summary>
		public string PatName;
		///<summary>The date the statement was sent.</summary>
		public DateTime DateSent;
		///<summary>The statement description.</summary>
		public string Desc;
		///<summary>The total balance for the patient.</summary>
		public double BalTotal;
		///<summary>Insurance Estimate.</summary>
		public double InsEst;
		///<summary>The balance for this patient only.</summary>
		public double BalanceEst;
		///<summary>Pull the raw document from the db, if it exsists, use it.</summary>
		public Document DocumentCur;
	}
	///<summary>Simple DTO to group object types.</summary>
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class ViewStatementPP {
		/// <summary>
		/// DocNum is 0 when there is no stored document; ShortGUID identifies the statement link.
		/// </summary>
		public long StatementNum;
		public long PatNum;
		public string PatFName;
		public long DocNum;
		public double BalanceEst;
		public string ShortGUID;
	}
	///<summary>Simple DTO to group commonly used object types for the Payment Portal's ViewStatement method.
	///Grouping data into a DTO allows just one call to venor to get everything that is needed.</summary>
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class ViewStatementActPP {
		/// <summary>
		/// Statement, header and pdf come back together so one call serves the whole page.
		/// </summary>
		public ViewStatementPP Statement;
		public HeaderInfoPP HeaderInfo;
		public BlobFileST StatementPdf;
	}
	///<summary>Simple DTO grouping all related XCharge vars.</summary>
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class XChargeCreditCardPP {
		/// <summary>
		/// Only the masked card number and expiration are carried here.
		/// </summary>
		public long CreditCardNum;
		public long PatNum;
		public string CCNumberMasked;
		public DateTime CCExpiration;
	}
}
