/*
 * Reads, inserts, updates and deletes fhirdeveloper rows. Each method first checks for the
 * ClientWeb remoting role and, in that role, hands its own method and arguments to Meth and
 * returns that result without running the database code. Delete relies on HasApiKeys to refuse a
 * developer still referenced by any fhirapikey row.
 */
using CalmeFen.Crud;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public class FHIRDevelopers {
		public static FHIRDeveloper GetOne(long fHIRDeveloperNum) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				return Meth.GetObject<FHIRDeveloper>(MethodBase.GetCurrentMethod(),fHIRDeveloperNum);
			}
			return FHIRDeveloperCrud.SelectOne(fHIRDeveloperNum);
		}

		public static List<FHIRDeveloper> GetAll() {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				return Meth.GetObject<List<FHIRDeveloper>>(MethodBase.GetCurrentMethod());
			}
			return FHIRDeveloperCrud.SelectMany("SELECT * FROM fhirdeveloper;");
		}

		public static List<FHIRDeveloper> GetByDeveloperNums(List<long> listDeveloperNums) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				return Meth.GetObject<List<FHIRDeveloper>>(MethodBase.GetCurrentMethod(),listDeveloperNums);
			}
			// This check runs only after the ClientWeb check; an empty list returns an empty
			// result without a query.
			if (listDeveloperNums.Count == 0) {
				return new List<FHIRDeveloper>();
			}
			return FHIRDeveloperCrud.SelectMany("SELECT * FROM fhirdeveloper WHERE FHIRDeveloperNum IN ("+string.Join(",", listDeveloperNums)+")");
		}

		public static bool HasApiKeys(long fHIRDeveloperNum) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				return Meth.GetBool(MethodBase.GetCurrentMethod(),fHIRDeveloperNum);
			}
			// The scalar is compared as a string, so any count other than "0" means the developer
			// has at least one key.
			return DataCore.GetScalar("SELECT COUNT(*) FROM fhirapikey WHERE FHIRDeveloperNum = "+SOut.Long(fHIRDeveloperNum)) != "0";
		}

		public static long Insert(FHIRDeveloper fHIRDeveloper) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				// The returned number is stored on the object, so it carries its key just as after
				// a direct insert.
				fHIRDeveloper.FHIRDeveloperNum=Meth.GetLong(MethodBase.GetCurrentMethod(),fHIRDeveloper);
				return fHIRDeveloper.FHIRDeveloperNum;
			}
			return FHIRDeveloperCrud.Insert(fHIRDeveloper);
		}

		public static void Update(FHIRDeveloper fHIRDeveloper) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				Meth.GetVoid(MethodBase.GetCurrentMethod(),fHIRDeveloper);
				return;
			}
			FHIRDeveloperCrud.Update(fHIRDeveloper);
		}

		public static void Delete(long fHIRDeveloperNum) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				Meth.GetVoid(MethodBase.GetCurrentMethod(),fHIRDeveloperNum);
				return;
			}
			// The caller must remove or relink the developer's keys first; otherwise
			// ApplicationException is thrown and nothing is deleted.
			if (HasApiKeys(fHIRDeveloperNum))
			{
				throw new ApplicationException("Developer is in use.");
			}
			FHIRDeveloperCrud.Delete(fHIRDeveloperNum);
		}
	}
}
