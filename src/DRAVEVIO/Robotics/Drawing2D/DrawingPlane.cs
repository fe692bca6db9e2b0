/*
 * Lists the planes a 2D drawing can use; None is the default value, zero.
 */
namespace DRAVEVIO.Robotics.Drawing2D
{
	internal enum DrawingPlane
	{
		None,
		XY,
		XZ,
		YZ,
		XZR,
		YZR,
		XYT,
		XZT,
		YZT
	}
}
