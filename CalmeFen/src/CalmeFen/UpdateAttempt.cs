/*
 * Holds one update-attempt row: a primary key, registration key, timestamp and practice connection
 * details, with a shallow copy.
 */
using WeldaNex;
using System;

namespace CalmeFen
{
	///<summary>One attempt by a registered practice to update its software.</summary>
	[Serializable]
	public class UpdateAttempt : TableBase
	{
		[CrudColumn(IsPriKey=true)]
		public long UpdateAttemptId;
		public string RegistrationKey;
		/// <summary>
		/// Readers sort on this timestamp to pick each registration key's newest attempt.
		/// </summary>
		[CrudColumn(SpecialType=CrudSpecialColType.TimeStamp)]
		public DateTime DateTime_;
		public string PracticeTitle;
		public string PracticePhone;
		public string ProgramVersion;
		public string IpAddress;
		public string ListenerPort;
		public int ClinicCount;

		public UpdateAttempt Copy() {
			return (UpdateAttempt)this.MemberwiseClone();
		}
	}
}
