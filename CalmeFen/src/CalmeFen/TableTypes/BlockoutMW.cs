/*
 * Describes one blockout span from StartDateTime to EndDateTime, with a type name, a color, the
 * ListOpNums numbers, a DoNotSchedule flag and a note.
 */
using System;
using System.Collections.Generic;
using WeldaNex;

namespace CalmeFen.TableTypes {
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = false, AutoGenCSharpDataInterface = false)]
	public class BlockoutMW {
		public DateTime StartDateTime;
		public DateTime EndDateTime;
		public string BlockoutType;
		public System.Drawing.Color Color;
		public List<long> ListOpNums;
		public bool DoNotSchedule;
		public string Note;
	}
}
