/*
 * Marks which zoom direction, if any, has reached its limit; None is zero.
 */
namespace DRAVEVIO.Robotics.Drawing2D
{
	public enum ZoomLimit
	{
		None,
		ZoomIn,
		ZoomOut
	}
}
