/*
 * Maps rows of the smsmetric table to SMSMetric objects and back, building SQL text for select,
 * insert, update and delete. Reads run through DataCore.GetTable and then TableToList, which
 * parses each column by name. Writes put numeric and date values straight into the SQL via SOut
 * and pass MetricsJson as a text parameter named metricsJson. Insert and both Update overloads
 * replace a null MetricsJson with an empty string on the caller's object before binding. The class
 * holds no fields, and every method is static.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CodeBase;
using DataConnectionBase;
using CalmeFen.TableTypes;
using WeldaNex;

namespace CalmeFen.Crud{
    public class SMSMetricCrud {
        ///<summary>Gets one SMSMetric object from the database using the primary key.  Returns null if not found.</summary>
        public static CalmeFen.TableTypes.SMSMetric SelectOne(long sMSMetricNum){
            // The key is put into the SQL text through SOut.Long rather than bound as a parameter.
            // TableToList builds an object from every returned row, and only the first is kept.
            string command="SELECT * FROM smsmetric "
                +"WHERE SMSMetricNum = "+SOut.Long(sMSMetricNum);
            List<CalmeFen.TableTypes.SMSMetric> list=TableToList(DataCore.GetTable(command));
            if(list.Count==0) {
                return null;
            }
            return list[0];
        }

        ///<summary>Gets one SMSMetric object from the database using a query.</summary>
        public static CalmeFen.TableTypes.SMSMetric SelectOne(string command){
            // Raw SQL from a ClientWeb caller is rejected before any query is sent, and the
            // exception message includes the full command text.
            if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
                throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
            }
            List<CalmeFen.TableTypes.SMSMetric> list=TableToList(DataCore.GetTable(command));
            if(list.Count==0) {
                return null;
            }
            return list[0];
        }

        ///<summary>Gets a list of SMSMetrics from the database using a query.</summary>
        public static List<CalmeFen.TableTypes.SMSMetric> SelectMany(string command) {
            // Same ClientWeb guard as the string overload of SelectOne. An empty result gives an
            // empty list, not null.
            if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
                throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
            }
            return TableToList(DataCore.GetTable(command));
        }

        ///<summary>Converts a list of SMSMetrics into a DataTable.</summary>
        public static DataTable ListToTable(List<CalmeFen.TableTypes.SMSMetric> listSMSMetrics,string tableName="") {
            // A null or an empty name both fall back to SMSMetric.
            if(string.IsNullOrEmpty(tableName)) {
                tableName="SMSMetric";
            }
            DataTable table=new DataTable(tableName);
            // Columns are added without a type, so they hold strings. Their names match what
            // TableToList reads, so a table built here can be read back by it.
            table.Columns.Add("SMSMetricNum");
            table.Columns.Add("CustPatNum");
            table.Columns.Add("RegistrationKeyNum");
            table.Columns.Add("ClinicNum");
            table.Columns.Add("DateUsage");
            table.Columns.Add("MoMsgCount");
            table.Columns.Add("MetricsJson");
            foreach(CalmeFen.TableTypes.SMSMetric sMSMetric in listSMSMetrics) {
                // The numeric and date fields go through SOut formatting, while MetricsJson is
                // passed through unchanged.
                table.Rows.Add(new object[] {
                    SOut.Long  (sMSMetric.SMSMetricNum),
                    SOut.Long  (sMSMetric.CustPatNum),
                    SOut.Long  (sMSMetric.RegistrationKeyNum),
                    SOut.Long  (sMSMetric.ClinicNum),
                    SOut.Date  (sMSMetric.DateUsage),
                    SOut.Long  (sMSMetric.MoMsgCount),
                                sMSMetric.MetricsJson,
                });
            }
            return table;
        }

        ///<summary>Converts a DataTable to a list of objects.</summary>
        public static List<CalmeFen.TableTypes.SMSMetric> TableToList(DataTable table) {
            List<CalmeFen.TableTypes.SMSMetric> retVal=new List<CalmeFen.TableTypes.SMSMetric>();
            CalmeFen.TableTypes.SMSMetric sMSMetric;
            // Each row is read by column name, so the table must contain all seven columns; a
            // missing column makes the DataRow indexer throw.
            for(int i=0;i<table.Rows.Count;i++) {
                sMSMetric=new CalmeFen.TableTypes.SMSMetric();
                sMSMetric.SMSMetricNum          = SIn.Long  (table.Rows[i]["SMSMetricNum"].ToString(),true);
                sMSMetric.CustPatNum            = SIn.Long  (table.Rows[i]["CustPatNum"].ToString(),true);
                sMSMetric.RegistrationKeyNum    = SIn.Long  (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
                sMSMetric.ClinicNum             = SIn.Long  (table.Rows[i]["ClinicNum"].ToString(),true);
                sMSMetric.DateUsage             = SIn.Date  (table.Rows[i]["DateUsage"].ToString());
                sMSMetric.MoMsgCount            = SIn.Long  (table.Rows[i]["MoMsgCount"].ToString(),true);
                sMSMetric.MetricsJson           = SIn.String(table.Rows[i]["MetricsJson"].ToString());
                retVal.Add(sMSMetric);
            }
            return retVal;
        }

        ///<summary>Inserts one SMSMetric into the database.  Returns the new priKey.</summary>
        public static long Insert(CalmeFen.TableTypes.SMSMetric sMSMetric){
            // Passes useExistingPK as false, so the database assigns the key and the object's
            // SMSMetricNum is overwritten with it.
            return Insert(sMSMetric,false);
        }

        ///<summary>Inserts one SMSMetric into the database.  Provides option to use the existing priKey.</summary>
        public static long Insert(CalmeFen.TableTypes.SMSMetric sMSMetric,bool useExistingPK){
            
            string command="INSERT INTO smsmetric (";
            // The key column and its value are added together in both lists, which keeps the
            // column list and the VALUES list aligned. For example, the key's SOut text then comes
            // first in VALUES, ahead of CustPatNum.
            if(useExistingPK){
                command+="SMSMetricNum,";
            }
            command+="CustPatNum,RegistrationKeyNum,ClinicNum,DateUsage,MoMsgCount,MetricsJson) VALUES(";
            if(useExistingPK){
                command+=SOut.Long(sMSMetric.SMSMetricNum)+",";
            }
            command+=
                     SOut.Long  (sMSMetric.CustPatNum)+","
                +    SOut.Long  (sMSMetric.RegistrationKeyNum)+","
                +    SOut.Long  (sMSMetric.ClinicNum)+","
                +    SOut.Date  (sMSMetric.DateUsage)+","
                +    SOut.Long  (sMSMetric.MoMsgCount)+","
                +DbHelper.ParamChar+"metricsJson)";
            // A null is turned into an empty string before binding, and that change stays on the
            // caller's object.
            if(sMSMetric.MetricsJson==null) {
                sMSMetric.MetricsJson="";
            }
            OdSqlParameter paramMetricsJson=new OdSqlParameter("metricsJson",OdDbType.Text,sMSMetric.MetricsJson);
            // With an existing key, the NonQ result is ignored and the given SMSMetricNum is
            // returned. Otherwise, the NonQ overload taking true supplies the new key, which is
            // stored on the object and then returned.
            if(useExistingPK) {
                DataCore.NonQ(command,paramMetricsJson);
            }
            else {
                sMSMetric.SMSMetricNum=DataCore.NonQ(command,true,paramMetricsJson);
            }
            return sMSMetric.SMSMetricNum;
        }

        ///<summary>Updates one SMSMetric in the database.</summary>
        public static void Update(CalmeFen.TableTypes.SMSMetric sMSMetric){
            // Every non-key column is written whether or not it changed, and the row is chosen by
            // the object's SMSMetricNum.
            string command="UPDATE smsmetric SET "
                +"CustPatNum            =  "+SOut.Long  (sMSMetric.CustPatNum)+", "
                +"RegistrationKeyNum    =  "+SOut.Long  (sMSMetric.RegistrationKeyNum)+", "
                +"ClinicNum             =  "+SOut.Long  (sMSMetric.ClinicNum)+", "
                +"DateUsage             =  "+SOut.Date  (sMSMetric.DateUsage)+", "
                +"MoMsgCount            =  "+SOut.Long  (sMSMetric.MoMsgCount)+", "
                +"MetricsJson           =  "+DbHelper.ParamChar+"metricsJson "
                +"WHERE SMSMetricNum = "+SOut.Long(sMSMetric.SMSMetricNum);
            if(sMSMetric.MetricsJson==null) {
                sMSMetric.MetricsJson="";
            }
            OdSqlParameter paramMetricsJson=new OdSqlParameter("metricsJson",OdDbType.Text,sMSMetric.MetricsJson);
            DataCore.NonQ(command,paramMetricsJson);
        }

        ///<summary>Updates one SMSMetric in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
        public static bool Update(CalmeFen.TableTypes.SMSMetric sMSMetric,CalmeFen.TableTypes.SMSMetric oldSMSMetric){
            // Builds a comma-joined SET list holding only the fields that differ. For example, if
            // only ClinicNum and MoMsgCount differ, the list becomes "ClinicNum = ...,MoMsgCount =
            // ...".
            string command="";
            if(sMSMetric.CustPatNum != oldSMSMetric.CustPatNum) {
                if(command!=""){ command+=",";}
                command+="CustPatNum = "+SOut.Long(sMSMetric.CustPatNum)+"";
            }
            if(sMSMetric.RegistrationKeyNum != oldSMSMetric.RegistrationKeyNum) {
                if(command!=""){ command+=",";}
                command+="RegistrationKeyNum = "+SOut.Long(sMSMetric.RegistrationKeyNum)+"";
            }
            if(sMSMetric.ClinicNum != oldSMSMetric.ClinicNum) {
                if(command!=""){ command+=",";}
                command+="ClinicNum = "+SOut.Long(sMSMetric.ClinicNum)+"";
            }
            if(sMSMetric.DateUsage != oldSMSMetric.DateUsage) {
                if(command!=""){ command+=",";}
                command+="DateUsage = "+SOut.Date(sMSMetric.DateUsage)+"";
            }
            if(sMSMetric.MoMsgCount != oldSMSMetric.MoMsgCount) {
                if(command!=""){ command+=",";}
                command+="MoMsgCount = "+SOut.Long(sMSMetric.MoMsgCount)+"";
            }
            // Strings are compared by value here, so null against an empty string counts as a
            // change, even though a null is later written as empty.
            if(sMSMetric.MetricsJson != oldSMSMetric.MetricsJson) {
                if(command!=""){ command+=",";}
                command+="MetricsJson = "+DbHelper.ParamChar+"metricsJson";
            }
            // When nothing differs, no query is sent and the method returns false.
            if(command==""){
                return false;
            }
            // The parameter is built even when MetricsJson is unchanged and the SET list does not
            // reference it.
            if(sMSMetric.MetricsJson==null) {
                sMSMetric.MetricsJson="";
            }
            OdSqlParameter paramMetricsJson=new OdSqlParameter("metricsJson",OdDbType.Text,sMSMetric.MetricsJson);
            // The row is chosen by the new object's SMSMetricNum; the old object's key is never
            // compared.
            command="UPDATE smsmetric SET "+command
                +" WHERE SMSMetricNum = "+SOut.Long(sMSMetric.SMSMetricNum);
            DataCore.NonQ(command,paramMetricsJson);
            return true;
        }

        ///<summary>Deletes one SMSMetric from the database.</summary>
        public static void Delete(long sMSMetricNum){
            // Deletes by key only. Nothing is returned, so a key with no matching row goes
            // unnoticed by the caller.
            string command="DELETE FROM smsmetric "
                +"WHERE SMSMetricNum = "+SOut.Long(sMSMetricNum);
            DataCore.NonQ(command);
        }
    }
}
