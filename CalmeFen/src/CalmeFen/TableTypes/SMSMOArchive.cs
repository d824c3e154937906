using Newtonsoft.Json;
using System;
using CalmeFen;
using WeldaNex;

namespace CalmeFen.TableTypes {
    /// <summary>Archived rows of SMSMOTerminateds.</summary>
    [Serializable()]
    [CrudTable(IsSynchable = true)]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.CustomerPortal)]
    public class SMSMOArchive : SMSMOTerminated {
        ///<summary>Primary key.</summary>
        [CrudColumn(IsPriKey = true)]
        public long SMSMOArchiveNum;
        //Additional of SMSMOArchive
        [CrudColumn(SpecialType = CrudSpecialColType.DateTEntry)]
        public DateTime DateTimeArchive;
    }
}
