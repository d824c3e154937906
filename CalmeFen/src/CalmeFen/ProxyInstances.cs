using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using DataConnectionBase;
using WeldaNex;

namespace CalmeFen {
  ///<summary>Database access and a cache for proxy instances.</summary>
  public class ProxyInstances {
      /// <summary>
      /// Maps each registration key number to the proxy instance number it is registered to.
      /// Replaced whole on each refresh, never edited in place, so readers under the lock see one
      /// complete snapshot.
      /// </summary>
      private static Dictionary<long,long> _dictRegistrationKeyNumToProxyInstanceNum;
      /// <summary>
      /// Replaced whole on each refresh, like the dictionary, so a reader sees either the old list
      /// or the new one.
      /// </summary>
      private static List<TableTypes.ProxyInstance> _listProxyInstances;
      private static DateTime _dateTimeLastRefresh;
      private static object _lockDictIntegrator;
      private static object _lockListIntegrator;
      /// <summary>
      /// Held only by the thread doing a refresh; other callers skip or wait depending on whether
      /// the caches have been loaded once.
      /// </summary>
      private static object _lockRefreshCachIfNeeded;
      private static bool _isInitialized;

      static ProxyInstances() {
          _dictRegistrationKeyNumToProxyInstanceNum=new Dictionary<long, long>();
          _listProxyInstances=new List<TableTypes.ProxyInstance>();
          _dateTimeLastRefresh=DateTime.MinValue;
          _lockDictIntegrator=new object();
          _lockListIntegrator=new object();
          _lockRefreshCachIfNeeded=new object();
          _isInitialized=false;
      }

      ///<summary>Refreshes the dictionary and list caches if needed and not in middle of another refresh.</summary>
      public static void RefreshCacheIfNeeded() {
          try {
              // TryEnter lets callers skip a refresh already in progress once the caches hold
              // data, so lookups are not held up by the database query.
              if(!Monitor.TryEnter(_lockRefreshCachIfNeeded)) {
                  if(_isInitialized) {
                      return;//Another thread is refreshing and the caches have already been initialized, so do not wait.
                  }
                  // Before the first load there is nothing to read, so callers must block until
                  // the running refresh finishes.
                  Monitor.Enter(_lockRefreshCachIfNeeded);
                  if(_isInitialized) {
                      return;//Another thread initialized the caches while we were waiting.
                  }
              }
              // Caches are reloaded at most every 5 minutes; a refresh at 10:00 means calls before
              // 10:05 return at once.
              if(_dateTimeLastRefresh.AddMinutes(5) > DateTime.Now) {
                  return;//<5 min old. No need to refresh the caches.
              }
              //_dictRegistrationKeyNumToProxyInstanceNum and _listProxyInstances created during static initialization.
              DataAction.RunEServices(() => {
                  DataTable tableDict=DataCore.GetTable("select HqProxyRegKey.RegKeyNum,HqProxyRegistration.ProxyInstanceNum from HqProxyRegKey join HqProxyRegistration on HqProxyRegKey.RegKeyNum=HqProxyRegistration.RegKeyNum");
                  Dictionary<long,long> dictRegKeyProxyInstance=new Dictionary<long, long>();
                  foreach(DataRow row in tableDict.Rows) {
                      // A key listed by several registration rows keeps the last row's instance
                      // number instead of throwing on a duplicate.
                      dictRegKeyProxyInstance[SIn.Long(row["RegKeyNum"].ToString(),true)]=SIn.Long(row["ProxyInstanceNum"].ToString(),true);
                  }
                  lock(_lockDictIntegrator) {
                      // Swapping in a fully built dictionary means readers never see a half-filled
                      // map.
                      _dictRegistrationKeyNumToProxyInstanceNum=dictRegKeyProxyInstance;//Atomic operation
                  }
                  List<TableTypes.ProxyInstance> listProxyInstances=GetAll();
                  lock(_lockListIntegrator) {
                      _listProxyInstances=listProxyInstances;//Atomic operation
                  }
              });
              // Set only after both caches are swapped in; if the query throws, the time is not
              // updated and the next call tries again.
              _dateTimeLastRefresh=DateTime.Now;
              _isInitialized=true;
          }
          finally {
              // The finally also runs on the early returns, and the lock may never have been
              // taken, so exit only when this thread holds it.
              if(Monitor.IsEntered(_lockRefreshCachIfNeeded)) {
                  Monitor.Exit(_lockRefreshCachIfNeeded);
              }
          }
      }

      ///<summary>Refreshes the caches if needed. Returns a copy to keep the cache itself safe.</summary>
      public static TableTypes.ProxyInstance GetProxyInstanceForRegKeyNum(long regKeyNum) {
          RefreshCacheIfNeeded();
          long proxyInstanceNum=0;
          TableTypes.ProxyInstance proxyInst=null;
          lock(_lockDictIntegrator) {
              // Unknown keys throw rather than return null, so callers must handle the exception.
              if(!_dictRegistrationKeyNumToProxyInstanceNum.TryGetValue(regKeyNum,out proxyInstanceNum)) {
                  throw new Exception("Registration key has not been initialized. RegKeyNum: "+regKeyNum);
              }
          }
          lock(_lockListIntegrator) {
              // A copy is returned so callers cannot change the cached object; the two locks are
              // taken one after the other, so the dictionary and list may come from different
              // refreshes.
              proxyInst=_listProxyInstances.FirstOrDefault(x => x.ProxyInstanceNum==proxyInstanceNum)?.Copy();
          }
          // The key was found but its instance is not in the list, for example when a registration
          // points to an instance that no longer exists.
          if(proxyInst==null) {
              throw new Exception("Registration key couldn't be matched to a proxy instance, restart the proxy service. RegKeyNum: "+regKeyNum+", found invalid proxy instance num: "+proxyInstanceNum);
          }
          return proxyInst;
      }

      ///<summary>Gets all of the proxy instances.</summary>
      public static List<TableTypes.ProxyInstance> GetAll() {
          // Web clients forward the call over remoting; only the server side runs the query.
          if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
              return Meth.GetObject<List<TableTypes.ProxyInstance>>(MethodBase.GetCurrentMethod());
          }
          return Crud.ProxyInstanceCrud.SelectMany("SELECT * FROM proxyinstance");
      }

      public static TableTypes.ProxyInstance GetOne(long proxyInstanceNum) {
          if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
              return Meth.GetObject<TableTypes.ProxyInstance>(MethodBase.GetCurrentMethod(),proxyInstanceNum);
          }
          return Crud.ProxyInstanceCrud.SelectOne(proxyInstanceNum);
      }

      ///<summary>Gets the proxy instance based on MachineName.</summary>
      public static TableTypes.ProxyInstance GetOne(string machineName) {
          if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
              return Meth.GetObject<TableTypes.ProxyInstance>(MethodBase.GetCurrentMethod(),machineName);
          }
          return Crud.ProxyInstanceCrud.SelectOne("SELECT * FROM proxyinstance WHERE MachineName='"+SOut.String(machineName)+"'");
      }

      ///<summary>Not associated to a primary key. Throws if all proxy instances are at maximum load.</summary>
      public static TableTypes.ProxyInstance GetLeastUsedProxyInstance() {
          if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
              return Meth.GetObject<TableTypes.ProxyInstance>(MethodBase.GetCurrentMethod());
          }
          // Picks the instance with the lowest load among those under their load limit and with no
          // pending action; of equal loads, the one with the newest heartbeat.
          TableTypes.ProxyInstance proxyInst=Crud.ProxyInstanceCrud.SelectOne("SELECT * FROM proxyinstance WHERE ProxyLoad<MaximumLoad AND ProxyInstanceAction=0 ORDER BY ProxyLoad,DateTimeHeartbeat DESC LIMIT 1");
          if(proxyInst==null) {
              throw new ApplicationException("Not possible, all proxy instances at maximum load.");
          }
          return proxyInst;
      }

      ///<summary>Updates the specified ProxyInstance with the DateTime specified.</summary>
      public static void UpdateHeartbeat(long proxyInstanceNum,DateTime dateTimeHeartbeat) {
          if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
              Meth.GetVoid(MethodBase.GetCurrentMethod(),proxyInstanceNum,dateTimeHeartbeat);
              return;
          }
          DataCore.NonQ("UPDATE proxyinstance set DateTimeHeartbeat="+SOut.DateT(dateTimeHeartbeat)+" WHERE ProxyInstanceNum="+SOut.Long(proxyInstanceNum));
      }

      ///<summary>Updates the ServiceDirectory and ServiceName of the proxy instance.</summary>
      public static void UpdateServiceInfo(TableTypes.ProxyInstance proxyInst) {
          if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
              Meth.GetVoid(MethodBase.GetCurrentMethod(),proxyInst);
              return;
          }
          DataCore.NonQ("UPDATE proxyinstance set "
              +" ServiceDirectory='"+SOut.String(proxyInst.ServiceDirectory)
              +"',ServiceName='"+SOut.String(proxyInst.ServiceName)
              +"' WHERE ProxyInstanceNum="+SOut.Long(proxyInst.ProxyInstanceNum));
      }

      ///<summary>Executes an insert or update statement directly on the proxysummary table.</summary>
      public static void UpsertProxySummary(long proxyInstanceNum,string connectionSummary) {
          if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
              Meth.GetVoid(MethodBase.GetCurrentMethod(),proxyInstanceNum,connectionSummary);
              return;
          }
          // Inserts an empty row first when none exists, so the update below always has a row to
          // change.
          if(SIn.Int(DataCore.GetScalar("SELECT COUNT(*) FROM proxysummary WHERE ProxyInstanceNum="+SOut.Long(proxyInstanceNum)),true)==0){
              Crud.ProxySummaryCrud.Insert(new TableTypes.ProxySummary() { ProxyInstanceNum=proxyInstanceNum,ConnectionSummary=""});
          }
          // The summary goes in as a parameter rather than inline text because it is free-form and
          // may be long.
          string command="UPDATE proxysummary SET ConnectionSummary="+DbHelper.ParamChar+"connectionSummary WHERE ProxyInstanceNum="+SOut.Long(proxyInstanceNum);
          if(connectionSummary==null) {
              connectionSummary="";
          }
          OdSqlParameter param=new OdSqlParameter("connectionSummary",OdDbType.Text,connectionSummary);
          DataCore.NonQ(command,param);
      }

      ///<summary>Inserts the proxy instance and returns its primary key.</summary>
      public static long Insert(TableTypes.ProxyInstance proxyInstance) {
          if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
              // The key from the server is written back onto the passed object so web and direct
              // callers see the same result.
              proxyInstance.ProxyInstanceNum=Meth.GetLong(MethodBase.GetCurrentMethod(),proxyInstance); 
              return proxyInstance.ProxyInstanceNum;
          }
          return Crud.ProxyInstanceCrud.Insert(proxyInstance);
      }


  }
}
