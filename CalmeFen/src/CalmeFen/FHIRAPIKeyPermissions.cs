/*
 * Reads and inserts rows of the fhirapikeypermission table, each pairing one API key number with
 * one APIPermission value. Lookups by key go through GetAllByKeys, and GetPermissionsForKey
 * reduces those rows to just their permission values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CalmeFen.Crud;
using MySql.Data.MySqlClient;
using WeldaNex;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public class FHIRAPIKeyPermissions {

		public static List<FHIRAPIKeyPermission> GetAll() {
			return FHIRAPIKeyPermissionCrud.SelectMany("SELECT * FROM fhirapikeypermission");
		}

		public static List<APIPermission> GetPermissionsForKey(long fHIRAPIKeyNum) {
			List<FHIRAPIKeyPermission> apiPermsForKey = GetAllByKeys(new List<long>() { fHIRAPIKeyNum });
			return apiPermsForKey.Select(x => x.Permission).ToList();
		}

		public static List<FHIRAPIKeyPermission> GetAllByKeys(List<long> listFHIRAPIKeyNums) {
			// An empty list would produce an empty "IN ()" clause, so the query is skipped and an
			// empty result is returned instead.
			if (listFHIRAPIKeyNums.Count == 0) {
				return new List<FHIRAPIKeyPermission>();
			}
			return FHIRAPIKeyPermissionCrud.SelectMany("SELECT * FROM fhirapikeypermission WHERE FHIRAPIKeyNum IN (" + string.Join(",", listFHIRAPIKeyNums) + ")");
		}

		public static long Insert(FHIRAPIKeyPermission fHIRAPIKeyPermission) {
			// In the ClientWeb role the insert is passed to Meth with this method and the object,
			// and the returned number is written back onto the object, so callers find the new
			// primary key on it in both roles.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				fHIRAPIKeyPermission.FHIRAPIKeyPermissionNum=Meth.GetLong(MethodBase.GetCurrentMethod(),fHIRAPIKeyPermission);
				return fHIRAPIKeyPermission.FHIRAPIKeyPermissionNum;
			}
			return FHIRAPIKeyPermissionCrud.Insert(fHIRAPIKeyPermission);
		}
	}
}
