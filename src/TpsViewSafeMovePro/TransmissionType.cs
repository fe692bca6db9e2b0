/*
 * Sorts a transmission as rotating or track, with Unknown for neither.
 */
namespace TpsViewSafeMovePro
{
	internal enum TransmissionType
	{
		Rotating,
		Track,
		Unknown
	}
}
