using System.Linq;

namespace WeldaNex.Crud {
	public class MobileAppDeviceCrud {
		///<summary>The first row the command selects, or null.</summary>
		public static MobileAppDevice SelectOne(string command) {
			return RowCrud.TableToList<MobileAppDevice>(DataCore.GetTable(command)).FirstOrDefault();
		}

		public static long Insert(MobileAppDevice mobileAppDevice) {
			return RowCrud.Insert(mobileAppDevice);
		}

		///<summary>Writes the columns that differ from the row in the table.</summary>
		public static void Update(MobileAppDevice mobileAppDevice) {
			RowCrud.Update(mobileAppDevice,RowCrud.SelectOne<MobileAppDevice>(mobileAppDevice.MobileAppDeviceNum));
		}
	}
}
