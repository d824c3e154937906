using CodeBase;
using WeldaNex;

namespace CalmeFen {
	///<summary>A generic status.</summary>
	public enum MonitoredStatusEnum {
		/// <summary>
		/// Good is 0, so an unset status reads as Good rather than Unknown.
		/// </summary>
		Good,
		Down,
		Unknown,
	}
}
