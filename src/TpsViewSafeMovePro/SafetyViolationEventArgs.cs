/*
 * Carries one supervision status to safety-violation handlers. The status is set once when the
 * object is built and can only be read after that.
 */
using System;
using DRAVEVIO.Robotics.Dcl;

namespace TpsViewSafeMovePro
{
	public class SafetyViolationEventArgs : EventArgs
	{
		public SupervisionStatus Status { get; private set; }

		public SafetyViolationEventArgs(SupervisionStatus violation)
		{
			this.Status = violation;
		}
	}
}
