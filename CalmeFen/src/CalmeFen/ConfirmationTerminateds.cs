/*
 * Stores terminated confirmations and, on request, queues a Transmission whose DTO carries the
 * serialized update for that record. It also offers read, update, delete and date-range queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;
using CalmeFen.Crud;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public class ConfirmationTerminateds {

		public ConfirmationTerminateds() { }

		public static long Insert(ConfirmationTerminated terminate, TimeSpan transmissionRetryDuration, bool doTransmit) {
			// The row is inserted first because the code relies on this filling
			// ConfirmationTerminatedNum, which is then used for FKeyNum, the DTO and the return
			// value.
			ConfirmationTerminatedCrud.Insert(terminate);
			if(doTransmit) {
				// The transmission key is taken before the insert so the serialized DTO can embed
				// the same number the row will get.
				long transmissionNum = Transmissions.GetPriKey();
				Transmissions.Insert(new Transmission {
					RegistrationKeyNum = terminate.RegistrationKeyNum,
					TableType = TransmissionTableType.ConfirmationTerminated,
					FKeyNum = terminate.ConfirmationTerminatedNum,
					TransmissionAttempts = 0,
					DateTimeEntry = DateTime.Now,
					DateTimeNextRetry = DateTime.Now,
					DateTimeExpiration = DateTime.Now.Add(transmissionRetryDuration),
					Tag = "761035976",
					Dto = ConfirmationRequestDto.UpdateConfirmation(terminate, transmissionNum),
					TransmissionNum = transmissionNum
				});
			}
			return terminate.ConfirmationTerminatedNum;
		}

		public static void Update(ConfirmationTerminated confirmationTerminated) {
			ConfirmationTerminatedCrud.Update(confirmationTerminated);
		}

		public static ConfirmationTerminated GetOne(long confirmationTerminatedNum) {
			return ConfirmationTerminatedCrud.SelectOne(confirmationTerminatedNum);
		}

		///<summary>Gets all terminated entries by date range.  A regKeyNum of 0 returns the entries of all accounts.</summary>
		public static List<ConfirmationTerminated> GetByDateRange(DateTime dateFrom, DateTime dateTo, long regKeyNum = 0) {
			// The upper bound is midnight after dateTo, exclusive, so a dateTo of 14:00 still
			// includes rows from 23:59 that day.
			string command = "SELECT * FROM confirmationterminated WHERE DateTimeRSVP >= " + SOut.Date(dateFrom, true) +
				" AND DateTimeRSVP < " + SOut.Date(dateTo.Date.AddDays(1), true);
			// A regKeyNum of zero or below adds no account filter.
			if(regKeyNum > 0) {
				command += " AND RegistrationKeyNum = " + SOut.Long(regKeyNum);
			}
			return ConfirmationTerminatedCrud.SelectMany(command);
		}

		public static void Delete(long confirmationTerminatedNum) {
			ConfirmationTerminatedCrud.Delete(confirmationTerminatedNum);
		}
	}
}
