/*
 * Shows the axis values of one drive module against one safe axis range at a time, as horizontal
 * bars, and lets the user step between ranges, switch tracking and markers, and freeze the view on
 * the last supervision violation. The public constructor builds the controls, selects the lowest
 * range id and calls Activate. Activate subscribes to controller state changes and runs
 * StartUpdateTimer, whose WinForms timer calls UpdateJointValues and UpdateSupervisionStatus every
 * tick, but only while the cached controller state is MotorsOn. Entering last-violation mode calls
 * Deactivate and saves the tracking, marker and range selection; leaving it restores them and
 * calls Activate again. Dispose releases the timer and the bars control, and removes the safety
 * violation handler.
 */
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.GTPU.Windows.Forms;
using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.Safety;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;


namespace TpsViewSafeMovePro
{
    /// <summary>
    /// Summary description for ViewAxisRange.
    /// </summary>
    public class ViewAxisRange : TpsForm, ITpsViewActivation
    {
        //menus
        DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem _mnuPreviousRange;
        DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem _mnuNextRange;

        DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem _mnuTracking;
        DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem _mnuLastViolation;
        DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem _mnuBack;
        DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem _mnuTrackingReset;
        DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem _mnuTrackingMarker;
        DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem _mnuTrackingActive;

        /// <summary>
        /// Highest range id that GetNextSafeRangeId scans up to. GetFirstSafeRangeId returns this
        /// plus one (9) when no range has a lower id.
        /// </summary>
        private const int _MAX_SAFERANGE_ID = 8;

        TpsLabel _lblActive;
        TpsLabel _lblAxisRangeName;
        TpsLabel _lblLastViolation;
        private const int _UPDATE_START_INTERVAL = 1500;
        /// <summary>
        /// Tick period of the live update timer, in milliseconds.
        /// </summary>
        private const int _UPDATE_INTERVAL = 350;

        DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox _picLEDActivation;
        /// <summary>
        /// Marker and tracking menu states saved on entering last-violation mode and restored on
        /// leaving it.
        /// </summary>
        private bool _showMarkersPrevState = false;
        private bool _trackingPrevState = false;
        private IContainer _components = null;
        /// <summary>
        /// Id of the range whose bars and LED are shown; ids are looked up with GetSafeRange, not
        /// used as list indexes.
        /// </summary>
        private int _selectedSafeRangeId = 0;
        /// <summary>
        /// Range selected before last-violation mode took over the selection, restored when the
        /// mode is left.
        /// </summary>
        private int _previousSafeRangeId = 0;
        DriveModuleManager _driveModuleMgr = null;
        TpsCtrlAxesRanges _tpsAxesRangeBars;
        /// <summary>
        /// Mirrors the Tracking active menu check and is flipped by OnMenuStartTrackingClick.
        /// </summary>
        private bool _bTrackingActive = false;
        private System.Windows.Forms.Timer _timUpdateJointRange;
        /// <summary>
        /// Cached controller state, read in Activate and updated by OnControllerStateChanged.
        /// StartUpdateTimer only enables the timer when this is MotorsOn.
        /// </summary>
        private ControllerState _ctrlstate;

        /// <summary>
        /// Builds the designer controls, applies localized texts and hooks the menu handlers. It is
        /// private, so it only runs through the public constructor, which resets the wait cursor
        /// set here in its finally block.
        /// </summary>
        private ViewAxisRange()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();

                InitDialogs();
                InitializeText();

                _mnuPreviousRange.Click += new EventHandler(OnMenuPreviousRangeClick);
                _mnuNextRange.Click += new EventHandler(OnMenuNextRangeClick);

                _mnuTrackingActive.Click += new EventHandler(OnMenuStartTrackingClick);
                _mnuTrackingReset.Click += new EventHandler(OnMenuResetTrackingClick);
                _mnuTrackingMarker.Click += new EventHandler(OnMenuHideTrackingClick);
                _mnuLastViolation.Click += new EventHandler(OnMenuLastViolationClick);

                _mnuBack.Click += new EventHandler(OnMenuBackClick);
                this.Click += new EventHandler(ViewAxisRange_Click);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "ViewAxisRange", ex);
            }
        }

        /// <summary>
        /// Initializes the ViewAxisRange form.
        /// </summary>
        /// <param name="driveModuleMgr">The manager for the drive module.</param>
        public ViewAxisRange(DriveModuleManager driveModuleMgr)
            : this()
        {
            try
            {
                _driveModuleMgr = driveModuleMgr;
                // This handler stays attached until Dispose; Deactivate does not remove it.
                _driveModuleMgr.SafetyViolation += new SafetyViolationEventHandler(OnSafetyViolation);

                // Created disabled; StartUpdateTimer enables it only when the motors are on.
                _timUpdateJointRange = new System.Windows.Forms.Timer();
                _timUpdateJointRange.Interval = ViewAxisRange._UPDATE_INTERVAL;
                _timUpdateJointRange.Tick += new EventHandler(OnTimerUpdate);

                // Initial state for the first StartUpdateTimer call; Activate reads it again.
                _ctrlstate = _driveModuleMgr.Controller.CtrlStatus;

                // Create a TpsAxesRanges object that displays all pathrecorder
                // axes ads horizontal bars. 
                _tpsAxesRangeBars = new TpsCtrlAxesRanges(driveModuleMgr);
                // Placed at y=64, below the header row holding the range name, violation text,
                // Active label and LED at y 28 to 34.
                _tpsAxesRangeBars.Location = new Point(0, 64);
                _tpsAxesRangeBars.Visible = true;
                _tpsAxesRangeBars.ShowTrackingBars = true;
                Controls.Add(_tpsAxesRangeBars);
                Controls.SetChildIndex(_tpsAxesRangeBars, 0);//make sure control is behind the red sign
                _tpsAxesRangeBars.BringToFront();

                // Lowest existing range id. With no ranges this is 9, for which GetSafeRange finds
                // nothing.
                _selectedSafeRangeId = GetFirstSafeRangeId();
                // Runs after the selection is known, because the navigation buttons depend on
                // _selectedSafeRangeId.
                UpdateButtonStates();
                UpdateSupervisionStatus();
                ShowFormTitle();

                _bTrackingActive = false; // false is default (Active bars are drawn from current value and up) 
                _tpsAxesRangeBars.TrackingActive = _bTrackingActive;

                // Keeps the menu check in step with the bars so the first toggle starts from a
                // consistent state.
                _mnuTrackingActive.Checked = _bTrackingActive;

                _mnuTrackingMarker.Checked = true;
                _tpsAxesRangeBars.ShowTrackingBars = true;

                // Activate subscribes to state changes and starts the timer. ShowAxisRange then
                // hands the selected range to the bars and restarts the timer with one immediate
                // refresh.
                Activate();
                ShowAxisRange();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "ctor", ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Violations of other drive modules are ignored. Only the menu states are refreshed, so
        /// the Last Violation button follows HasSupportedLastViolation.
        /// </summary>
        private void OnSafetyViolation(object sender, SafetyViolationEventArgs args)
        {
            if (args.Status.DriveModuleId != _driveModuleMgr.DriveModuleId)
            {
                return;
            }
            UpdateButtonStates();
        }

        /// <summary>
        /// Replaces the designer default texts with localized strings from GRM. The back item keeps
        /// only its image.
        /// </summary>
        private void InitializeText()
        {
            _mnuPreviousRange.Text = GRM.GetString("TXT_AXISRANGE_MENU_PREV");
            _mnuNextRange.Text = GRM.GetString("TXT_AXISRANGE_MENU_NEXT");
            _mnuLastViolation.Text = GRM.GetString("TXT_AXISRANGE_MENU_LASTVIOLATION");
            _mnuTracking.Text = GRM.GetString("TXT_AXISRANGE_MENU_TRACKING");
            _mnuTrackingReset.Text = GRM.GetString("TXT_AXISRANGE_MENU_RESET");
            _mnuTrackingMarker.Text = GRM.GetString("TXT_AXISRANGE_MENU_MARKER");
            _mnuTrackingActive.Text = GRM.GetString("TXT_AXISRANGE_MENU_TRACKING_ACTIVE");
            _lblActive.Title = GRM.GetString("TXT_AXISRANGE_SUP_AVTIVE");
        }

        /// <summary>
        /// Called by the constructor, but has nothing to set up.
        /// </summary>
        private void InitDialogs()
        {
            // intentionally empty
        }

        /// <summary>
        /// Moves to the next lower existing range id. The timer is stopped first so no tick reads
        /// values while the selection changes; ShowAxisRange restarts it. Failures are shown in an
        /// error dialog instead of being rethrown.
        /// </summary>
        private void OnMenuPreviousRangeClick(object sender, System.EventArgs e)
        {
            try
            {
                StopUpdateTimer();
                 // Stays unchanged when no lower range exists; in that case the button should
                 // already have been disabled.
                 _selectedSafeRangeId = GetPreviousSafeRangeId(_selectedSafeRangeId);                
                ShowAxisRange();
                UpdateButtonStates();
                UpdateSupervisionStatus();
            }
            catch (Exception ex)
            {
                GRM.ShowErrorDialog(
                    this,
                    GRM.GetString("TXT_AXISRANGE_ERR_CHANGERANGE"),
                    ex
                );
            }
        }

        /// <summary>
        /// Enables Previous or Next only when stepping in that direction would land on a different
        /// id. Example: ranges {2,5} with 2 selected gives Next=5, which differs, so Next is
        /// enabled, and Previous stays 2, so it is disabled. With one range both are disabled.
        /// Returns early without touching any menu when the module or its range list is missing.
        /// </summary>
        private void UpdateButtonStates()
        {
            if (_driveModuleMgr.DriveModule == null ||
                _driveModuleMgr.DriveModule.SafeRanges == null)
            {
                return;
            }
            bool next = false;
            bool previous = false;

            if (_driveModuleMgr.DriveModule.SafeRanges.Count > 1)
            {
                int nextId = GetNextSafeRangeId(_selectedSafeRangeId);
                next = !(nextId == _selectedSafeRangeId);

                nextId = GetPreviousSafeRangeId(_selectedSafeRangeId);
                previous = !(nextId == _selectedSafeRangeId);
            }

            // While the Last Violation toggle is pressed, navigation and the tracking submenu are
            // locked so the frozen range cannot be changed.
            _mnuNextRange.Enabled = next && !_mnuLastViolation.Pressed;
            _mnuPreviousRange.Enabled = previous && !_mnuLastViolation.Pressed;
            _mnuTracking.Enabled = !_mnuLastViolation.Pressed;
            // Depends only on whether the manager reports a supported violation, not on the toggle
            // state, so the user can always leave the mode while such a violation exists.
            _mnuLastViolation.Enabled = _driveModuleMgr.HasSupportedLastViolation();
        }

        private void OnMenuNextRangeClick(object sender, System.EventArgs e)
        {
            try
            {
                StopUpdateTimer();
                _selectedSafeRangeId = GetNextSafeRangeId(_selectedSafeRangeId);
                ShowAxisRange();
                UpdateButtonStates();
                UpdateSupervisionStatus();
            }
            catch (Exception ex)
            {
                GRM.ShowErrorDialog(
                    this,
                    GRM.GetString("TXT_AXISRANGE_ERR_CHANGERANGE"),
                    ex
                );
            }
        }

        /// <summary>
        /// True only for the axis and position safe-position supervision types; every other type is
        /// reported as unsupported.
        /// </summary>
        private bool IsSupportedViolation(SupervisionType type)
        {
            bool supported = false;
            switch (type)
            {
                case SupervisionType.AxisSafePosSuperv:
                case SupervisionType.PositionSafePosSuperv:
                    supported = true;
                    break;
                default:
                    supported = false;
                    break;
            }
            return supported;
        }

        /// <summary>
        /// Joints 1 to 6 are always reported as rotating without a lookup. Higher ids are matched
        /// against the external axes by JointId and reported as Rotating or Track depending on
        /// RotatingMove. The result is Unknown when the module, its axis list or a match is
        /// missing.
        /// </summary>
        private TransmissionType GetTransmissionType(int jointId)
        {
            if (jointId <= 6)
            {
                return TransmissionType.Rotating;
            }
            DriveModule drivemodule = _driveModuleMgr.DriveModule;
            if (drivemodule != null && drivemodule.ExternalAxis != null)
            {
                foreach (ExternalAxis extraxis in drivemodule.ExternalAxis)
                {
                    if (extraxis.Joint.JointId == jointId)
                    {
                        return extraxis.Joint.Transmission.RotatingMove ? TransmissionType.Rotating : TransmissionType.Track;
                    }
                }
            }
            return TransmissionType.Unknown;
        }

        /// <summary>
        /// Copies positions into the joint target using axisMap: positions[i] belongs to logical
        /// axis axisMap[i], which is converted by ConvertJointValue and narrowed to float. Example:
        /// map {1,2,7} with positions {a,b,c} sets Rax_1, Rax_2 and Eax_a. Map entries outside 1 to
        /// 12 are skipped. If the two arrays differ in length, nothing is written and false is
        /// returned.
        /// </summary>
        private bool GetJointTarget(ref JointTarget joint, double[] positions, int[] axisMap)
        {
            bool args = false;
            if (axisMap.Length == positions.Length)
            {
                args = true;
                for (int i = 0; i < axisMap.Length; i++)
                {
                    var value = positions[i];
                    switch (axisMap[i])
                    {
                        case 1: joint.RobAx.Rax_1 = (float)this._driveModuleMgr.ConvertJointValue(1, value); break;
                        case 2: joint.RobAx.Rax_2 = (float)this._driveModuleMgr.ConvertJointValue(2, value); break;
                        case 3: joint.RobAx.Rax_3 = (float)this._driveModuleMgr.ConvertJointValue(3, value); break;
                        case 4: joint.RobAx.Rax_4 = (float)this._driveModuleMgr.ConvertJointValue(4, value); break;
                        case 5: joint.RobAx.Rax_5 = (float)this._driveModuleMgr.ConvertJointValue(5, value); break;
                        case 6: joint.RobAx.Rax_6 = (float)this._driveModuleMgr.ConvertJointValue(6, value); break;
                        case 7: joint.ExtAx.Eax_a = (float)this._driveModuleMgr.ConvertJointValue(7, value); break;
                        case 8: joint.ExtAx.Eax_b = (float)this._driveModuleMgr.ConvertJointValue(8, value); break;
                        case 9: joint.ExtAx.Eax_c = (float)this._driveModuleMgr.ConvertJointValue(9, value); break;
                        case 10: joint.ExtAx.Eax_d = (float)this._driveModuleMgr.ConvertJointValue(10, value); break;
                        case 11: joint.ExtAx.Eax_e = (float)this._driveModuleMgr.ConvertJointValue(11, value); break;
                        case 12: joint.ExtAx.Eax_f = (float)this._driveModuleMgr.ConvertJointValue(12, value); break;
                    }
                }
            }
            return args;
        }

        /// <summary>
        /// Shows the text of the last violation in a message box.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLastViolationTextClick(object sender, EventArgs e)
        {
            // Only opens the box when the label holds text, i.e. after last-violation mode has
            // filled it. The title format gets an empty string as its argument.
            if (_lblLastViolation != null && _lblLastViolation.Text != null && _lblLastViolation.Text.Length > 0)
            {
                GTPUMessageBox.Show(null,
                    null,
                    _lblLastViolation.Text,
                    string.Format(GRM.GetString("TXT_STATUS_LAST_VIOLATION"), string.Empty),
                    System.Windows.Forms.MessageBoxIcon.Information,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    new object[0]);
            }
        }
        
        /// <summary>
        /// Pressed already holds the new toggle state when this runs. If it is pressed and a
        /// supported violation exists, the view is frozen on that violation; in every other case
        /// the else branch restores the live view.
        /// </summary>
        private void OnMenuLastViolationClick(object sender, System.EventArgs e)
        {
            if (_mnuLastViolation.Pressed && _driveModuleMgr.HasSupportedLastViolation())
            {
                // Stops the timer and unsubscribes so live joint values do not overwrite the
                // frozen violation values.
                Deactivate();

                // Saves the tracking and marker states, then switches both off because they
                // describe live motion, not the violation snapshot.
                _trackingPrevState = _mnuTrackingActive.Checked;
                _mnuTrackingActive.Checked = false;
                _tpsAxesRangeBars.TrackingActive = false;
                _showMarkersPrevState = _mnuTrackingMarker.Checked;
                _mnuTrackingMarker.Checked = false;
                _tpsAxesRangeBars.ShowTrackingBars = false;

                // Display values from last violation
                SupervisionStatus status = _driveModuleMgr.LastViolatedSupervisionStatus;

                // Saved so the else branch can return to the range the user had selected.
                _previousSafeRangeId = _selectedSafeRangeId;

                // Find the violation with highest priority.
                int violated_id = _driveModuleMgr.GetViolatedRangeId(status.LastSafetyViolation);
                
                // -1 means no range could be attributed to the violation. The bars then get a
                // placeholder range built from the robot joint boundaries and the name shows "-".
                if (violated_id != -1)
                {
                    _selectedSafeRangeId = violated_id;
                    SetSelectedSafeRange(true);
                }
                else
                {
                    SetSelectedSafeRange(false);
                }

                // Get values from last violation status
                JointTarget jtarget = new JointTarget();
                var aAxesPositions = status.GetAxesPositions();
                var axesmap = _driveModuleMgr.GetAxesMap();
                // If the position array does not match the axis map, the bars keep their previous
                // values and the label reports invalid data.
                if(GetJointTarget(ref jtarget, aAxesPositions,axesmap))
                {

                    // Update the values
                    _tpsAxesRangeBars.UpdateValues(jtarget);
                    // Might be a RAPID violation as well. Use the controlled name.
                    _lblLastViolation.Text = _driveModuleMgr.GetViolationName(status.LastSafetyViolation);
                }
                else
                {
                    _lblLastViolation.Text = GRM.GetString("TXT_STATUS_INVALID_DATA");
                }
                // The active/inactive LED does not apply to a snapshot, so it shows the undefined
                // image.
                _picLEDActivation.SelectedStateValue = _picLEDActivation.UndefinedState;
                _lblLastViolation.Visible = true;                
            }
            else // Revert display
            {
                _tpsAxesRangeBars.Enabled = true;

                // Restores the states saved on entry, not the live _bTrackingActive flag.
                _mnuTrackingActive.Checked = _trackingPrevState;
                _tpsAxesRangeBars.TrackingActive = _trackingPrevState;
                _mnuTrackingMarker.Checked = _showMarkersPrevState;
                _tpsAxesRangeBars.ShowTrackingBars = _showMarkersPrevState;

                _lblLastViolation.Visible = false;
                _selectedSafeRangeId = _previousSafeRangeId;
                // Reassigns the saved range to the bars before Activate resubscribes and restarts
                // the timer.
                SetSelectedSafeRange(true);
                Activate();
            }
            // Runs in both branches so the locks on navigation and tracking follow the new toggle
            // state.
            UpdateButtonStates();
        }

        /// <summary>
        /// Stops updates and unsubscribes from controller state changes before closing the view.
        /// </summary>
        private void OnMenuBackClick(object sender, System.EventArgs e)
        {
            StopUpdateTimer();
            Deactivate();
			base.CloseMe();
        }

        /// <summary>
        /// Reset displayed tracking values
        /// </summary>
        private void OnMenuResetTrackingClick(object sender, System.EventArgs e)
        {
            try
            {
                // The box is asynchronous. The actual reset happens in ResetTrackDialogClosed once
                // the user answers.
                GTPUMessageBox.Show(this, new MessageBoxEventHandler(ResetTrackDialogClosed),
                                GRM.GetString("TXT_AXISRANGE_DLG_RESET_VALUES"),
                                GRM.GetString("TXT_AXISRANGE_DLG_RESET_VALUES_TITLE"),
                                MessageBoxIcon.Question,
                                MessageBoxButtons.YesNo,
                                null);
            }
            catch (Exception exp)
            {
                ExceptionHandler.HandleException(this, "OnMenuResetTrackingClick", exp);
            }
        }

        /// <summary>
        /// Resets only on Yes, with the timer stopped during the reset. The finally block calls
        /// StartUpdateTimer for every answer, which refreshes once and re-enables the timer only
        /// when the motors are on.
        /// </summary>
        private void ResetTrackDialogClosed(object sender, MessageBoxEventArgs e)
        {
            try
            {
                if (e.DialogResult == DialogResult.Yes)
                {
                    StopUpdateTimer();
                    
                    if (_driveModuleMgr.DriveModule != null
                        && _driveModuleMgr.DriveModule.SafeRanges != null)
                    {
                        _tpsAxesRangeBars.ResetTracking();
                    }
                }
            }                
            catch (Exception ex)
            {
                GRM.ShowErrorDialog(
                    this,
                    GRM.GetString("TXT_AXISRANGE_ERR_RESETVALUES"),
                    ex
                );
            }
            finally
            {
                StartUpdateTimer();
            }
        }

		//*************Menu handlers*************
        /// <summary>
        /// Start tracking
        /// </summary>
        private void OnMenuStartTrackingClick(object sender, System.EventArgs e)
        {
            try
            {
                // Flips the flag and pushes it to both the bars and the menu check.
                // StartUpdateTimer then redraws at once instead of waiting for the next tick.
                _bTrackingActive = !_bTrackingActive;
                _tpsAxesRangeBars.TrackingActive = _bTrackingActive;
                _mnuTrackingActive.Checked = _bTrackingActive;
                StartUpdateTimer();
            }
            catch(Exception ex)
            {
                GRM.ShowErrorDialog(
                    this,
                    GRM.GetString("TXT_AXISRANGE_ERR_STARTTRACKING"),
                    ex
                );
            }
        }//OnMenuStartTrackingClick()

        /// <summary>
        /// Hide tracking marker
        /// </summary>
        private void OnMenuHideTrackingClick(object sender, System.EventArgs e)
        {
            try
            {
                // The bars' own property is the source of truth, and the menu check is copied from
                // it afterwards.
                _tpsAxesRangeBars.ShowTrackingBars = !_tpsAxesRangeBars.ShowTrackingBars;             
                _mnuTrackingMarker.Checked = _tpsAxesRangeBars.ShowTrackingBars;
            }
            catch (Exception ex)
            {
                GRM.ShowErrorDialog(
                    this,
                    GRM.GetString("TXT_AXISRANGE_ERR_SHOWMARKER"),
                    ex
                );
            }
        }//OnMenuHideTrackingClick()

        /// <summary>
        /// Controller state changed event handler
        /// </summary>
        private void OnControllerStateChanged(object sender, StateChangedEventArgs e)
        {
            // Controller events can come from another thread. The handler then calls itself again
            // through Invoke, so the state and the timer are only touched on the UI thread.
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new StateChangedEventHandler(
                        this.OnControllerStateChanged), new object[] { sender, e }
                    );
                    return;
                }
                else
                {
                    // Caches the new state. StartUpdateTimer refreshes once and starts the timer
                    // for MotorsOn or stops it otherwise; e.g. after motors off, one last read
                    // happens and then the ticks stop.
                    _ctrlstate = e.NewState;
                    StartUpdateTimer();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "RobotTask_ExecutionStateChanged", ex);
            }
        }

        /// <summary>
        /// Clicking the form body rewrites the title and title bar colour.
        /// </summary>
        private void ViewAxisRange_Click(object sender, EventArgs e)
        {
            try
            {
                ShowFormTitle();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "ViewAxisRange_Click", ex);
            }
        }

        /// <summary>
        /// The title format gets the drive module id as its argument.
        /// </summary>
        private void ShowFormTitle()
        {
            // Set the title
            Text = string.Format(GRM.GetString("TXT_TITLE_SAR"), _driveModuleMgr.DriveModuleId);
            TitleBarColor = Color.White;
        }

        /// <summary>
        /// Guards against a null manager, which is set to null in Dispose.
        /// </summary>
        private void UpdateSupervisionStatus()
        {
            if(_driveModuleMgr != null)
            {
                SupervisionStatus status = _driveModuleMgr.GetCurrentSupervisionStatus();
                UpdateSupervisionStatus(status);
            }
        }

        /// <summary>
        /// LED state index 0 (the first state image) shows that supervision of the selected range
        /// is active, and index 1 that it is not. It is redrawn only when the index changes. The
        /// bars refresh their activation even when status is null.
        /// </summary>
        private void UpdateSupervisionStatus(SupervisionStatus status)
        {
            if (status != null)
            {
                bool rangeActive = _driveModuleMgr.HasActiveRangeSupervision(status, 
                    _selectedSafeRangeId);

                int oldIndex = _picLEDActivation.SelectedStateIndex;

                _picLEDActivation.SelectedStateIndex = rangeActive ? 0 : 1;
                if (oldIndex != _picLEDActivation.SelectedStateIndex)
                {
                    _picLEDActivation.Invalidate();
                }
            }
            _tpsAxesRangeBars.UpdateActivation();
        }

        //Updates values with latest value read from the TPU
        private void UpdateJointValues()
        {
            try
            {
                // Skipped while the bars have no range assigned. Exceptions go through
                // ReThrowException, and StartUpdateTimer and OnTimerUpdate catch them.
                if (_tpsAxesRangeBars.SafetyAxisRange != null)
                {
                    lock (this) // Used to be TJoint. Not sure if it is needed.
                    {
                        JointTarget values = _driveModuleMgr.GetJointTarget;
                        _tpsAxesRangeBars.UpdateValues(values);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "UpdateJointValues", ex);
            }
        }

        /// <summary>
        /// Scans downward from id-1 to 1 and returns the first existing id, or id itself when none
        /// is found. Example: ranges {1,4}, id 4 checks 3 and 2, then finds 1. Id 0 is never
        /// checked.
        /// </summary>
        private int GetPreviousSafeRangeId(int id)
        {
            int prevId = id;
            for (int i = (id - 1); i > 0; i--)
            {
                SafeRange range = GetSafeRange(i);
                if (range != null)
                {
                    prevId = range.Id;
                    break;
                }
            }
            return prevId;
        }

        /// <summary>
        /// Scans upward from id+1 to 8. Example: ranges {2,5}, id 2 gives 5, and id 5 gives 5;
        /// UpdateButtonStates uses that unchanged result to find the end of the list.
        /// </summary>
        private int GetNextSafeRangeId(int id)
        {
            int nextId = id;
            for (int i = (id + 1); i <= ViewAxisRange._MAX_SAFERANGE_ID; i++)
            {
                SafeRange range = GetSafeRange(i);
                if (range != null)
                {
                    nextId = range.Id;
                    break;
                }
            }
            return nextId;
        }

        /// <summary>
        /// Starts at 9 and keeps the smallest id found. Example: ranges {3,6} give 3, and a single
        /// range with id 12 gives 9, because 12 is not below 9. The range list is not checked for
        /// null here.
        /// </summary>
        private int GetFirstSafeRangeId()
        {
            int firstId = _MAX_SAFERANGE_ID + 1;
            
            foreach (SafeRange range in _driveModuleMgr.DriveModule.SafeRanges)
            {
                if (range.Id < firstId)
                {
                    firstId = range.Id;
                }
            }
            return firstId;
        }

        /// <summary>
        /// Linear search by Id that returns null when absent. The range list is not checked for
        /// null.
        /// </summary>
        private SafeRange GetSafeRange(int id)
        {
            foreach (SafeRange range in _driveModuleMgr.DriveModule.SafeRanges)
            {
                if (range.Id == id)
                {
                    return range;
                }
            }
            return null;
        }
		
		/// <summary>
		/// Display values for a selected safe range
		/// </summary>
		private void ShowAxisRange()
		{
			try
			{
				// Stopping before and starting after keeps a tick from reading values while the
				// bars switch ranges. The start also refreshes once at once.
				StopUpdateTimer();

				SetSelectedSafeRange(true);

				StartUpdateTimer();
			}
			catch (Exception ex)
			{
                ExceptionHandler.ReThrowException(this, "ShowAxisRange", ex);
			}
		}

        /// <summary>
        /// With true, the label shows the selected id and the bars get that range, which is null if
        /// the id does not exist; nothing changes when the module has no ranges. With false, the
        /// bars get a placeholder range with id -1 spanning the robot joint boundaries.
        /// </summary>
        private void SetSelectedSafeRange(bool useCurrentRange)
        {
            if (useCurrentRange)
            {
                if (_driveModuleMgr.DriveModule != null
                    && _driveModuleMgr.DriveModule.SafeRanges != null
                    && _driveModuleMgr.DriveModule.SafeRanges.Count > 0)
                {
                    _lblAxisRangeName.Text = string.Format(
                            GRM.GetString("TXT_SAFE_RANGE_ID"),
                            _selectedSafeRangeId);

                    _tpsAxesRangeBars.SafetyAxisRange = GetSafeRange(_selectedSafeRangeId);
                }
            }
            else
            {
                _lblAxisRangeName.Text = string.Format(
                           GRM.GetString("TXT_SAFE_RANGE_ID"), "-");
                _tpsAxesRangeBars.SafetyAxisRange = new SafeRange("", -1, _driveModuleMgr.DriveModule.Robot.JointBoundaries, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps the body from running twice. Managed members are released
            // only when disposing is true, and base.Dispose always runs.
            if (!base.IsDisposed)
            {
                if (disposing)
                {
                    try
                    {
                        // Stops the timer before it is unhooked and disposed, so no tick runs
                        // against disposed controls.
                        StopUpdateTimer();
                        // dispose
                        if (_timUpdateJointRange != null)
                        {
                            // A new delegate for the same target and method compares equal, so
                            // this removes the handler added in the constructor.
                            _timUpdateJointRange.Tick -= new EventHandler(OnTimerUpdate);
                            _timUpdateJointRange.Dispose();
                            _timUpdateJointRange = null;
                        }

                        if (_tpsAxesRangeBars != null)
                        {
                            _tpsAxesRangeBars.Dispose();
                            _tpsAxesRangeBars = null;
                        }
                        if (_driveModuleMgr != null)
                        {
                            _driveModuleMgr.SafetyViolation -= new SafetyViolationEventHandler(OnSafetyViolation);
                            // Set to null last; UpdateSupervisionStatus and StartUpdateTimer check
                            // this field for null.
                            _driveModuleMgr = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.HandleException(this, "Dispose", ex);
                    }
                }
                if (_components != null)
                    _components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Always refreshes joint values and supervision status once. It then enables the timer
        /// only with a manager, a controller and MotorsOn, and disables it otherwise. An exception
        /// is reported and leaves the timer stopped.
        /// </summary>
        private void StartUpdateTimer()
        {
            try
            {
                UpdateJointValues();
                UpdateSupervisionStatus();

                if (_driveModuleMgr != null && _driveModuleMgr.Controller != null &&
                    _ctrlstate == ControllerState.MotorsOn)
                {
                    _timUpdateJointRange.Enabled = true;
                }
                else
                {
                    StopUpdateTimer();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "StartUpdateTimer", ex);
                StopUpdateTimer();
            }
        }

        /// <summary>
        /// Stops the update timer.
        /// </summary>
        private void StopUpdateTimer()
        {
            // Tolerates a null timer, which is the case once Dispose has released it.
            try
            {
                if (_timUpdateJointRange != null)
                {
                    _timUpdateJointRange.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "StopUpdateTimer", ex);
            }
        }

        /// <summary>
        /// Handles the timer tick event.
        /// </summary>
        private void OnTimerUpdate(Object sender, EventArgs e)
        {
            // A tick already queued when the form is disposed is ignored.
            if (IsDisposed)
            {
                return;
            }
            try
            {
                UpdateJointValues();
                UpdateSupervisionStatus();
            }
			catch(Exception exp)
            {
                ExceptionHandler.HandleException(this, "OnTimerUpdate", exp);
            }
        }

        /// <summary>
        /// Designer layout. Most menu texts set here are replaced by InitializeText, and the LED
        /// gets two indexed state images plus an undefined image, which UpdateSupervisionStatus and
        /// the last-violation mode select between.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewAxisRange));
            this._mnuPreviousRange = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuNextRange = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuTracking = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuTrackingReset = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuTrackingMarker = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuTrackingActive = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuLastViolation = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuBack = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._lblAxisRangeName = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this._picLEDActivation = new DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox();
            this._lblActive = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this._lblLastViolation = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this.SuspendLayout();
            // 
            // _mnuPreviousRange
            // 
            this._mnuPreviousRange.Checked = false;
            this._mnuPreviousRange.DockToRight = false;
            this._mnuPreviousRange.Enabled = true;
            this._mnuPreviousRange.Image = null;
            this._mnuPreviousRange.ImageSelected = null;
            this._mnuPreviousRange.Index = 0;
            this._mnuPreviousRange.Pressed = false;
            this._mnuPreviousRange.Text = "< SAR";
            this._mnuPreviousRange.Width = 128;
            // 
            // _mnuNextRange
            // 
            this._mnuNextRange.Checked = false;
            this._mnuNextRange.DockToRight = false;
            this._mnuNextRange.Enabled = true;
            this._mnuNextRange.Image = null;
            this._mnuNextRange.ImageSelected = null;
            this._mnuNextRange.Index = 1;
            this._mnuNextRange.Pressed = false;
            this._mnuNextRange.Text = "SAR >";
            this._mnuNextRange.Width = 128;
            // 
            // _mnuTracking
            // 
            this._mnuTracking.Checked = false;
            this._mnuTracking.DockToRight = false;
            this._mnuTracking.Enabled = true;
            this._mnuTracking.Image = null;
            this._mnuTracking.ImageSelected = null;
            this._mnuTracking.Index = 2;
            this._mnuTracking.MenuItems.Add(this._mnuTrackingReset);
            this._mnuTracking.MenuItems.Add(this._mnuTrackingMarker);
            this._mnuTracking.MenuItems.Add(this._mnuTrackingActive);
            this._mnuTracking.Pressed = false;
            this._mnuTracking.Text = "Tracking";
            this._mnuTracking.Width = 128;
            // 
            // _mnuTrackingReset
            // 
            this._mnuTrackingReset.Checked = false;
            this._mnuTrackingReset.DockToRight = false;
            this._mnuTrackingReset.Enabled = true;
            this._mnuTrackingReset.Image = null;
            this._mnuTrackingReset.ImageSelected = null;
            this._mnuTrackingReset.Index = 0;
            this._mnuTrackingReset.Pressed = false;
            this._mnuTrackingReset.Text = "Reset values";
            this._mnuTrackingReset.Width = 128;
            // 
            // _mnuTrackingMarker
            // 
            this._mnuTrackingMarker.Checked = false;
            this._mnuTrackingMarker.DockToRight = false;
            this._mnuTrackingMarker.Enabled = true;
            this._mnuTrackingMarker.Image = null;
            this._mnuTrackingMarker.ImageSelected = null;
            this._mnuTrackingMarker.Index = 2;
            this._mnuTrackingMarker.Pressed = false;
            this._mnuTrackingMarker.Text = "Show markers";
            this._mnuTrackingMarker.Width = 128;
            // 
            // _mnuTrackingActive
            // 
            this._mnuTrackingActive.Checked = false;
            this._mnuTrackingActive.DockToRight = false;
            this._mnuTrackingActive.Enabled = true;
            this._mnuTrackingActive.Image = null;
            this._mnuTrackingActive.ImageSelected = null;
            this._mnuTrackingActive.Index = 3;
            this._mnuTrackingActive.Pressed = false;
            this._mnuTrackingActive.Text = "Tracking active";
            this._mnuTrackingActive.Width = 128;
            // 
            // _mnuLastViolation
            // 
            this._mnuLastViolation.Checked = false;
            this._mnuLastViolation.DockToRight = false;
            this._mnuLastViolation.Enabled = true;
            this._mnuLastViolation.Image = null;
            this._mnuLastViolation.ImageSelected = null;
            this._mnuLastViolation.Index = 4;
            this._mnuLastViolation.Pressed = false;
            this._mnuLastViolation.Text = "Last Violation";
            this._mnuLastViolation.Width = 128;
            this._mnuLastViolation.Toggle = true;
            // 
            // _mnuBack
            // 
            this._mnuBack.Checked = false;
            this._mnuBack.DockToRight = false;
            this._mnuBack.Enabled = true;
            this._mnuBack.Image = ((System.Drawing.Image)(resources.GetObject("mnuBack.Image")));
            this._mnuBack.ImageSelected = null;
            this._mnuBack.Index = 5;
            this._mnuBack.Pressed = false;
            this._mnuBack.Width = 128;
            // 
            // _lblAxisRangeName
            // 
            this._lblAxisRangeName.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font14b;
            this._lblAxisRangeName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(192)))));
            this._lblAxisRangeName.Location = new System.Drawing.Point(3, 28);
            this._lblAxisRangeName.Size = new System.Drawing.Size(116, 30);
            this._lblAxisRangeName.TabIndex = 22;
            this._lblAxisRangeName.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblAxisRangeName.Title = "SAR 1";
            // 
            // _picLEDActivation
            // 
            this._picLEDActivation.AllowMultipleStates = true;
            this._picLEDActivation.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this._picLEDActivation.Image = ((System.Drawing.Image)(resources.GetObject("picLEDActivation.Image")));
            this._picLEDActivation.Location = new System.Drawing.Point(600, 30);
            this._picLEDActivation.Size = new System.Drawing.Size(24, 24);
            this._picLEDActivation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._picLEDActivation.States.Add(new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(0) {
            {
                "Image",
                ((System.Drawing.Bitmap)(resources.GetObject("picLEDActivation.States")))}
        }
        );
            this._picLEDActivation.States.Add(new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(1) {
            {
                "Image",
                ((System.Drawing.Bitmap)(resources.GetObject("picLEDActivation.States1")))}
        }
        );
            this._picLEDActivation.TabIndex = 27;
            this._picLEDActivation.UndefinedState = new DRAVEVIO.Robotics.Tps.Windows.Forms.StateObject(null) { {
                "Image",
                ((System.Drawing.Bitmap)(resources.GetObject("picLEDActivation.UndefinedState")))} };
            // 
            // _lblActive
            // 
            this._lblActive.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this._lblActive.Location = new System.Drawing.Point(480, 34);
            this._lblActive.Size = new System.Drawing.Size(92, 18);
            this._lblActive.TabIndex = 28;
            this._lblActive.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this._lblActive.Title = "Active";
            this._lblActive.WordWrap = true;
            // 
            // _lblLastViolation
            // 
            this._lblLastViolation.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this._lblLastViolation.Location = new System.Drawing.Point(150, 34);
            this._lblLastViolation.Size = new System.Drawing.Size(300, 18);
            this._lblLastViolation.TabIndex = 28;
            this._lblLastViolation.ForeColor = System.Drawing.Color.Red;
            this._lblLastViolation.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblLastViolation.WordWrap = false;
            this._lblLastViolation.Visible = false;
            this._lblLastViolation.Click += new EventHandler(OnLastViolationTextClick);
            // 
            // ViewAxisRange
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(_lblLastViolation);
            this.Controls.Add(this._lblActive);
            this.Controls.Add(this._picLEDActivation);
            this.Controls.Add(this._lblAxisRangeName);
            this.MainMenu.MenuItems.Add(this._mnuPreviousRange);
            this.MainMenu.MenuItems.Add(this._mnuNextRange);
            this.MainMenu.MenuItems.Add(this._mnuTracking);
            this.MainMenu.MenuItems.Add(this._mnuLastViolation);
            this.MainMenu.MenuItems.Add(this._mnuBack);
            this.Size = new System.Drawing.Size(640, 390);
            this.Controls.SetChildIndex(this._lblAxisRangeName, 0);
            this.Controls.SetChildIndex(this._picLEDActivation, 0);
            this.Controls.SetChildIndex(this._lblActive, 0);
            this.Controls.SetChildIndex(this._lblLastViolation, 0);
            this.ResumeLayout(false);

        }

        #region ITpsViewActivation Members

        /// <summary>
        /// Handles the activation of a view, which means that custom code 
        /// should be executed when a user has selected this view. 
        /// </summary>
        public void Activate()
        {
            try
            {
                // Reads the current controller state, adds the state change handler that
                // Deactivate removes, and starts the timer, which runs only when the motors are
                // on.
                if (_driveModuleMgr != null)
                {
                    _ctrlstate = _driveModuleMgr.Controller.CtrlStatus;
                    if (_driveModuleMgr != null && _driveModuleMgr.Controller != null)
                    {
                        _driveModuleMgr.Controller.CtrlStateChanged += new EventHandler<StateChangedEventArgs>(OnControllerStateChanged);
                    }

                    StartUpdateTimer();
                }
            }
            catch(Exception ex)
            {
                ExceptionHandler.HandleException(this, "Activate", ex);
            }
        }

        /// <summary>
        /// Handles the deactivation of a view, which means that any custom 
        /// code should be closed as soon as another one is activated. 
        /// </summary>
        public void Deactivate()
        {
            // Stops the timer and removes the controller state handler. The safety violation
            // handler stays attached until Dispose.
            try
            {
                StopUpdateTimer();
                if (_driveModuleMgr != null && _driveModuleMgr.Controller != null)
                {
                    _driveModuleMgr.Controller.CtrlStateChanged -= new EventHandler<StateChangedEventArgs>(OnControllerStateChanged);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Deactivate", ex);
            }
        }

        #endregion
    }
}
