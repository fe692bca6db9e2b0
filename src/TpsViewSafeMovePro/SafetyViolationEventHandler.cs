/*
 * Sets the signature for handlers that receive safety violation events with their details.
 */
namespace TpsViewSafeMovePro
{
	public delegate void SafetyViolationEventHandler(object sender, SafetyViolationEventArgs args);
}
