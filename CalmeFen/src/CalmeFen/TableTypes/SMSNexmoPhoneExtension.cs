using System.Collections.Generic;

namespace CalmeFen.TableTypes {
    ///<summary>This class id used to group SMSPhones by a props value</summary>
    public static class SMSNexmoPhoneExtension {
        ///<summary>This method act like a custom GroupBy that groups a collection by CustPatNum</summary>
        public static Dictionary<long,List<SMSPhone>> GroupByCustPatNum(this List<SMSPhone> all) {
            // Same grouping as SMSNexmoExtensions.GroupByCustPatNum, but for SMSPhone.
            Dictionary<long,List<SMSPhone>> ret=new Dictionary<long,List<SMSPhone>>();
            foreach(SMSPhone smsAssoc in all) {
                List<SMSPhone> newSMSPhoneList=null;
                // The first phone seen for a CustPatNum creates that group's list. Input order is
                // kept inside each group. A null list or a null element throws.
                if(!ret.TryGetValue(smsAssoc.CustPatNum,out newSMSPhoneList)) {
                    newSMSPhoneList=new List<SMSPhone>();
                }
                newSMSPhoneList.Add(smsAssoc);
                // Stores the list back. This is only needed when the list was just created,
                // because the reference is the same on later hits.
                ret[smsAssoc.CustPatNum]=newSMSPhoneList;
            }
            return ret;
        }
    }
}
