/*
 * Log severity levels, numbered 0 to 3 in declaration order.
 */
namespace GLib
{
	public enum DebugLevel
	{
		Normal,
		Warning,
		Error,
		Debug,
	}
}
