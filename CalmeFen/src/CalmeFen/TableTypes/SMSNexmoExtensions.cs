/*
 * Groups SMSMTUnsent rows into a dictionary keyed by CustPatNum, keeping each group's rows in
 * input order; an empty list yields an empty dictionary.
 */
using System.Collections.Generic;

namespace CalmeFen.TableTypes {
    public static class SMSNexmoExtensions {
        public static Dictionary<long, List<SMSMTUnsent>> GroupByCustPatNum(this List<SMSMTUnsent> all) {
            Dictionary<long, List<SMSMTUnsent>> ret = new Dictionary<long, List<SMSMTUnsent>>();
            foreach(SMSMTUnsent smsAssoc in all) {
                List<SMSMTUnsent> newSMSMTUnsentList = null;
                if(!ret.TryGetValue(smsAssoc.CustPatNum,out newSMSMTUnsentList)) {
                    newSMSMTUnsentList=new List<SMSMTUnsent>();
                }
                newSMSMTUnsentList.Add(smsAssoc);
                // Stores a newly created list under its key; for an existing key this reassigns
                // the same list.
                ret[smsAssoc.CustPatNum]=newSMSMTUnsentList;
            }
            return ret;
        }
    }
}
