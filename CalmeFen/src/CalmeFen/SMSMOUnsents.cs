/*
 * Deletes, inserts and lists rows of the smsmounsent table, each call passing straight to
 * SMSMOUnsentCrud, while the list form of Delete issues one crud delete per key.
 */
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using System.Collections.Generic;
using System.Linq;

namespace CalmeFen
{
	public class SMSMOUnsents
	{

		public SMSMOUnsents() { }

		public static void Delete(long sMSNexmoMONum) {
			#region Lines
			#endregion Lines
			#region Main
			SMSMOUnsentCrud.Delete(sMSNexmoMONum);
			#endregion Main
		}

		public static void Delete(List<long> sMSNexmoMONums) {
			#region Lines
			#endregion Lines
			#region Main
			// Keys are deleted one at a time in list order, an empty list deletes nothing, and if
			// one delete throws the later keys are not reached.
			foreach(long sMSNexmoMONum in sMSNexmoMONums) {
				Delete(sMSNexmoMONum);
			}
			#endregion Main
		}

		public static long Insert(SMSMOUnsent sMSNexmoMOUnsent) {
			return SMSMOUnsentCrud.Insert(sMSNexmoMOUnsent);
		}

		public static List<SMSMOUnsent> GetAll() {
			#region Lines
			#endregion Lines
			#region Main
			return SMSMOUnsentCrud.SelectMany("SELECT * FROM smsmounsent");
			#endregion Main
		}


	}
}
