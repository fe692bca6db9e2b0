/*
 * Names the kinds of safety controller, with None as the default zero.
 */
namespace TpsViewSafeMovePro
{
	public enum SafetyCtrlType
	{
		None,
		Basic,
		Premium
	}
}
