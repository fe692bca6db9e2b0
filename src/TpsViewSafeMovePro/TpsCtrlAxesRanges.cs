/*
 * Builds a vertical stack of range bars for one drive module. Robot joints come first, then
 * external axes sorted by joint id, and each row sits 35 pixels below the one before. Assigning a
 * SafeRange first disables every row and hides the external-axis rows. It then enables and shows
 * only the rows whose joint has an axis limit, and fills in converted joint bounds and limits.
 * UpdateValues then feeds joint positions from a JointTarget to the enabled rows, and also feeds
 * the tracking values while TrackingActive is set. IsSafeRangeViolated is true as soon as any row
 * reports a violation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.Safety;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Resources;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Tps;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Controllers;

namespace TpsViewSafeMovePro
{
	public class TpsCtrlAxesRanges : TpsControl
	{
		#region --- Constants ---
		/// <summary>
		/// These two limits give at most 9 rows: indexes 0 to 5 for robot joints and 6 to 8 for
		/// external axes, when the robot has six joints.
		/// </summary>
		private const int _MAX_NO_OF_ROBOT_AXIS = 6;
		private const int _MAX_NO_OF_EXTERNAL_AXIS = 3;
		private const int _COR_X = 0; // x COORDINATE OF FIRST ROW
		private const int _COR_Y = 0; // Y COORDINATE OF FIRST ROW
		private const int _ROW_Y_OFF = 35; // Y OFFSET BETWEEN CONTROLS
		#endregion

		#region Constructors

		/// <summary>
		/// This constructor is only reached by chaining from the public constructor, which needs
		/// the row list it creates.
		/// </summary>
		private TpsCtrlAxesRanges()
		{
			try
			{
				InitializeComponent();

				// Count is dependend on number of robot axes and optional number of external axes
				_tpsAxisRanges = new List<TpsCtrlAxisRangeCtrl>(_MAX_NO_OF_ROBOT_AXIS + _MAX_NO_OF_EXTERNAL_AXIS);
			}
			catch (Exception ex)
			{
				ExceptionHandler.ReThrowException(this, "TpsCtrlAxesRanges", ex);
			}
		}

		public TpsCtrlAxesRanges(DriveModuleManager ctrl) : this()
		{
			_driveModuleMgr = ctrl;

			// Despite its name, this holds the Y coordinate of the next row. It starts at _COR_Y
			// and grows by _ROW_Y_OFF, so the fourth row sits at Y = 105.
			int nextXCoord = _COR_Y;
			TpsCtrlAxisRangeCtrl axCtrl;

			// Add range indicators for robot
			if (_driveModuleMgr.DriveModule.Robot.Joints.Count <= _MAX_NO_OF_ROBOT_AXIS)
			{
				foreach (RobotJoint robotJoint in _driveModuleMgr.DriveModule.Robot.Joints)
				{
					axCtrl = new TpsCtrlAxisRangeCtrl(String.Format("J{0}", robotJoint.JointId))
					         	{
					         		Location = new Point(_COR_X, nextXCoord),
					         		Visible = true,
					         		Enabled = false,
					         		JointId = robotJoint.JointId
					         	};
					_tpsAxisRanges.Add(axCtrl);
					Controls.Add(axCtrl);
					Controls.SetChildIndex(axCtrl, 0); // Necessary to show resize bar between control below
					nextXCoord += _ROW_Y_OFF;
				}
			}

			// Add range indicators for external axes (up to three)
			if (_driveModuleMgr.DriveModule.ExternalAxis.Count <= _MAX_NO_OF_EXTERNAL_AXIS)
			{
				// The axes are copied into a new list so that sorting does not reorder the drive
				// module's own collection.
				System.Collections.Generic.List<DRAVEVIO.Robotics.Safety.ExternalAxis> listOfAxes = new System.Collections.Generic.List<DRAVEVIO.Robotics.Safety.ExternalAxis>(_driveModuleMgr.DriveModule.ExternalAxis);
				if (listOfAxes.Count > 0)
				{
					// Sorting by joint id puts the rows in id order; ids 9, 7, 8 become rows for
					// 7, 8, 9.
					listOfAxes.Sort((ExternalAxis p1, ExternalAxis p2) => p1.Joint.JointId.CompareTo(p2.Joint.JointId));
					foreach (ExternalAxis extAx in listOfAxes)
					{
						// External rows start hidden and appear only when an assigned SafeRange
						// has a limit for their joint.
						axCtrl = new TpsCtrlAxisRangeCtrl(string.Format("J{0}", extAx.Joint.JointId))
						         	{
						         		Location = new Point(_COR_X, nextXCoord),
						         		Visible = false,
						         		Enabled = false,
						         		JointId = extAx.Joint.JointId
						         	};
						_tpsAxisRanges.Add(axCtrl);
						Controls.Add(axCtrl);
						Controls.SetChildIndex(axCtrl, 0); // Necessary to show bar between control below
						nextXCoord += _ROW_Y_OFF;
					}
				}
			}
		}
		#endregion

		#region public properties

		public SafeRange SafetyAxisRange
		{
			get { return _sarValueSet; }
			set
			{
				try
				{
					_sarValueSet = value;
					ActivateAxisRanges(value);
				}
				catch (Exception ex)
				{
					ExceptionHandler.ReThrowException(this, "SafetyAxisRange.set", ex);
				}
			}
		}

		public bool ShowTrackingBars
		{
			// Only the first row is read, because the setter gives every row the same value.
			get { return _tpsAxisRanges[0].ShowTrackingBars; }
			set
			{
				try
				{
					foreach (TpsCtrlAxisRangeCtrl axCtrl in _tpsAxisRanges)
					{
						axCtrl.ShowTrackingBars = value;
					}
				}
				catch (Exception ex)
				{
					ExceptionHandler.ReThrowException(this, "ShowTrackingBars.set", ex);
				}
			}
		}

		public bool IsSafeRangeViolated
		{
			get
			{
				if (null != _tpsAxisRanges && _tpsAxisRanges.Count > 0)
				{
					foreach (TpsCtrlAxisRangeCtrl axCtrl in _tpsAxisRanges)
					{
						if (axCtrl.IsViolated)
						{
							return true;
						}
					}
				}
				return false;
			}
		}
		#endregion

		#region Private - UI handling methods
		private void ActivateAxisRanges(SafeRange safeRange)
		{
			try
			{
				SuspendLayout();
				// The reset is by index: all rows are disabled, but only rows from index 6 on are
				// hidden. Robot rows therefore stay visible but disabled.
				for (int i = 0; i < _tpsAxisRanges.Count; i++)
				{
					_tpsAxisRanges[i].Enabled = false;
					// Only hide non-robot rangebars
					if (i >= _MAX_NO_OF_ROBOT_AXIS)
					{
						_tpsAxisRanges[i].Visible = false;
					}
				}
				// A null range or null limits leaves every row disabled. The finally block still
				// resumes layout.
				if (null == safeRange || null == safeRange.AxisLimits)
				{
					return;
				}
				foreach (AxisLimit axes in safeRange.AxisLimits)
				{
					// A limit for a joint that has no row is skipped.
					TpsCtrlAxisRangeCtrl jointCtrl = GetAxisJointCtrl(axes.JointId);
					if (null != jointCtrl)
					{
						// Show bounds
						jointCtrl.JointBound = _driveModuleMgr.ConvertJointValue(axes.JointId, GetJointBound(axes.JointId));

						// Activate
						jointCtrl.Enabled = true;
						jointCtrl.Visible = true;

						// Convert and show real axis values
						jointCtrl.AxisLimit = _driveModuleMgr.ConvertJointValue(axes.JointId, axes);
					}
				}
				// The external rows are rearranged only after their visibility has been set.
				AdjustExtAxRows();
			}
			catch (Exception ex)
			{
				ExceptionHandler.ReThrowException(this, "ActivateAxisRanges", ex);
			}
			finally
			{
				ResumeLayout();
			}
		}

		private TpsCtrlAxisRangeCtrl GetAxisJointCtrl(int jointId)
		{
			foreach (TpsCtrlAxisRangeCtrl axCtrl in _tpsAxisRanges)
			{
				if (axCtrl.JointId == jointId)
				{
					return axCtrl;
				}
			}
			return null;
		}

		/// <summary>
		/// Robot boundaries are searched first. After that, only external axes that have both a
		/// joint and boundaries are checked. The method returns null when nothing matches.
		/// </summary>
		private AxisLimit GetJointBound(int jointId)
		{
			foreach (AxisLimit axRange in _driveModuleMgr.DriveModule.Robot.JointBoundaries)
			{
				if (axRange.JointId == jointId)
				{
					return axRange;
				}
			}

			foreach (ExternalAxis extAx in _driveModuleMgr.DriveModule.ExternalAxis)
			{
				if (null != extAx.Joint && extAx.Joint.JointId == jointId && null != extAx.JointBoundaries)
				{
					return extAx.JointBoundaries;
				}
			}

			return null;
		}

		public void ResetTracking()
		{
			try
			{
				foreach (TpsCtrlAxisRangeCtrl axCtrl in _tpsAxisRanges)
				{
					if (null != axCtrl)
					{
						axCtrl.ResetTracking();
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.ReThrowException(this, "ResetTracking", ex);
			}
		}

		public bool TrackingActive
		{
			get { return m_bTrackingActive; }
			set
			{
				m_bTrackingActive = value;
			}
		}

		public void UpdateValues(JointTarget jointTarget)
		{
			try
			{
				foreach (TpsCtrlAxisRangeCtrl axCtrl in _tpsAxisRanges)
				{
					// Rows with joint id 0, disabled rows and null rows are skipped.
					if (null != axCtrl && axCtrl.Enabled && axCtrl.JointId != 0)
					{
						double jointValue = GetJointValue(axCtrl.JointId, jointTarget);

						// The same current value is given as both the min and the max tracking
						// value; the row control receives both on every update.
						if (TrackingActive)
						{
							// Update max and min values
							axCtrl.TrackingMinValue = jointValue;
							axCtrl.TrackingMaxValue = jointValue;
						}

						axCtrl.Value = jointValue;
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.ReThrowException(this, "UpdateValues", ex);
			}
		}

	    /// <summary>
	    /// Joint ids 1 to 6 map to robot axes 1 to 6, and ids 7 to 12 map to external axes a to f.
	    /// For example, joint 8 reads Eax_b. Any other id returns 0.0.
	    /// </summary>
	    private double GetJointValue(int jointId, JointTarget jointTarget)
		{
			switch(jointId)
			{
				case 1:
					return jointTarget.RobAx.Rax_1;
				case 2:
					return jointTarget.RobAx.Rax_2;
				case 3:
					return jointTarget.RobAx.Rax_3;
				case 4:
					return jointTarget.RobAx.Rax_4;
				case 5:
					return jointTarget.RobAx.Rax_5;
				case 6:
					return jointTarget.RobAx.Rax_6;
				case 7:
					return jointTarget.ExtAx.Eax_a;
				case 8:
					return jointTarget.ExtAx.Eax_b;
				case 9:
					return jointTarget.ExtAx.Eax_c;
				case 10:
					return jointTarget.ExtAx.Eax_d;
				case 11:
					return jointTarget.ExtAx.Eax_e;
				case 12:
					return jointTarget.ExtAx.Eax_f;
				default:
					break;
			}
			return 0.0;
		}
		
		/// <summary>
		/// Refreshes the position slider of each enabled row only.
		/// </summary>
		public void UpdateActivation()
		{
			try
			{
				foreach (TpsCtrlAxisRangeCtrl axCtrl in _tpsAxisRanges)
				{
					if (null != axCtrl && axCtrl.Enabled)
					{
						axCtrl.UpdatePositionSlider();
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.ReThrowException(this, "UpdateActivation", ex);
			}

		}

        /// <summary>
        /// Only when all nine rows exist are rows 7 and 8 placed side by side on row 7's line. With
        /// 7 or 8 rows, nothing changes.
        /// </summary>
        private void AdjustExtAxRows()
		{
			try
			{
				if (_tpsAxisRanges.Count <= _MAX_NO_OF_ROBOT_AXIS)
				{
					return;
				}

				if (_tpsAxisRanges.Count == _MAX_NO_OF_ROBOT_AXIS + _MAX_NO_OF_EXTERNAL_AXIS)
				{
					// Each of the two rows gets half of the remaining width, minus 5. For example,
					// a width of 640 at X = 0 gives 320 - 5 = 315.
					int axCtrlWidth = ((ClientSize.Width - _tpsAxisRanges[0].Location.X) / 2) - 5;

					// Row 8 moves onto row 7's Y, 10 pixels to the right of row 7's end. In the
					// example above, that puts it at X = 325.
					_tpsAxisRanges[8].Location = new Point(_tpsAxisRanges[0].Location.X + axCtrlWidth + 10, _tpsAxisRanges[7].Location.Y);
					// The height is taken from row 6, so the shared line matches the first
					// external row.
					_tpsAxisRanges[7].ClientSize = new Size(axCtrlWidth, _tpsAxisRanges[6].ClientSize.Height);
					_tpsAxisRanges[8].ClientSize = _tpsAxisRanges[7].ClientSize;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.ReThrowException(this, "AdjustExtAxRows", ex);
			}
		}
		#endregion

		#region private members

		private readonly System.Collections.Generic.List<TpsCtrlAxisRangeCtrl> _tpsAxisRanges;
		private SafeRange _sarValueSet;
		private DriveModuleManager _driveModuleMgr;
		private bool m_bTrackingActive;
		#endregion

		#region --- Dispose ---
		protected override void Dispose(bool disposing)
		{
			// The IsDisposed guard keeps a second call from disposing the rows and components
			// again.
			if (!IsDisposed)
			{
				if (disposing)
				{
					// Errors while disposing rows are handled, not rethrown, so designer
					// components and the base class are still disposed.
					try
					{
						// Custom dispose
						if (null != _tpsAxisRanges)
						{
							foreach (TpsCtrlAxisRangeCtrl axRangesCtrl in _tpsAxisRanges)
							{
								axRangesCtrl.Dispose();
							}
							_tpsAxisRanges.Clear();
						}

						// Release all references
						_sarValueSet = null;
						_driveModuleMgr = null;
					}
					catch (Exception ex)
					{
						ExceptionHandler.HandleException(this, "Dispose", ex);
					}
				}
				// Designer handling
				if (null != components)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region --- Components ---

		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// TpsCtrlAxesRanges
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.White;
			this.Size = new System.Drawing.Size(640, 280);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
