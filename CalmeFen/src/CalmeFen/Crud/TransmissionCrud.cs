/*
 * Maps rows of the transmission table to Transmission objects and back, and runs select, insert,
 * update and delete statements for that table. Reads go through DataCore.GetTable and then
 * TableToList, which reads columns by position, so every select must return the ten columns in
 * table order. Writes build SQL text from SOut-formatted values but pass Tag and Dto as named
 * parameters, first replacing nulls on the object with empty strings. TableType is stored as its
 * enum name by Insert and Update, while ListToTable writes its integer value instead.
 */
using DataConnectionBase;
using WeldaNex;

namespace CalmeFen.Crud{
	public class TransmissionCrud {
		/// <summary>
		/// Looks up a single row by primary key; returns null when no row matches, otherwise the
		/// first row read.
		/// </summary>
		public static CalmeFen.TableTypes.Transmission SelectOne(long transmissionNum){
			string command="SELECT * FROM transmission ";
			command+="WHERE TransmissionNum = "+SOut.Long(transmissionNum);
			System.Collections.Generic.List<CalmeFen.TableTypes.Transmission> listTransmissions=TableToList(WeldaNex.DataCore.GetTable(command));
			if(listTransmissions.Count==0){
				return null;
			}
			return listTransmissions[0];
		}
		public static CalmeFen.TableTypes.Transmission SelectOne(string command){
			// Caller-supplied SQL is refused in the ClientWeb remoting role; the exception carries
			// the command text and nothing is run.
			if(WeldaNex.RemotingClient.RemotingRole==WeldaNex.RemotingRole.ClientWeb){
				throw new System.ApplicationException("not allowed: "+command);
			}
			System.Collections.Generic.List<CalmeFen.TableTypes.Transmission> listTransmissions=TableToList(WeldaNex.DataCore.GetTable(command));
			if(listTransmissions.Count==0){
				return null;
			}
			return listTransmissions[0];
		}
		public static System.Collections.Generic.List<CalmeFen.TableTypes.Transmission> SelectMany(string command){
			// Same guard as SelectOne(string); when the command matches no rows the result is an
			// empty list, not null.
			if(WeldaNex.RemotingClient.RemotingRole==WeldaNex.RemotingRole.ClientWeb){
				throw new System.ApplicationException("not allowed: "+command);
			}
			return TableToList(WeldaNex.DataCore.GetTable(command));
		}
		public static System.Data.DataTable ListToTable(System.Collections.Generic.List<CalmeFen.TableTypes.Transmission> listTransmissions,string tableName=""){
			// A null or empty name both fall back to "Transmission".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="Transmission";
			}
			System.Data.DataTable table=new System.Data.DataTable(tableName);
			// Columns are added without a type, so DataTable makes them string columns, and each
			// value is pre-formatted by SOut before it is stored.
			table.Columns.Add("TransmissionNum");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("TableType");
			table.Columns.Add("FKeyNum");
			table.Columns.Add("TransmissionAttempts");
			table.Columns.Add("DateTimeEntry");
			table.Columns.Add("DateTimeNextRetry");
			table.Columns.Add("DateTimeExpiration");
			table.Columns.Add("Tag");
			table.Columns.Add("Dto");
			foreach(CalmeFen.TableTypes.Transmission transmission in listTransmissions) {
				// TableType goes in as its integer value here, unlike Insert and Update, which
				// store the enum name; TableToList can read both forms because Enum.Parse accepts
				// names as well as numeric strings.
				table.Rows.Add(new object[] {DataConnectionBase.SOut.Long(transmission.TransmissionNum),DataConnectionBase.SOut.Long(transmission.RegistrationKeyNum),DataConnectionBase.SOut.Int((int)transmission.TableType),DataConnectionBase.SOut.Long(transmission.FKeyNum),DataConnectionBase.SOut.Int(transmission.TransmissionAttempts),DataConnectionBase.SOut.DateT(transmission.DateTimeEntry),DataConnectionBase.SOut.DateT(transmission.DateTimeNextRetry),DataConnectionBase.SOut.DateT(transmission.DateTimeExpiration),transmission.Tag,transmission.Dto});
			}
			return table;
		}
		public static System.Collections.Generic.List<CalmeFen.TableTypes.Transmission> TableToList(System.Data.DataTable table){
			System.Collections.Generic.List<CalmeFen.TableTypes.Transmission> listTransmissions=new System.Collections.Generic.List<CalmeFen.TableTypes.Transmission>();
			CalmeFen.TableTypes.Transmission transmission;
			// Each row becomes one new object; an empty table yields an empty list.
			for(int i=0;i<table.Rows.Count;i++) {
				transmission=new CalmeFen.TableTypes.Transmission();
				// Columns are read by index 0 through 9, so the query's column order must match
				// the table's declared order or fields land in the wrong properties.
				transmission.TransmissionNum=DataConnectionBase.SIn.Long(table.Rows[i][0].ToString(),true);
				transmission.RegistrationKeyNum=DataConnectionBase.SIn.Long(table.Rows[i][1].ToString(),true);
				string tableType=table.Rows[i][2].ToString();
				// The one named value is matched directly, skipping the parse.
				if(tableType=="SmsFromMobile") {
					transmission.TableType=CalmeFen.TableTypes.TransmissionTableType.SmsFromMobile;
				}
				else{
					try{
						transmission.TableType=(CalmeFen.TableTypes.TransmissionTableType)System.Enum.Parse(typeof(CalmeFen.TableTypes.TransmissionTableType),tableType);
					}
					catch {
						transmission.TableType=CalmeFen.TableTypes.TransmissionTableType.SmsFromMobile;
					}
				}
				transmission.FKeyNum=DataConnectionBase.SIn.Long(table.Rows[i][3].ToString(),true);
				transmission.TransmissionAttempts=DataConnectionBase.SIn.Int(table.Rows[i][4].ToString(),true);
				transmission.DateTimeEntry=DataConnectionBase.SIn.DateT(table.Rows[i][5].ToString());
				transmission.DateTimeNextRetry=DataConnectionBase.SIn.DateT(table.Rows[i][6].ToString());
				transmission.DateTimeExpiration=DataConnectionBase.SIn.DateT(table.Rows[i][7].ToString());
				transmission.Tag=DataConnectionBase.SIn.String(table.Rows[i][8].ToString());
				transmission.Dto=DataConnectionBase.SIn.String(table.Rows[i][9].ToString());
				listTransmissions.Add(transmission);
			}
			return listTransmissions;
		}
		///<summary>Inserts one Transmission into the database.  Returns the new priKey.</summary>
		public static long Insert(CalmeFen.TableTypes.Transmission transmission){
			return Insert(transmission,false);
		}
		///<summary>Inserts one Transmission into the database.  Inserts at the specified PK value.  Returns that same value.</summary>
		public static long Insert(CalmeFen.TableTypes.Transmission transmission,bool useExistingPK) {
			string command="INSERT INTO transmission (";
			// The key column and the caller's TransmissionNum are added together, in matching
			// positions, so the column list and the VALUES list stay aligned.
			if(useExistingPK)
			{
				command+="TransmissionNum,";
			}
			command+="RegistrationKeyNum,TableType,FKeyNum,TransmissionAttempts,DateTimeEntry,DateTimeNextRetry,DateTimeExpiration,Tag,Dto) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(transmission.TransmissionNum)+",";
			}
			// TableType is written as its quoted enum name; Tag and Dto are placeholders bound by
			// name to the parameters built below.
			command+=
				     SOut.Long(transmission.RegistrationKeyNum)+","
				+"'"+SOut.String(transmission.TableType.ToString())+"',"
				+SOut.Long(transmission.FKeyNum)+","
				+SOut.Int(transmission.TransmissionAttempts)+","
				+SOut.DateT(transmission.DateTimeEntry)+","
				+SOut.DateT(transmission.DateTimeNextRetry)+","
				+SOut.DateT(transmission.DateTimeExpiration)+","
				+DbHelper.ParamChar+"paramTag,"
				+DbHelper.ParamChar+"paramDto)";
			// Nulls are replaced on the caller's object itself, so after the call Tag and Dto are
			// never null.
			if(transmission.Tag==null) {
				transmission.Tag="";
			}
			WeldaNex.OdSqlParameter paramTag=new WeldaNex.OdSqlParameter("paramTag",WeldaNex.OdDbType.Text,transmission.Tag);
			if(transmission.Dto==null) {
				transmission.Dto="";
			}
			WeldaNex.OdSqlParameter paramDto=new WeldaNex.OdSqlParameter("paramDto",WeldaNex.OdDbType.Text,transmission.Dto);
			// With an existing key the caller's TransmissionNum is kept; otherwise
			// NonQ(command,true,...) returns the key the database assigned, which is written back
			// onto the object and then returned.
			if(useExistingPK)
			{
				WeldaNex.DataCore.NonQ(command,paramTag,paramDto);
			}
			else {
				transmission.TransmissionNum=WeldaNex.DataCore.NonQ(command,true,paramTag,paramDto);
			}
			return transmission.TransmissionNum;
		}
		///<summary>Updates one Transmission in the database.</summary>
		public static void Update(CalmeFen.TableTypes.Transmission transmission){
			// Every column except the key is overwritten whatever actually changed; the row is
			// chosen by TransmissionNum.
			string command="UPDATE transmission SET "
				+"RegistrationKeyNum =  "+SOut.Long(transmission.RegistrationKeyNum)+", "
				+"TableType          = '"+SOut.String(transmission.TableType.ToString())+"', "
				+"FKeyNum            =  "+SOut.Long(transmission.FKeyNum)+", "
				+"TransmissionAttempts=  "+SOut.Int(transmission.TransmissionAttempts)+", "
				+"DateTimeEntry      =  "+SOut.DateT(transmission.DateTimeEntry)+", "
				+"DateTimeNextRetry  =  "+SOut.DateT(transmission.DateTimeNextRetry)+", "
				+"DateTimeExpiration =  "+SOut.DateT(transmission.DateTimeExpiration)+", "
				+"Tag                =  "+DbHelper.ParamChar+"paramTag, "
				+"Dto                =  "+DbHelper.ParamChar+"paramDto"
				+" WHERE TransmissionNum = "+SOut.Long(transmission.TransmissionNum);
			// Same null-to-empty rule as Insert, applied to the caller's object.
			if(transmission.Tag==null) {
				transmission.Tag="";
			}
			WeldaNex.OdSqlParameter paramTag=new WeldaNex.OdSqlParameter("paramTag",WeldaNex.OdDbType.Text,transmission.Tag);
			if(transmission.Dto==null) {
				transmission.Dto="";
			}
			WeldaNex.OdSqlParameter paramDto=new WeldaNex.OdSqlParameter("paramDto",WeldaNex.OdDbType.Text,transmission.Dto);
			WeldaNex.DataCore.NonQ(command,paramTag,paramDto);
		}
		///<summary>Updates one Transmission in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
		public static bool Update(CalmeFen.TableTypes.Transmission transmission,CalmeFen.TableTypes.Transmission oldTransmission){
			// Only fields that differ from oldTransmission go into the SET list, joined by commas.
			// Example: if only FKeyNum moves from 5 to 7 on key 12, the command becomes "UPDATE
			// transmission SET FKeyNum = 7 WHERE TransmissionNum = 12".
			string command="";
			if(transmission.RegistrationKeyNum != oldTransmission.RegistrationKeyNum) {
				// The comma is added only once something is already in the list, so the first
				// changed field never has a leading comma.
				if(command!=""){ command+=",";}
				command+="RegistrationKeyNum = "+SOut.Long(transmission.RegistrationKeyNum)+"";
			}
			// Enum comparison is by value, and the new value is stored as its name, as in Insert.
			if(transmission.TableType != oldTransmission.TableType) {
				if(command!=""){ command+=",";}
				command+="TableType = '"+SOut.String(transmission.TableType.ToString())+"'";
			}
			if(transmission.FKeyNum != oldTransmission.FKeyNum) {
				if(command!=""){ command+=",";}
				command+="FKeyNum = "+SOut.Long(transmission.FKeyNum)+"";
			}
			if(transmission.TransmissionAttempts != oldTransmission.TransmissionAttempts) {
				if(command!=""){ command+=",";}
				command+="TransmissionAttempts = "+SOut.Int(transmission.TransmissionAttempts)+"";
			}
			if(transmission.DateTimeEntry != oldTransmission.DateTimeEntry) {
				if(command!=""){ command+=",";}
				command+="DateTimeEntry = "+SOut.DateT(transmission.DateTimeEntry)+"";
			}
			if(transmission.DateTimeNextRetry != oldTransmission.DateTimeNextRetry) {
				if(command!=""){ command+=",";}
				command+="DateTimeNextRetry = "+SOut.DateT(transmission.DateTimeNextRetry)+"";
			}
			if(transmission.DateTimeExpiration != oldTransmission.DateTimeExpiration) {
				if(command!=""){ command+=",";}
				command+="DateTimeExpiration = "+SOut.DateT(transmission.DateTimeExpiration)+"";
			}
			// String != compares contents, so a null old Tag against an empty new Tag still counts
			// as a change.
			if(transmission.Tag != oldTransmission.Tag) {
				if(command!=""){ command+=",";}
				command+="Tag = "+DbHelper.ParamChar+"paramTag";
			}
			if(transmission.Dto != oldTransmission.Dto) {
				if(command!=""){ command+=",";}
				command+="Dto = "+DbHelper.ParamChar+"paramDto";
			}
			// When no field differs, no database call is made and false is returned.
			if(command==""){
				return false;
			}
			// Both parameters are always built and passed, even when the SET list names only one
			// of them or neither.
			if(transmission.Tag==null) {
				transmission.Tag="";
			}
			WeldaNex.OdSqlParameter paramTag=new WeldaNex.OdSqlParameter("paramTag",WeldaNex.OdDbType.Text,transmission.Tag);
			if(transmission.Dto==null) {
				transmission.Dto="";
			}
			WeldaNex.OdSqlParameter paramDto=new WeldaNex.OdSqlParameter("paramDto",WeldaNex.OdDbType.Text,transmission.Dto);
			command="UPDATE transmission SET "+command
				+" WHERE TransmissionNum = "+SOut.Long(transmission.TransmissionNum);
			WeldaNex.DataCore.NonQ(command,paramTag,paramDto);
			return true;
		}
		///<summary>Deletes one Transmission from the database.</summary>
		public static void Delete(long transmissionNum){
			// Removes the row by primary key; the key is formatted into the text, so an empty
			// parameter array is passed.
			string command="DELETE FROM transmission "
				+"WHERE TransmissionNum = "+SOut.Long(transmissionNum);
			WeldaNex.DataCore.NonQ(command,new WeldaNex.OdSqlParameter[0]);
		}
	}
}
