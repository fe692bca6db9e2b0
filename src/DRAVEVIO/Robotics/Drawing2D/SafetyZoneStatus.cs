/*
 * Gives three states for a safety zone: deactivated, activated or violated.
 */
namespace DRAVEVIO.Robotics.Drawing2D
{
	public enum SafetyZoneStatus
	{
		Deactivated,
		Activated,
		Violated
	}
}
