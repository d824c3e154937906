/*
 * Splits a schedule identifier into its date, actor type and actor id.
 */
using System;
using System.Web;

namespace BrideZo.DataInterface
{
    public class ScheduleIdentifier
    {
        public string Id;
        public DateTime SchedDate;
        public ResourceType ActorType;
        public long ActorId;

        /// <summary>
        /// Expects yyyyMMdd, then P for practitioner or L for location, then a long id, with no
        /// separators. A string that is too short, holds non-digits or names an impossible date
        /// throws, and the catch returns false. schedIdent is never null, but it is only complete
        /// when the result is true.
        /// </summary>
        public static bool TryParse(string idStr, out ScheduleIdentifier schedIdent)
        {
            schedIdent = new ScheduleIdentifier();
            schedIdent.Id = idStr;
            try
            {
                schedIdent.SchedDate = new DateTime(int.Parse(idStr.Substring(0, 4)), int.Parse(idStr.Substring(4, 2)), int.Parse(idStr.Substring(6, 2)));
                if (idStr[8] == 'P')
                {
                    schedIdent.ActorType = ResourceType.Practitioner;
                }
                else if (idStr[8] == 'L')
                {
                    schedIdent.ActorType = ResourceType.Location;
                }
                else
                {
                    return false;
                }
                schedIdent.ActorId = long.Parse(idStr.Substring(9));
                return true;
            }
            catch
            {
                return false;
            }
        }   
    }
}
