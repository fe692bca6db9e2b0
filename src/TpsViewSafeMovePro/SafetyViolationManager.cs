/*
 * Watches one controller and reacts to every operating-mode change and to each state change into
 * MotorsOn. On each of these it reads the last safety violation of one drive module and passes
 * that status to every subscribed handler. The constructor's subscriptions create the controller
 * on first use. Dispose unsubscribes both handlers and then releases the controller. Each handler
 * runs inside its own try block, so a handler that throws does not keep the others from running.
 */
using System;
using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.Tps.Resources;

namespace TpsViewSafeMovePro
{
	public class SafetyViolationManager : IDisposable
	{
		private Controller _dclController = null;

		public event SafetyViolationEventHandler SafetyViolation;

		public int DriveModuleId { get; private set; }

		public SafetyViolationManager(int driveModuleId)
		{
			this.DriveModuleId = driveModuleId;

			DclController.StateChange += new Controller.StateChangeHandler(OnControllerStateChange);
			DclController.OperatingModeChange += new Controller.OperatingModeChangeHandler(OnOperatingModeChange);
		}

		private void OnOperatingModeChange(object sender, Controller.OperatingModeTypeArgs mode)
		{
			DoSafetyViolation();
		}

		private void DoSafetyViolation()
		{
			// The invocation list is taken first so each handler can be called separately. With no
			// subscribers, the controller is never queried.
			Delegate[] delegates = null;
			if (null != SafetyViolation)
			{
				delegates = SafetyViolation.GetInvocationList();
			}

			if (null != delegates)
			{

				SupervisionStatus status = GetLastViolationStatus();
				// A null status means the query failed or threw, and in that case no event is
				// raised.
				if (null != status)
				{
					SafetyViolationEventArgs violationArgs = new SafetyViolationEventArgs(status);
					foreach (Delegate del in delegates)
					{
						SafetyViolationEventHandler violationHandler = del as SafetyViolationEventHandler;
						try
						{
							violationHandler(this, violationArgs);
						}
						catch (Exception ex)
						{
							ExceptionHelp.HandleException("SafetyViolationManager.cs", "DoSafetyViolation", ex);
						}
					}
				}
			}
		}

		private void OnControllerStateChange(object sender, Controller.StateTypeArgs state)
		{
			switch (state.State)
			{
				// Only the MotorsOn state raises the event; all other states are ignored.
				case Controller.StateType.MotorsOn:
					DoSafetyViolation();
					break;

				default:
					break;
			}
		}

		private Controller DclController
		{
			get
			{
				if (null == _dclController)
				{
					_dclController = new Controller();
				}
				return _dclController;
			}
		}

		private int GetSafetySupervisionStatus(ref SupervisionStatus status, bool getLastViolation)
		{
			int result = -1;
			try
			{
				// The id is cast through byte, so only its low 8 bits are sent. For example, 257
				// becomes 1.
				result = DclController.GetSafetySupervisionStatus((Int16) (byte) this.DriveModuleId, getLastViolation, ref status);
				// A negative result means the query failed. The status is nulled so callers see no
				// data. If the call throws, the result stays -1.
				if(result < 0)
				{
					status = null;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(this, "GetSafetySupervisionStatus", ex);
			}
			return result;
		}
		#region IDisposable Members

		public void Dispose()
		{
			if (null != DclController)
			{
				// Unsubscribing must happen before the controller is disposed, so no event reaches
				// this object afterwards.
				DclController.StateChange -= new Controller.StateChangeHandler(OnControllerStateChange);
				DclController.OperatingModeChange -= new Controller.OperatingModeChangeHandler(OnOperatingModeChange);
			}
			if (null != _dclController)
			{
				_dclController.Dispose();
				_dclController = null;
			}
		}

		#endregion

		#region Internal methods
		internal SupervisionStatus GetCurrentSupervisionStatus()
		{
			SupervisionStatus result = new SupervisionStatus();

			// Passing false asks for the current status rather than the last violation. On any
			// failure the method returns null.
			int dclResult = GetSafetySupervisionStatus(ref result, false);
			if (dclResult >= 0 && null != result)
			{
				return result;
			}
			return null;
		}

		internal SupervisionStatus GetLastViolationStatus()
		{
			SupervisionStatus result = new SupervisionStatus();

			int dclResult = GetSafetySupervisionStatus(ref result, true);
			if (dclResult >= 0 && null != result)
			{
				return result;
			}
			return null;
		}
		#endregion
	}
}
