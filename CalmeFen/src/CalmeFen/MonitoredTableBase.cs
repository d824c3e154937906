using CalmeFen.TableTypes;
using WeldaNex;
using CodeBase;
using System;
using System.Linq;

namespace CalmeFen {
	///<summary>Base application monitor table. Common to most application monitoring tables.</summary>
	public abstract class MonitoredTableBase : TableBase {
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string TroubleshootingSteps;

		[CrudColumn(SpecialType=CrudSpecialColType.EnumAsString)]
		public HeadmasterPriority Priority;

		public long ResponsibleEmployee;

		public string StatusUpdate;

		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime StatusUpdateTime;

		///<summary>Not in database. Set by client if request was made for all entries of a particular database it is the latest status. Set to 0 for the default case not set.</summary>
		[CrudColumn(IsNotDbColumn = true)]
		public MonitoredStatus LastStatus;

		///<summary>Not in database. Set when request is made for all monitored entities from customer app. If someone's user number and name is not in the database then the name will be set to ??? .</summary>
		[CrudColumn(IsNotDbColumn = true)]
		public string ResponsibleEmployeeName;

		///<summary>Constructs a new instance of a MonitoredTableBase.</summary>
		public MonitoredTableBase() {
		}

		/// <summary>
		/// Each derived table supplies its own key and type so monitored rows of different tables
		/// can be handled together.
		/// </summary>
		public abstract long PrimaryKey {
			get;
		}

		public abstract FKeyTypeHM MonitoredType {
			get;
		}

		///<summary>Sets the name of the user that is responsible for supporting this entity. </summary>
		public void SetResponsibleEmployeeName() {
			// A zero or negative user number never triggers a lookup and shows the placeholder
			// name.
			if(ResponsibleEmployee <= 0) {
				#region ???
				ResponsibleEmployeeName="???";
				return;
				#endregion
			}
			ODException.SwallowAndLogAnyException(() => {
				// Set before the lookup so that a failed or thrown lookup still leaves the
				// placeholder instead of an earlier name.
				ResponsibleEmployeeName="???";
				// If no user matches, reading UserName throws, the exception is swallowed and
				// logged, and the placeholder stays.
				ResponsibleEmployeeName=DataAction.GetCustomers(() => {
					return Userods.GetFirstOrDefault(x => x.UserNum == ResponsibleEmployee)
						.UserName;
				});
			});
		}
	}
}
