/*
 * Reads, inserts and deletes rows of the procgroupitem table. GetCompletedProcsForGroups reads the
 * items of all the group notes in one query and their procedures in another, then gives each group
 * the linked procedures whose status is wanted.
 */
using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	public class ProcGroupItems {
		///<summary>For each of the group notes that has items, its procedures whose status is in the list.</summary>
		public static SerializableDictionary<long,List<Procedure>> GetCompletedProcsForGroups(List<long> listGroupNums,List<ProcStat> listProcStats) {
			SerializableDictionary<long,List<Procedure>> retVal=new SerializableDictionary<long,List<Procedure>>();
			if(listGroupNums.Count==0) {
				return retVal;
			}
			List<ProcGroupItem> listItems=RowCrud.SelectMany<ProcGroupItem>("GroupNum IN ("+string.Join(",",listGroupNums.Select(x => SOut.Long(x)))+")");
			List<Procedure> listProcs=RowCrud.SelectMany<Procedure>(listItems.Select(x => x.ProcNum).Distinct().ToList())
				.FindAll(x => listProcStats.Contains(x.ProcStatus));
			foreach(IGrouping<long,ProcGroupItem> group in listItems.GroupBy(x => x.GroupNum)) {
				// A procedure linked to several groups goes into the list of each.
				List<Procedure> listGroupProcs=listProcs.FindAll(x => group.Any(y => y.ProcNum==x.ProcNum));
				// A group whose procedures all have other statuses gets no key rather than an
				// empty list.
				if(listGroupProcs.Count>0) {
					retVal[group.Key]=listGroupProcs;
				}
			}
			return retVal;
		}

		public static void InsertMany(List<ProcGroupItem> listProcGroupItems) {
			foreach(ProcGroupItem item in listProcGroupItems) {
				// Clears any key the item carries before inserting it; the caller's item is
				// changed in place.
				item.ProcGroupItemNum=0;
				RowCrud.Insert(item);
			}
		}

		///<summary>The items of the group note.</summary>
		public static List<ProcGroupItem> GetForGroup(long groupNum) {
			return RowCrud.SelectMany<ProcGroupItem>("GroupNum="+SOut.Long(groupNum));
		}

		public static void DeleteMany(List<long> listProcGroupItemNums) {
			// Returning early keeps the query from ending in IN (), which is not valid SQL.
			if(listProcGroupItemNums.Count==0) {
				return;
			}
			DataCore.NonQ("DELETE FROM procgroupitem WHERE ProcGroupItemNum IN ("+string.Join(",",listProcGroupItemNums.Select(x => SOut.Long(x)))+")");
		}
	}
}
