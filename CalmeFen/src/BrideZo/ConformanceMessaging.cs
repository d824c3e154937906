/*
 * Empty type used for CapabilityStatement's messaging list.
 */
namespace BrideZo {
	public class ConformanceMessaging {
	}
}
