/*
 * A flags set of safety results that can be combined with bitwise OR.
 */
using System;

namespace TpsViewSafeMovePro
{
	/// <summary>
	/// Each value is its own bit, so OK with Violation gives 3; no member is zero, so a default
	/// value has no name.
	/// </summary>
	[Flags]
	public enum SafetyStatus
	{
		OK = 1,
		Violation = 2,
		Error = 4,
		Unknown = 8
	}
}
