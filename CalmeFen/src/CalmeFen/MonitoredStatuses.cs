/*
 * Declares a class that holds no state and whose constructor does nothing.
 */
namespace CalmeFen {
	public class MonitoredStatuses {
		public MonitoredStatuses() {
		}
	}
}
