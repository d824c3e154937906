using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;
using System;
using System.Linq;

namespace CalmeFen {
	public class ShortGuidLookups {
		///<summary>Gets one ShortGuidLookup from the database by matching shortGuid. null if not found.</summary>
		public static ShortGuidLookup GetOne(string shortGuid) {
			// Returns null when no row matches.
			return Crud.ShortGuidLookupCrud.SelectOne("SELECT * from shortguidlookup WHERE ShortGuid = '"+SOut.String(shortGuid)+"'");
		}

		//BIG NOTE: These methods are used in both WeldaNex and CalmeFen.
		//The ConnectionStore determines which database is accessed by considering the connection name, ODHQ or HQMiddleTier (default: OpenDentHQ).
		///<summary>Inserts a new ShortGuidLookup into the database.  Returns the new primary key (shortGuidLookupNum).</summary>
		public static long Insert(ShortGuidLookup shortGuidLookup) {
			return Crud.ShortGuidLookupCrud.Insert(shortGuidLookup);
		}

		///<summary>Straight delete from the database without prior validation.</summary>
		public static void Delete(long shortGuidLookupNum) {
			Crud.ShortGuidLookupCrud.Delete(shortGuidLookupNum);
		}

		///<summary>Generates a unique shortGuid by making some attempts and querying for dups in the database.  Throws an exception if unable to find an unused shortGuid.</summary>
		[DtoIgnoreWebCore(Ignore=DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static string GenerateUniqueGuid() {
			// Counts rows to decide whether a code is a duplicate. A count of 1 or more means it
			// is already taken.
			return ShortGuidHQ.GenerateUniqueGuid(s => {
				return SIn.Int(DataCore.GetScalar("SELECT COUNT(*) from shortguidlookup WHERE ShortGuid = '"+SOut.String(s)+"'").ToString(),true) >= 1;
			});
		}
	}
}
