/*
 * Shows the data of the safe zones held by a drive module manager on a pendant form and, outside
 * config mode, also the live supervision status and the active or violated tool. The public
 * constructor builds the controls, selects the lowest zone id, fills the general data tab and,
 * outside config mode, reads the supervision status once and creates a timer. Activate starts that
 * timer at 2000 ms, and each tick refreshes the tool tab and all LED states; Deactivate and the
 * Back item stop it. Previous and next menu items step through existing zone ids from 1 to 32, and
 * UpdateButtonStates shows them only on the first tab. In config mode only the general data tab is
 * built, and the LED, label and tool panel objects are never created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Safety;
using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.Dcl.Alg;
using Taf = DRAVEVIO.Robotics.Tps.Taf;
using TpsForm = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsForm;
using TabControl = DRAVEVIO.Robotics.Tps.Windows.Forms.TabControl;
using TabPage = DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage;
using MenuItem = DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem;
using GroupBox = DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox;
using PictureBox = DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox;
using ListView = DRAVEVIO.Robotics.Tps.Windows.Forms.ListView;
using ListViewItem = DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem;
using ColumnHeader = DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader;
using SortOrder = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder;

using DclAlg = DRAVEVIO.Robotics.Dcl.Alg;
using System.Resources;
using DRAVEVIO.Robotics.GTPU.Windows.Forms;

namespace TpsViewSafeMovePro
{
    /// <summary>
    /// TPS-View to display the safety zone data
    /// </summary>
    public class ViewSafetyZoneData : TpsForm, ITpsViewActivation
    {
        /// <summary>
        /// Upper bound for zone ids when stepping forward, and the value GetFirstSafeZoneId starts
        /// its minimum search from (it returns 33 when no zone exists).
        /// </summary>
        private const int _MAX_SAFEZONE_ID = 32;
        /// <summary>
        /// Number of tool position LEDs and id labels, laid out as two rows of 16;
        /// UpdateSupervisionStatus skips the tool LEDs when the controller reports more entries
        /// than this.
        /// </summary>
        private const int _MAX_TP_LEDS = 32;
        /// <summary>
        /// Number of axis position LEDs and id labels, laid out as one row; the axis LEDs are
        /// skipped when the controller reports more entries than this.
        /// </summary>
        private const int _MAX_AP_LEDS = 8;
        /// <summary>
        /// Number of status labels; index 0 is placed in the tool group and index 1 in the axis
        /// group, so this must stay at least 2.
        /// </summary>
        private const int _MAX_SUPERVISIONS = 2;

        /// <summary>
        /// Set once in the private constructor before InitializeComponent runs, because
        /// InitializeComponent and InitializeText decide from it which tabs and supervision
        /// controls to build.
        /// </summary>
        private bool _configMode = false;
        private System.Windows.Forms.Timer _statusUpdateTimer;
        private TabControl _tabControl;
        private TabPage _tabSafetyZoneData;
        private TabPage _tabSupervisionStatus;
        private MenuItem _mnuPreviousZone;
        private MenuItem _mnuNextZone;
        private MenuItem _mnuBack;
        private TabPage _tabActiveTool;
        private Panel _panHeightDivider;
        private GroupBox _grpZoneHeight;
        private GroupBox _grpParameter;
        private GroupBox _grpZoneDefinition;
        private GroupBox _grpToolPositionSupervisionStatus;
        private GroupBox _grpAxisPositionSupervisionStatus;
        /// <summary>
        /// Tool position LEDs, index i shows supervision i + 1; filled only outside config mode, so
        /// empty in config mode.
        /// </summary>
        private List<PictureBox> _lstLEDTPSV;
        private List<PictureBox> _lstLEDAPSV;
        private List<TpsLabel> _lstIdTP;
        private List<TpsLabel> _lstIdAP;
        /// <summary>
        /// Status labels; InitializeText walks this list only outside config mode, where it has two
        /// entries.
        /// </summary>
        private List<TpsLabel> _lstStatusViolated;
        private ListView _lsvToolPositions;
        private ListView _lsvZoneData;
        private ColumnHeader _colIndex;
        private ColumnHeader _colX_Value;
        private ColumnHeader _colY_Value;
        private ColumnHeader _colParameter;
        private ColumnHeader _colValue;
        private PictureBox _picLEDZoneStatus;
        private ImageList _imlJointRangeLED;
        private TpsLabel _txtZoneHeight;
        private TpsLabel _txtZoneLowerZ;
        private TpsLabel _txtZoneUpperZ;
        private TpsLabel _lblZoneHeight;
        private TpsLabel _lblZoneLowerZ;
        private TpsLabel _lblZoneUpperZ;
        private TpsLabel _lblZoneName1;
        private TpsLabel _lblHeightUnit1;
        private TpsLabel _lblHeightUnit3;
        private TpsLabel _lblHeightUnit2;
        private TpsLabel _lblZoneStatus;
        private System.ComponentModel.IContainer _components;

        // Used for selection of Safe Zone on GUI.
        private int _selectedSafeZoneId = 0;
        // General variable to hold Drive Module data
        private DriveModuleManager _driveModuleMgr;
        /// <summary>
        /// Created only outside config mode in the private constructor; ShowActiveTool relies on
        /// that by touching it only when not in config mode.
        /// </summary>
        private TpsCtrlToolData _panToolData;

        /// <summary>
        /// Create one Status Picture Box
        /// </summary>
        /// <returns></returns>
        private PictureBox GetStatusPicBox()
        {
            // Any failure while loading the images makes this method return null, so the LED lists
            // may hold null entries that later code would dereference.
            try
            {
                // Reads the images from this form's own resources, the same source
                // InitializeComponent uses.
                ResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewSafetyZoneData));

                // The four states are added below in a fixed order; UpdateSupervisionStatus sets
                // SelectedStateIndex from the StateTypes casts, so that order must match the enum
                // values used as indexes.
                StateObject so1 = new StateObject(StateTypes.NotViolated);
                StateObject so2 = new StateObject(StateTypes.Active);
                StateObject so3 = new StateObject(StateTypes.Violated);
                // A state with a null type serves as the undefined look, used both as fourth list
                // entry and as UndefinedState.
                StateObject so4 = new StateObject(null);
                so1.Add("Image", (global::System.Drawing.Bitmap)resources.GetObject("scStatus.States"));
                so2.Add("Image", (global::System.Drawing.Bitmap)resources.GetObject("scStatus.States1"));
                so3.Add("Image", (global::System.Drawing.Bitmap)resources.GetObject("scStatus.States2"));
                so4.Add("Image", (global::System.Drawing.Bitmap)resources.GetObject("scStatus.UndefinedState"));

                PictureBox psbLed = new PictureBox();
                psbLed.States.Add(so1);
                psbLed.States.Add(so2);
                psbLed.States.Add(so3);
                psbLed.States.Add(so4);
                // Index 3 is the fourth state added, the undefined image, so each LED starts
                // undefined until the first status read.
                psbLed.SelectedStateIndex = 3;
                psbLed.UndefinedState = so4;

                return psbLed;
            }
            catch (Exception)
            { }
            return null;
        }

        /// <summary>
        /// Initializes a new instance of the windows form class
        /// </summary>
        private ViewSafetyZoneData(bool configMode)
        {
            // Any exception here is passed to ExceptionHandler.ReThrowException, so construction
            // fails instead of leaving a half-built view.
            try
            {
                _configMode = configMode;
                // The wait cursor is reset in the finally block of the public constructor, which
                // always chains to this one.
                Cursor.Current = Cursors.WaitCursor;
                //
                // Required for Windows Form Designer support
                //

                //---
                InitializeComponent();
                // Must follow InitializeComponent, since it writes localized texts into the
                // controls created there.
                InitializeText();

                //----------------------------------------
                // Init Tool Data PlakatPanel
                if (_configMode == false)
                {
                    // The tool panel exists only outside config mode, where the active tool tab is
                    // added to the tab control.
                    this._panToolData = new TpsCtrlToolData();
                    this._panToolData.Location = new System.Drawing.Point(3, 3);
                    this._panToolData.Name = "_panToolData";
                    this._panToolData.Size = new System.Drawing.Size(628, 264);

                    this._tabActiveTool.Controls.Add(this._panToolData);
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "ViewSafetyZoneData", exc);
            }
        } // end ViewSafetyZoneData

        public ViewSafetyZoneData(DriveModuleManager driveModuleMgr, bool configMode)
            : this(configMode)
        {
            try
            {
                // Must be set before any of the calls below, which all read the drive module
                // through this manager.
                _driveModuleMgr = driveModuleMgr;

                // Picks the smallest zone id; with zones 5, 2 and 9 it returns 2, and with no
                // zones it returns 33.
                _selectedSafeZoneId = GetFirstSafeZoneId();

                // Fills the general data tab before UpdateButtonStates, which then enables the
                // zone steps relative to the selected id.
                ShowSafetyZoneData();
                UpdateButtonStates();
                // The title text is a format string whose first placeholder takes the drive module
                // id.
                Text = string.Format(GRM.GetString("TXT_TITLE_SZ"), _driveModuleMgr.DriveModule.Id);
                // Back is wired here rather than in InitializeComponent; OnBackClick stops the
                // timer and closes the view.
                _mnuBack.Click += new EventHandler(OnBackClick);
                if (configMode == false)
                {
                    // Reads the status once now so the LEDs do not stay undefined until the first
                    // timer tick 2000 ms later.
                    UpdateSupervisionStatus();
                    // The timer is created only outside config mode, so in config mode
                    // StartStatusUpdateTimer and StopStatusUpdateTimer do nothing.
                    _statusUpdateTimer = new System.Windows.Forms.Timer();
                    _statusUpdateTimer.Tick += new EventHandler(OnStatusUpdateTimerTick);
                }

                // Called after the timer exists so that it is started here; also fills the active
                // tool tab.
                Activate();
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "ViewSafetyZoneData", exc);
            }
            finally
            {
                // Restores the cursor set by the private constructor, whether or not construction
                // failed.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Initialize all strings 
        /// </summary>
        private void InitializeText()
        {
            // Overwrites the placeholder texts set in InitializeComponent with localized strings
            // from GRM.
            _tabSafetyZoneData.Text = GRM.GetString("TXT_SAFEZONE_GENERALDATA");
            _tabSupervisionStatus.Text = GRM.GetString("TXT_SAFEZONE_CURRENT_SUPERVISION_STATUS");
            _tabActiveTool.Text = GRM.GetString("TXT_SAFEZONE_ACTIVE_TOOL");
            _grpToolPositionSupervisionStatus.Title = GRM.GetString("TXT_STATUS_TOOL_POS_SUP");
            _grpAxisPositionSupervisionStatus.Title = GRM.GetString("TXT_STATUS_AXIS_POS_SUP");
            _grpZoneDefinition.Title = GRM.GetString("TXT_SAFEZONE_DEFINITION");
            _grpZoneHeight.Title = GRM.GetString("TXT_SAFEZONE_ZONEHEIGHT");
            _grpParameter.Title = GRM.GetString("TXT_SAFEZONE_ZONEPARAMETER");

            _colParameter.Text = GRM.GetString("TXT_PARAMETER");
            _colValue.Text = GRM.GetString("TXT_VALUE");
            _colIndex.Text = GRM.GetString("TXT_ID");

            _lblZoneHeight.Title = GRM.GetString("TXT_SAFEZONE_HEIGHT");
            _lblZoneLowerZ.Title = GRM.GetString("TXT_SAFEZONE_LOWER");
            _lblZoneUpperZ.Title = GRM.GetString("TXT_SAFEZONE_UPPER");

            _mnuPreviousZone.Text = GRM.GetString("TXT_SAFEZONE_MENU_PREVIOUS");
            _mnuNextZone.Text = GRM.GetString("TXT_SAFEZONE_MENU_NEXT");

            _lblZoneStatus.Title = GRM.GetString("TXT_SAFEZONE_CURRENT_SAFETY_STATUS");
            if (_configMode == false)
            {
                // The status labels exist only outside config mode, which the guard above mirrors.
                foreach (TpsLabel l in _lstStatusViolated)
                {
                    l.Title = GRM.GetString("TXT_STATUS_STATE");
                }
            }
        }

        /// <summary>
        /// OnClick-Method for mnuPrevious. Shows information about the previous safe zone.
        /// </summary>
        /// <param name="sender"> Object who sent the event. </param>
        /// <param name="e"> Some event messages. </param>
        private void OnPreviousZoneClick(object sender, EventArgs e)
        {
            try
            {
                // Returns the same id when no lower zone exists, in which case the view is simply
                // redrawn for the same zone.
                _selectedSafeZoneId = GetPreviousSafeZoneId(_selectedSafeZoneId);
                // Recomputes which step items are enabled for the new id before the zone is
                // redrawn.
                UpdateButtonStates();

                ShowSafetyZoneData();
                // Also refreshes the tool tab; ShowActiveTool does nothing in config mode.
                ShowActiveTool();
            }
            catch (Exception exc)
            {
                // A failure is shown to the user instead of rethrown, so the view stays open.
                GRM.ShowErrorDialog(this, GRM.GetString("TXT_SAFEZONE_ERR_CHANGEZONE"), exc);
            }
        }

        /// <summary>
        /// OnClick-Method for mnuNext. Shows information about the next safe zone.
        /// </summary>
        /// <param name="sender"> Object who sent the event. </param>
        /// <param name="e"> Some event messages. </param>
        private void OnNextZoneClick(object sender, EventArgs e)
        {
            try
            {
                // Returns the same id when no higher zone up to 32 exists.
                _selectedSafeZoneId = GetNextSafeZoneId(_selectedSafeZoneId);
                UpdateButtonStates();

                ShowSafetyZoneData();
                ShowActiveTool();
            }
            catch (Exception exc)
            {
                GRM.ShowErrorDialog(this, GRM.GetString("TXT_SAFEZONE_ERR_CHANGEZONE"), exc);
            }
        }

        /// <summary>
        /// OnSelectedIndexChanged-Method for TabControl.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Tab changes can arrive before the public constructor has set the manager, and
            // UpdateButtonStates reads it.
            if (_driveModuleMgr == null) return;
            UpdateButtonStates();
        }


        /// <summary>
        /// OnClick-Method for mnuBack. All "Hide"-Events are executed if the menuItem is clicked.
        /// </summary>
        /// <param name="sender"> Object who sent the event. </param>
        /// <param name="e"> Some event messages. </param>
        private void OnBackClick(object sender, EventArgs e)
        {
            try
            {
                // Stops the status timer before closing so no tick runs against a closing view.
                Deactivate();
                CloseMe();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "OnBackClick", ex);
            }
        } // end OnBackClick

        /// <summary>
        /// Closes the view when a message box has been closed.
        /// </summary>
        /// <param name="sender"> Object who sent the event. </param>
        /// <param name="e"> Some event messages. </param>
        private void OnMessageBoxClosed(object sender, MessageBoxEventArgs e)
        {
            // Closes the view after the user dismisses a message box.
            CloseMe();
        } // end OnMessageBoxClosed

        private void ShowActiveTool()
        {
            try
            {
                // In config mode, or if there is no active tool, neither the tab title nor the
                // tool panel is changed. When a tool is violated, it is shown instead of the
                // active tool.
                if (!_configMode && _driveModuleMgr != null && _driveModuleMgr.ActiveTool != null)
                {
                    // The active tool is the default; a violated tool, when the manager reports
                    // one, replaces it together with the tab title.
                    Tool t = _driveModuleMgr.ActiveTool;
                    string s = string.Format("{0} {1}", GRM.GetString("TXT_SAFEZONE_ACTIVE_TOOL"), t.Id);
                    Tool v = _driveModuleMgr.ViolatedTool;
                    if (v != null)
                    {
                        t = v;
                        s = string.Format("{0} {1}", GRM.GetString("TXT_SAFEZONE_VIOLATED_TOOL"), t.Id);
                    }

                    // The tab title is the localized label followed by the tool id.
                    _tabActiveTool.Text = s;

                    // _panToolData is only created when not in config mode.
                    _panToolData.Tool = t;
                }
            }
            catch (Exception ex)
            {
                // Errors are handled here rather than rethrown, since this also runs from every
                // timer tick.
                ExceptionHandler.HandleException(this, "ShowActiveTool", ex);
            }

        }

        /// <summary>
        /// Shows all information of the selected safe zone in the list_zoneData. The selected zone can be changed
        /// with the mnuNextZone and mnuPreviousZone.
        /// </summary>
        private void ShowSafetyZoneData()
        {
            try
            {
                // Clears all fields first so that an empty or missing zone list leaves blank
                // fields rather than the previous zone's data.
                _lsvZoneData.Items.Clear();
                _txtZoneHeight.Text = "";
                _txtZoneLowerZ.Text = "";
                _txtZoneUpperZ.Text = "";
                _lblZoneName1.Text = "";

                if ((_driveModuleMgr.DriveModule != null) && (_driveModuleMgr.DriveModule.SafeZones != null) && (_driveModuleMgr.DriveModule.SafeZones.Count > 0))
                {
                    // Looks up the selected id among the drive module's zones; the id comes from
                    // GetFirstSafeZoneId or the step methods, which return only ids found in that
                    // list or the starting id.
                    SafeZone sz = GetSafeZone(_selectedSafeZoneId);

                    // Set the new safe zone title
                    _lblZoneName1.Text = String.Format("SZ {0}", sz.Id);
                    // The parameter list holds two rows: description and speed limit priority.
                    AddParameter(GRM.GetString("TXT_ZONE_DESCRIPTION"), sz.Description);
                    AddParameter(GRM.GetString("TXT_ZONE_SPEED_LMT_PRIO"), sz.SpeedLimitPriority);

                    // Set zone height values
                    _txtZoneUpperZ.Text = sz.Top.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
                    // Values are formatted with two decimals and the invariant culture, so a point
                    // is always the decimal separator.
                    _txtZoneLowerZ.Text = sz.Bottom.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
                    // Height is derived as top minus bottom; top 1000 and bottom -30 give
                    // "1030.00".
                    _txtZoneHeight.Text = (sz.Top - sz.Bottom).ToString("F2", System.Globalization.CultureInfo.InvariantCulture);

                    // Fill list_ToolPositions.
                    _lsvToolPositions.Items.Clear();
                    for (int i = 0; i < sz.Points.Count; i++)
                    {
                        // The first column is the zero-based point index, followed by X and Y with
                        // two decimals.
                        ListViewItem lItem = new ListViewItem(i.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        lItem.SubItems.Add(sz.Points[i].X.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
                        lItem.SubItems.Add(sz.Points[i].Y.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
                        _lsvToolPositions.Items.Add(lItem);
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are rethrown; the zone step handlers catch them and show an error dialog.
                ExceptionHandler.ReThrowException(this, "ShowSafetyZoneData", ex);
            }
        }


        /// <summary>
        /// Adds a list item with a parameter name and its value to the zone data list.
        /// </summary>
        /// <param name="parameter"> The name of the parameter</param>
        /// <param name="value"> The value of the parameter</param>
        private void AddParameter(string parameter, string value)
        {
            try
            {
                // Each row has the parameter name as item text and the value as its single sub
                // item, which OnZoneDataClick reads back.
                ListViewItem item = new ListViewItem(parameter);
                item.SubItems.Add(value);
                _lsvZoneData.Items.Add(item);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "AddParameter", ex);
            }
        } // end AddParameter

        /// <summary>
        /// The zone step items only make sense on the general data tab (index 0), so on any other
        /// tab they are removed from the menu.
        /// </summary>
        private void UpdateButtonStates()
        {
            if (_tabControl.SelectedIndex != 0)
            {
                if (MainMenu.MenuItems.Contains(_mnuPreviousZone)) MainMenu.MenuItems.Remove(_mnuPreviousZone);
                if (MainMenu.MenuItems.Contains(_mnuNextZone)) MainMenu.MenuItems.Remove(_mnuNextZone);
                return;
            } 
            
            // Back is removed and added again after the step items so it stays the last menu
            // entry.
            MainMenu.MenuItems.Remove(_mnuBack);
            if (!MainMenu.MenuItems.Contains(_mnuPreviousZone)) MainMenu.MenuItems.Add(_mnuPreviousZone);
            if (!MainMenu.MenuItems.Contains(_mnuNextZone)) MainMenu.MenuItems.Add(_mnuNextZone);
            MainMenu.MenuItems.Add(_mnuBack);
            
            // Without zone data the menu items stay visible but keep their current enabled state.
            if ((_driveModuleMgr.DriveModule == null) || (_driveModuleMgr.DriveModule.SafeZones == null)) return;

            bool nextEnabled     = false;
            bool previousEnabled = false;

            
            // With one zone or none both items stay disabled.
            if (_driveModuleMgr.DriveModule.SafeZones.Count > 1)
            {
                int checkId = GetNextSafeZoneId(this._selectedSafeZoneId);
                // A step is enabled only when it would move to another id; with zones 2, 5 and 9
                // and id 9 selected, next returns 9 and is disabled while previous returns 5 and
                // is enabled.
                nextEnabled = (checkId == this._selectedSafeZoneId) ? false : true;

                checkId = GetPreviousSafeZoneId(this._selectedSafeZoneId);
                previousEnabled = (checkId == this._selectedSafeZoneId) ? false : true;
            }

            _mnuNextZone.Enabled = nextEnabled;
            _mnuPreviousZone.Enabled = previousEnabled;

        } // end UpdateButtonStates

        /// <summary>
        /// Reads the supervision status from the manager and sets every tool and axis LED plus the
        /// overall zone LED; called once at construction and then on each timer tick.
        /// </summary>
        private void UpdateSupervisionStatus()
        {
            // Update LED states
            if (_driveModuleMgr != null)
            {
                // A null status leaves all LEDs as they were.
                SupervisionStatus sv = _driveModuleMgr.GetCurrentSupervisionStatus();
                if (sv == null)
                    return;

                // Active and violation arrays must have equal length; otherwise this and every
                // later LED update is skipped for this call.
                if (sv.ToolPositionActiveStatus.Length != sv.ToolPositionViolationStatus.Length)
                    return;
                // Reports with more entries than LEDs skip the tool LEDs, but the overall zone LED
                // below is still set.
                if (sv.ToolPositionViolationStatus.Length <= _lstLEDTPSV.Count)
                {
                    for (int i = 0; i < _lstLEDTPSV.Count; ++i)
                    {
                        int sIdx = (int)StateTypes.Undefined;
                        // Supervision numbers are one-based while LED indexes are zero-based, so
                        // LED 0 shows supervision 1; a supervision that is not configured shows
                        // the undefined image.
                        if (_driveModuleMgr.HasToolPositionSupervision(i + 1))
                        {
                            // Entries past the end of a shorter array count as false, so with 10
                            // reported entries LEDs 11 to 32 show not violated when configured.
                            bool bViolated = (sv.ToolPositionViolationStatus.Length >= (i + 1)) ? sv.ToolPositionViolationStatus[i] : false;
                            bool bActive = (sv.ToolPositionActiveStatus.Length >= (i + 1)) ? sv.ToolPositionActiveStatus[i] : false;

                            // Violated outranks active, and active outranks not violated.
                            sIdx = bViolated ? (int)StateTypes.Violated : (bActive ? (int)StateTypes.Active : (int)StateTypes.NotViolated);
                        }
                        _lstLEDTPSV[i].SelectedStateIndex = sIdx;
                    }
                }

                // Same length rule as for the tool arrays; a mismatch skips the axis LEDs and the
                // overall zone LED.
                if (sv.AxisRangeActiveStatus.Length != sv.AxisRangeViolationStatus.Length)
                    return;
                if (sv.AxisRangeViolationStatus.Length <= _lstLEDAPSV.Count)
                {
                    for (int i = 0; i < _lstLEDAPSV.Count; ++i)
                    {
                        int sIdx = (int)StateTypes.Undefined;
                        // Same one-based mapping as for tool positions: LED i shows axis
                        // supervision i + 1.
                        if (_driveModuleMgr.HasAxisPositionSupervision(i + 1))
                        {
                            bool bViolated = (sv.AxisRangeViolationStatus.Length >= (i + 1)) ? sv.AxisRangeViolationStatus[i] : false;
                            bool bActive = (sv.AxisRangeActiveStatus.Length >= (i + 1)) ? sv.AxisRangeActiveStatus[i] : false;

                            sIdx = bViolated ? (int)StateTypes.Violated : (bActive ? (int)StateTypes.Active : (int)StateTypes.NotViolated);
                        }
                        _lstLEDAPSV[i].SelectedStateIndex = sIdx;
                    }
                }

                // Safe zone violated
                bool isActive = false;
                // Active if any tool or axis supervision reports active; the axis array is only
                // scanned when no tool entry is active.
                foreach (bool b in sv.ToolPositionActiveStatus)
                {
                    if (b == true)
                    {
                        isActive = true;
                        break;
                    }
                }

                if (!isActive)
                {
                    foreach (bool b in sv.AxisRangeActiveStatus)
                    {
                        if (b == true)
                        {
                            isActive = true;
                            break;
                        }
                    }
                }

                bool violated = false;
                // Violated if any tool or axis entry reports a violation, regardless of which
                // supervisions are configured.
                foreach (bool b in sv.ToolPositionViolationStatus)
                {
                    if (b == true)
                    {
                        violated = true;
                        break;
                    }
                }

                if (!violated)
                {
                    foreach (bool b in sv.AxisRangeViolationStatus)
                    {
                        if (b == true)
                        {
                            violated = true;
                            break;
                        }
                    }
                }

                // The overall LED uses the same priority as the single LEDs; when all arrays are
                // empty it shows not violated.
                if (violated)
                    _picLEDZoneStatus.SelectedStateIndex = (int)StateTypes.Violated;
                else if (isActive)
                    _picLEDZoneStatus.SelectedStateIndex = (int)StateTypes.Active;
                else
                    _picLEDZoneStatus.SelectedStateIndex = (int)StateTypes.NotViolated;

            }
        }

        /// <summary>
        /// Get previous safezone in ascending order if safezone object exists.
        /// </summary>
        /// <param name="id">Start id</param>
        /// <returns>The previous safezone id if the zone currently doesn't exists then id is returned.</returns>
        private int GetPreviousSafeZoneId(int id)
        {
            // Scans downwards from id - 1 to 1 and returns the first existing zone; with zones 2
            // and 5, id 5 gives 2 and id 2 gives 2.
            for (int i = (id - 1); i > 0; i--)
            {
                SafeZone sz = GetSafeZone(i);
                if (sz != null)
                    return sz.Id;
            }
            // Returning the unchanged id is the "no previous zone" signal that UpdateButtonStates
            // tests for.
            return id;
        }
        /// <summary>
        /// Get next safezone in ascending order if safezone object exists.
        /// </summary>
        /// <param name="id">Start id</param>
        /// <returns>The next safezone id if the zone currently doesn't exists then id is returned.</returns>
        private int GetNextSafeZoneId(int id)
        {
            // Scans upwards from id + 1 to 32; zones with ids above 32 are never reached.
            for (int i = (id + 1); i <= _MAX_SAFEZONE_ID; i++)
            {
                SafeZone sz = GetSafeZone(i);
                if (sz != null)
                    return sz.Id;
            }
            // Returning the unchanged id is the "no next zone" signal that UpdateButtonStates
            // tests for.
            return id;
        }
        /// <summary>
        /// Get first safezone if safezone object exists.
        /// </summary>
        /// <returns>First safe zone id, otherwise one above the highest possible id</returns>
        private int GetFirstSafeZoneId()
        {
            // Starts one above the largest id so that any zone found replaces it.
            int firstId = (_MAX_SAFEZONE_ID + 1);
            foreach (SafeZone sz in _driveModuleMgr.DriveModule.SafeZones)
            {
                if (sz.Id < firstId)
                {
                    firstId = sz.Id;
                }
            }
            return firstId;
        }
        /// <summary>
        /// Get the safezone object for the id.
        /// </summary>
        /// <param name="id">Safezone id.</param>
        /// <returns>Safezone object or null</returns>
        private SafeZone GetSafeZone(int id)
        {
            // Linear search by id; returns the first zone with that id, or null when none matches.
            foreach (SafeZone sz in _driveModuleMgr.DriveModule.SafeZones)
            {
                if (sz.Id == id)
                    return sz;
            }
            return null;
        }
        /// <summary>
        /// Starts timer to update supervisuion status.
        /// </summary>
        private void StartStatusUpdateTimer()
        {
            if (_statusUpdateTimer != null)
            {
                // A System.Windows.Forms timer ticks on the UI thread, so the tick handler can
                // update controls directly; 2000 ms means one status read every two seconds.
                _statusUpdateTimer.Interval = 2000;
                _statusUpdateTimer.Enabled = true;
            }
        }
        /// <summary>
        /// Stops timer to update supervision status.
        /// </summary>
        private void StopStatusUpdateTimer()
        {
            if (_statusUpdateTimer != null)
            {
                // Disabling the timer pauses updates; Activate can start it again.
                _statusUpdateTimer.Enabled = false;
            }
        }

        #region disposing resources
        protected override void Dispose(bool disposing)
        {
            // Guards against running the cleanup twice.
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    try
                    {
                        // Dropping the manager makes Activate, Deactivate and
                        // OnSelectedIndexChanged skip their work on a disposed view.
                        _driveModuleMgr = null;
                    }
                    catch (Exception exc)
                    {
                        ExceptionHandler.HandleException(this, "Dispose", exc);
                    }
                    if (_statusUpdateTimer != null)
                    {
                        // Unhooks the tick handler before disposing the timer so no further tick
                        // reaches this view.
                        _statusUpdateTimer.Tick -= new EventHandler(this.OnStatusUpdateTimerTick);
                        _statusUpdateTimer.Dispose();
                        _statusUpdateTimer = null;
                    }
                    // Free other state (managed objects).
                    if (_components != null)
                    {
                        _components.Dispose();
                    }
                }
                // Call Dispose on your base class.
                base.Dispose(disposing);
            }
        }
        #endregion dispose resources

        /// <summary>
        /// Create all the controls
        /// </summary>
        private void InitializeComponent()
        {
            ResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewSafetyZoneData));
                    
            this._lstLEDTPSV = new List<PictureBox>();
            this._lstLEDAPSV = new List<PictureBox>();
            this._lstIdTP = new List<TpsLabel>();
            this._lstIdAP = new List<TpsLabel>();
            this._lstStatusViolated = new List<TpsLabel>();

            if (!_configMode)
            {
                for (int i = 0; i < _MAX_TP_LEDS; i++)
                {
                    _lstLEDTPSV.Add(GetStatusPicBox());
                    _lstIdTP.Add(new TpsLabel());
                }

                for (int i = 0; i < _MAX_AP_LEDS; i++)
                {
                    _lstLEDAPSV.Add(GetStatusPicBox());
                    _lstIdAP.Add(new TpsLabel());
                }

                for (int i = 0; i < _MAX_SUPERVISIONS; i++)
                {
                    _lstStatusViolated.Add(new TpsLabel());
                }
            }

            // Define states of the flag
            StateObject soInactive = new StateObject(StateTypes.NotViolated);
            StateObject soActive = new StateObject(StateTypes.Active);
            StateObject soViolated = new StateObject(StateTypes.Violated);
            StateObject soUndefined = new StateObject(null);
                
            //---
            this._tabControl = new TabControl();
            this._tabSafetyZoneData = new TabPage();
            this._grpZoneDefinition = new GroupBox();
            this._lsvToolPositions = new ListView();
            this._colIndex = new ColumnHeader();
            this._colX_Value = new ColumnHeader();
            this._colY_Value = new ColumnHeader();
            this._lblZoneName1 = new TpsLabel();
            this._grpZoneHeight = new GroupBox();
            this._lblHeightUnit3 = new TpsLabel();
            this._lblHeightUnit2 = new TpsLabel();
            this._lblHeightUnit1 = new TpsLabel();
            this._panHeightDivider = new Panel();
            this._txtZoneHeight = new TpsLabel();
            this._txtZoneLowerZ = new TpsLabel();
            this._lblZoneHeight = new TpsLabel();
            this._txtZoneUpperZ = new TpsLabel();
            this._lblZoneLowerZ = new TpsLabel();
            this._lblZoneUpperZ = new TpsLabel();
            this._grpParameter = new GroupBox();
            this._lsvZoneData = new ListView();
            this._colParameter = new ColumnHeader();
            this._colValue = new ColumnHeader();    

            this._tabSupervisionStatus = new TabPage();
            this._imlJointRangeLED = new ImageList();
            this._grpToolPositionSupervisionStatus = new GroupBox();
            this._grpAxisPositionSupervisionStatus = new GroupBox();

            this._tabActiveTool = new TabPage();
            this._lblZoneStatus = new TpsLabel();
            this._picLEDZoneStatus = new PictureBox();
            this._mnuPreviousZone = new MenuItem();
            this._mnuNextZone = new MenuItem();
            this._mnuBack = new MenuItem();

            this._tabControl.SuspendLayout();
            this._tabSafetyZoneData.SuspendLayout();
            this._tabSupervisionStatus.SuspendLayout();
            this._tabActiveTool.SuspendLayout();
            this._grpZoneDefinition.SuspendLayout();
            this._grpZoneHeight.SuspendLayout();
            this._grpParameter.SuspendLayout();
            this._grpToolPositionSupervisionStatus.SuspendLayout();
            this._grpAxisPositionSupervisionStatus.SuspendLayout();
            this.SuspendLayout();

            //
            // Tap Page Control
            //
            this._tabControl.SelectedIndexChanged += new EventHandler(this.OnSelectedIndexChanged);
            this._tabControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._tabControl.Controls.Add(this._tabSafetyZoneData);
            if (!_configMode)
            {
                this._tabControl.Controls.Add(this._tabSupervisionStatus);
                this._tabControl.Controls.Add(this._tabActiveTool);
            }
            this._tabControl.Font = TpsFont.Font12b;
            this._tabControl.ImageList = null;
            this._tabControl.Location = new System.Drawing.Point(3, 31);
            this._tabControl.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this._tabControl.Size = new System.Drawing.Size(634, 310);
            this._tabControl.TabIndex = 2;
            this._tabControl.TabPages.Add(this._tabSafetyZoneData);
            if (!_configMode)
            {
                this._tabControl.TabPages.Add(this._tabSupervisionStatus);
                this._tabControl.TabPages.Add(this._tabActiveTool);
            }
            
            //
            // Tap Page General Data
            //
            this._tabSafetyZoneData.Controls.Add(this._grpZoneDefinition);
            this._tabSafetyZoneData.Controls.Add(this._lblZoneName1);
            this._tabSafetyZoneData.Controls.Add(this._grpZoneHeight);
            this._tabSafetyZoneData.Controls.Add(this._grpParameter);
            this._tabSafetyZoneData.ImageIndex = -1;
            this._tabSafetyZoneData.Location = new System.Drawing.Point(0, 40);
            this._tabSafetyZoneData.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this._tabSafetyZoneData.Size = new System.Drawing.Size(634, 270);
            this._tabSafetyZoneData.TabIndex = 1;
            this._tabSafetyZoneData.Text = "General data";
            //
            // Group Zone Definition
            //
            this._grpZoneDefinition.Controls.Add(this._lsvToolPositions);
            this._grpZoneDefinition.HorizontalAlign = HorAlign.Left;
            this._grpZoneDefinition.LineStyle = LineStyle.Solid;
            this._grpZoneDefinition.Location = new System.Drawing.Point(280, 33);
            this._grpZoneDefinition.Name = "_grpZoneDefinition";
            this._grpZoneDefinition.Size = new System.Drawing.Size(210, 236);
            this._grpZoneDefinition.Title = "Zone definition";
            this._grpZoneDefinition.VerticalAlign = VerAlign.Bottom;
            //
            // List Tool Positions
            //
            this._lsvToolPositions.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._lsvToolPositions.Columns.Add(this._colIndex);
            this._lsvToolPositions.Columns.Add(this._colX_Value);
            this._lsvToolPositions.Columns.Add(this._colY_Value);
            this._lsvToolPositions.Font = TpsFont.Font10b;
            this._lsvToolPositions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this._lsvToolPositions.ItemHeigth = 23;
            this._lsvToolPositions.ListViewItemFont = 12F;
            this._lsvToolPositions.listviewLoactionWidth = 0;
            this._lsvToolPositions.Location = new System.Drawing.Point(5, 23);
            this._lsvToolPositions.Scrollable = false;
            this._lsvToolPositions.ScrollButtonSize = ScrollImageSize.Big;
            this._lsvToolPositions.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this._lsvToolPositions.Size = new System.Drawing.Size(200, 210);
            this._lsvToolPositions.Sorting = SortOrder.None;
            this._lsvToolPositions.TabIndex = 1;
            this._lsvToolPositions.TopItemIndex = 0;
            this._lsvToolPositions.View = System.Windows.Forms.View.Details;
            this._colIndex.HeaderSorter = null;
            this._colIndex.Text = "ID";
            this._colIndex.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._colIndex.Width = 25;
            this._colX_Value.HeaderSorter = null;
            this._colX_Value.Text = "X [mm]";
            this._colX_Value.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._colX_Value.Width = 80;
            this._colY_Value.HeaderSorter = null;
            this._colY_Value.Text = "Y [mm]";
            this._colY_Value.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._colY_Value.Width = 80;
            //
            // Text Zone name
            //
            this._lblZoneName1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._lblZoneName1.Font = TpsFont.Font14b;
            this._lblZoneName1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(192)))));
            this._lblZoneName1.Location = new System.Drawing.Point(14, 1);
            this._lblZoneName1.Multiline = true;
            this._lblZoneName1.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this._lblZoneName1.Size = new System.Drawing.Size(399, 29);
            this._lblZoneName1.TabIndex = 19;
            this._lblZoneName1.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblZoneName1.Title = "Tool Zone: STZ1";
            //
            // Group Zone Height
            //
            this._grpZoneHeight.Controls.Add(this._lblHeightUnit3);
            this._grpZoneHeight.Controls.Add(this._lblHeightUnit2);
            this._grpZoneHeight.Controls.Add(this._lblHeightUnit1);
            this._grpZoneHeight.Controls.Add(this._panHeightDivider);
            this._grpZoneHeight.Controls.Add(this._txtZoneHeight);
            this._grpZoneHeight.Controls.Add(this._txtZoneLowerZ);
            this._grpZoneHeight.Controls.Add(this._lblZoneHeight);
            this._grpZoneHeight.Controls.Add(this._txtZoneUpperZ);
            this._grpZoneHeight.Controls.Add(this._lblZoneLowerZ);
            this._grpZoneHeight.Controls.Add(this._lblZoneUpperZ);
            this._grpZoneHeight.HorizontalAlign = HorAlign.Left;
            this._grpZoneHeight.LineStyle = LineStyle.Dotted;
            this._grpZoneHeight.Location = new System.Drawing.Point(502, 33);
            this._grpZoneHeight.Name = "_grpZoneHeight";
            this._grpZoneHeight.Size = new System.Drawing.Size(120, 234);
            this._grpZoneHeight.Title = "Zone height";
            this._grpZoneHeight.VerticalAlign = VerAlign.Bottom;
            //
            // Text Height Unit 3
            //
            this._lblHeightUnit3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._lblHeightUnit3.Font = TpsFont.Font10;
            this._lblHeightUnit3.Location = new System.Drawing.Point(90, 190);
            this._lblHeightUnit3.Multiline = true;
            this._lblHeightUnit3.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this._lblHeightUnit3.Size = new System.Drawing.Size(28, 20);
            this._lblHeightUnit3.TabIndex = 14;
            this._lblHeightUnit3.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblHeightUnit3.Title = "mm";
            //
            // Text Height Unit 2
            //
            this._lblHeightUnit2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._lblHeightUnit2.Font = TpsFont.Font10;
            this._lblHeightUnit2.Location = new System.Drawing.Point(90, 106);
            this._lblHeightUnit2.Multiline = true;
            this._lblHeightUnit2.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this._lblHeightUnit2.Size = new System.Drawing.Size(28, 20);
            this._lblHeightUnit2.TabIndex = 13;
            this._lblHeightUnit2.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblHeightUnit2.Title = "mm";
            //
            // Text Height Unit 1
            //
            this._lblHeightUnit1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._lblHeightUnit1.Font = TpsFont.Font10;
            this._lblHeightUnit1.Location = new System.Drawing.Point(90, 50);
            this._lblHeightUnit1.Multiline = true;
            this._lblHeightUnit1.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this._lblHeightUnit1.Size = new System.Drawing.Size(28, 20);
            this._lblHeightUnit1.TabIndex = 12;
            this._lblHeightUnit1.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblHeightUnit1.Title = "mm";
            //
            // Panel Divider Height
            //
            this._panHeightDivider.BackColor = System.Drawing.Color.Black;
            this._panHeightDivider.Location = new System.Drawing.Point(13, 150);
            this._panHeightDivider.Name = "_panHeightDivider";
            this._panHeightDivider.Size = new System.Drawing.Size(94, 2);
            //
            // Text Height Zone Value
            //
            this._txtZoneHeight.BackColor = System.Drawing.Color.Gainsboro;
            this._txtZoneHeight.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._txtZoneHeight.Font = TpsFont.Font10b;
            this._txtZoneHeight.Location = new System.Drawing.Point(13, 190);
            this._txtZoneHeight.Multiline = true;
            this._txtZoneHeight.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this._txtZoneHeight.Size = new System.Drawing.Size(80, 20);
            this._txtZoneHeight.TabIndex = 10;
            this._txtZoneHeight.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this._txtZoneHeight.Title = "5000.0";
            //
            // Text Lower Height Zone Value
            //
            this._txtZoneLowerZ.BackColor = System.Drawing.Color.Gainsboro;
            this._txtZoneLowerZ.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._txtZoneLowerZ.Font = TpsFont.Font10b;
            this._txtZoneLowerZ.Location = new System.Drawing.Point(13, 106);
            this._txtZoneLowerZ.Multiline = true;
            this._txtZoneLowerZ.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this._txtZoneLowerZ.Size = new System.Drawing.Size(80, 20);
            this._txtZoneLowerZ.TabIndex = 9;
            this._txtZoneLowerZ.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this._txtZoneLowerZ.Title = "-30.0";
            //
            // Text Height
            //
            this._lblZoneHeight.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._lblZoneHeight.Font = TpsFont.Font10b;
            this._lblZoneHeight.Location = new System.Drawing.Point(13, 168);
            this._lblZoneHeight.Multiline = true;
            this._lblZoneHeight.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this._lblZoneHeight.Size = new System.Drawing.Size(80, 16);
            this._lblZoneHeight.TabIndex = 2;
            this._lblZoneHeight.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblZoneHeight.Title = "Height";
            //
            // Text Upper Height Zone Value
            //
            this._txtZoneUpperZ.BackColor = System.Drawing.Color.Gainsboro;
            this._txtZoneUpperZ.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._txtZoneUpperZ.Font = TpsFont.Font10b;
            this._txtZoneUpperZ.Location = new System.Drawing.Point(13, 50);
            this._txtZoneUpperZ.Multiline = true;
            this._txtZoneUpperZ.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this._txtZoneUpperZ.Size = new System.Drawing.Size(80, 20);
            this._txtZoneUpperZ.TabIndex = 8;
            this._txtZoneUpperZ.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this._txtZoneUpperZ.Title = "-4970.00";
            //
            // Text Lower
            //
            this._lblZoneLowerZ.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._lblZoneLowerZ.Font = TpsFont.Font10b;
            this._lblZoneLowerZ.Location = new System.Drawing.Point(13, 84);
            this._lblZoneLowerZ.Multiline = true;
            this._lblZoneLowerZ.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this._lblZoneLowerZ.Size = new System.Drawing.Size(80, 16);
            this._lblZoneLowerZ.TabIndex = 1;
            this._lblZoneLowerZ.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblZoneLowerZ.Title = "Lower";
            //
            // Text Upper
            //
            this._lblZoneUpperZ.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._lblZoneUpperZ.Font = TpsFont.Font10b;
            this._lblZoneUpperZ.Location = new System.Drawing.Point(13, 28);
            this._lblZoneUpperZ.Multiline = true;
            this._lblZoneUpperZ.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this._lblZoneUpperZ.Size = new System.Drawing.Size(80, 16);
            this._lblZoneUpperZ.TabIndex = 0;
            this._lblZoneUpperZ.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblZoneUpperZ.Title = "Upper";
            //
            // Group Parameter
            //
            this._grpParameter.Controls.Add(this._lsvZoneData);
            this._grpParameter.HorizontalAlign = HorAlign.Left;
            this._grpParameter.LineStyle = LineStyle.Solid;
            this._grpParameter.Location = new System.Drawing.Point(8, 33);
            this._grpParameter.Name = "_grpParameter";
            this._grpParameter.Size = new System.Drawing.Size(258, 234);
            this._grpParameter.Title = "Zone parameter";
            this._grpParameter.VerticalAlign = VerAlign.Bottom;
            //
            // List Zone Parameter
            //
            this._lsvZoneData.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._lsvZoneData.Columns.Add(this._colParameter);
            this._lsvZoneData.Columns.Add(this._colValue);
            this._lsvZoneData.Font = TpsFont.Font10b;
            this._lsvZoneData.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this._lsvZoneData.ItemHeigth = 29;
            this._lsvZoneData.ListViewItemFont = 12F;
            this._lsvZoneData.listviewLoactionWidth = 0;
            this._lsvZoneData.Location = new System.Drawing.Point(4, 21);
            this._lsvZoneData.Scrollable = false;
            this._lsvZoneData.ScrollButtonSize = ScrollImageSize.Big;
            this._lsvZoneData.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this._lsvZoneData.Size = new System.Drawing.Size(251, 210);
            this._lsvZoneData.Sorting = SortOrder.None;
            this._lsvZoneData.TabIndex = 2;
            this._lsvZoneData.TopItemIndex = 0;
            this._lsvZoneData.View = System.Windows.Forms.View.Details;
            this._lsvZoneData.Click += new EventHandler(OnZoneDataClick);
            this._colParameter.HeaderSorter = null;
            this._colParameter.Text = "Parameter";
            this._colParameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this._colParameter.Width = 130;
            this._colValue.HeaderSorter = null;
            this._colValue.Text = "Value";
            this._colValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this._colValue.Width = 110;

            //
            // Tap Page Current supervision status
            //
            this._tabSupervisionStatus.Controls.Add(this._grpToolPositionSupervisionStatus);
            this._tabSupervisionStatus.Controls.Add(this._grpAxisPositionSupervisionStatus);
            this._tabSupervisionStatus.ImageIndex = -1;
            this._tabSupervisionStatus.Location = new System.Drawing.Point(0, 40);
            this._tabSupervisionStatus.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this._tabSupervisionStatus.Size = new System.Drawing.Size(634, 270);
            this._tabSupervisionStatus.TabIndex = 1;
            this._tabSupervisionStatus.Text = "Advanced zone data";

            if (!_configMode)
            {
                #region Labels to Tool Positions
                int lnr = 1;
                int hpos = 100;
                foreach (TpsLabel label in _lstIdTP)
                {
                    label.BorderStyle = System.Windows.Forms.BorderStyle.None;
                    label.Font = TpsFont.Font8b;
                    label.Location = new System.Drawing.Point(hpos, (lnr <= 16) ? 18 : 65);
                    label.Multiline = false;
                    label.Size = new System.Drawing.Size(21, 11);
                    label.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
                    label.Text = lnr.ToString();
                    hpos += 25;
                    if (lnr == 16)
                    {
                        hpos = 100;
                    }
                    ++lnr;
                }
                #endregion
            }

            #region Flags to Tool Positions
            {
                int lnr = 1;
                int hpos = 100;
                if (!_configMode)
                {
                    foreach (PictureBox psbLed in _lstLEDTPSV)
                    {
                        psbLed.AllowMultipleStates = true;
                        psbLed.BorderStyle = System.Windows.Forms.BorderStyle.None;
                        psbLed.Location = new System.Drawing.Point(hpos, (lnr <= 16) ? 35 : 82);
                        psbLed.Enabled = false;
                        psbLed.Size = new System.Drawing.Size(21, 21);
                        psbLed.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
                        hpos += 25;
                        if (lnr == 16)
                        {
                            hpos = 100;
                        }
                        ++lnr;
                    }
                }
            }
            #endregion

            #region Labels to Axis Positions
            if (!_configMode)
            {
                int lnr = 1;
                int hpos = 100;
                foreach (TpsLabel label in _lstIdAP)
                {
                    label.BorderStyle = System.Windows.Forms.BorderStyle.None;
                    label.Font = TpsFont.Font8b;
                    label.Location = new System.Drawing.Point(hpos, 18);
                    label.Multiline = false;
                    label.Size = new System.Drawing.Size(21, 11);
                    label.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
                    label.Text = lnr.ToString();
                    hpos += 25;
                    ++lnr;
                }
            }
            #endregion

            #region Flags to Axis Positions
            {
                int hpos = 100;
                if (!_configMode)
                {
                    foreach (PictureBox psbLed in _lstLEDAPSV)
                    {
                        psbLed.AllowMultipleStates = true;
                        psbLed.BorderStyle = System.Windows.Forms.BorderStyle.None;
                        psbLed.Location = new System.Drawing.Point(hpos, 35);
                        psbLed.Enabled = false;
                        psbLed.Size = new System.Drawing.Size(21, 21);
                        psbLed.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
                        hpos += 25;
                    }
                }
            }

            #region Statu violated label

            if (!_configMode)
            {
                foreach (TpsLabel label in _lstStatusViolated)
                {
                    label.BorderStyle = System.Windows.Forms.BorderStyle.None;
                    label.Font = TpsFont.Font10b;
                    label.Location = new System.Drawing.Point(3, 35);
                    label.Multiline = false;
                    label.Size = new System.Drawing.Size(90, 21);
                    label.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
                }
            }
            #endregion
            #endregion

            if (!_configMode)
            {
                foreach (TpsLabel l in _lstIdTP)
                {
                    _grpToolPositionSupervisionStatus.Controls.Add(l);
                }
                foreach (PictureBox p in _lstLEDTPSV)
                {
                    _grpToolPositionSupervisionStatus.Controls.Add(p);
                }
                _grpToolPositionSupervisionStatus.Controls.Add(_lstStatusViolated[0]);
            }
            this._grpToolPositionSupervisionStatus.HorizontalAlign = HorAlign.Left;
            this._grpToolPositionSupervisionStatus.LineStyle = LineStyle.Solid;
            this._grpToolPositionSupervisionStatus.Location = new System.Drawing.Point(3, 5);
            this._grpToolPositionSupervisionStatus.Name = "_grpToolPositionSupervisionStatus";
            this._grpToolPositionSupervisionStatus.Size = new System.Drawing.Size(628, 120);
            this._grpToolPositionSupervisionStatus.VerticalAlign = VerAlign.Bottom;

            //
            // Group Axis Position Supervision Status
            //
            if (!_configMode)
            {
                foreach (TpsLabel l in _lstIdAP)
                {
                    _grpAxisPositionSupervisionStatus.Controls.Add(l);
                }
                foreach (PictureBox p in _lstLEDAPSV)
                {
                    _grpAxisPositionSupervisionStatus.Controls.Add(p);
                }
                _grpAxisPositionSupervisionStatus.Controls.Add(_lstStatusViolated[1]);
            }
            this._grpAxisPositionSupervisionStatus.HorizontalAlign = HorAlign.Left;
            this._grpAxisPositionSupervisionStatus.LineStyle = LineStyle.Solid;
            this._grpAxisPositionSupervisionStatus.Location = new System.Drawing.Point(3, 130);
            this._grpAxisPositionSupervisionStatus.Name = "_grpAxisPositionSupervisionStatus";
            this._grpAxisPositionSupervisionStatus.Size = new System.Drawing.Size(628, 120);
            this._grpAxisPositionSupervisionStatus.VerticalAlign = VerAlign.Bottom;

            //
            // Tap Page Seleced tool data
            //
            this._tabActiveTool.ImageIndex = -1;
            this._tabActiveTool.Location = new System.Drawing.Point(0, 40);
            this._tabActiveTool.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this._tabActiveTool.Size = new System.Drawing.Size(634, 270);
            this._tabActiveTool.TabIndex = 2;
            this._tabActiveTool.Text = "Active tool";

            //
            // Text LED-Zones Status
            //
            this._lblZoneStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._lblZoneStatus.Font = TpsFont.Font10b;
            this._lblZoneStatus.Location = new System.Drawing.Point(430, 1);
            this._lblZoneStatus.Multiline = true;
            this._lblZoneStatus.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this._lblZoneStatus.Size = new System.Drawing.Size(176, 21);
            this._lblZoneStatus.TabIndex = 30;
            this._lblZoneStatus.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this._lblZoneStatus.Title = "Safety status";
            this._lblZoneStatus.Visible = !_configMode;

            //
            // LED-Zone Status
            //
            this._picLEDZoneStatus.AllowMultipleStates = true;
            this._picLEDZoneStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._picLEDZoneStatus.Font = TpsFont.Font12b;
            this._picLEDZoneStatus.Image = ((System.Drawing.Image)(resources.GetObject("picLEDZoneStatus.Image")));
            this._picLEDZoneStatus.Location = new System.Drawing.Point(610, 1);
            this._picLEDZoneStatus.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(172)))), ((int)(((byte)(182)))));
            this._picLEDZoneStatus.Size = new System.Drawing.Size(21, 21);
            this._picLEDZoneStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            soInactive.Add("Image", ((global::System.Drawing.Bitmap)(resources.GetObject("picLEDZoneStatus.States"))));
            soActive.Add("Image", ((global::System.Drawing.Bitmap)(resources.GetObject("picLEDZoneStatus.States1"))));
            soViolated.Add("Image", ((global::System.Drawing.Bitmap)(resources.GetObject("picLEDZoneStatus.States2"))));
            this._picLEDZoneStatus.States.Add(soInactive);
            this._picLEDZoneStatus.States.Add(soActive);
            this._picLEDZoneStatus.States.Add(soViolated);
            this._picLEDZoneStatus.TabIndex = 29;
            soUndefined.Add("Image", ((global::System.Drawing.Bitmap)(resources.GetObject("picLEDZoneStatus.UndefinedState"))));
            this._picLEDZoneStatus.UndefinedState = soUndefined;
            this._picLEDZoneStatus.Visible = !_configMode;

            //
            // Menu Previous
            //
            this._mnuPreviousZone.Checked = false;
            this._mnuPreviousZone.DockToRight = false;
            this._mnuPreviousZone.Enabled = true;
            this._mnuPreviousZone.Image = null;
            this._mnuPreviousZone.ImageSelected = null;
            this._mnuPreviousZone.Index = 0;
            this._mnuPreviousZone.Pressed = false;
            this._mnuPreviousZone.Text = "< Zone ";
            this._mnuPreviousZone.Width = 128;
            this._mnuPreviousZone.Click += new EventHandler(this.OnPreviousZoneClick);
            //
            // Menu Next
            //
            this._mnuNextZone.Checked = false;
            this._mnuNextZone.DockToRight = false;
            this._mnuNextZone.Enabled = true;
            this._mnuNextZone.Image = null;
            this._mnuNextZone.ImageSelected = null;
            this._mnuNextZone.Index = 1;
            this._mnuNextZone.Pressed = false;
            this._mnuNextZone.Text = "Zone >";
            this._mnuNextZone.Width = 128;
            this._mnuNextZone.Click += new EventHandler(this.OnNextZoneClick);
            //
            // Menu Back
            //
            this._mnuBack.Checked = false;
            this._mnuBack.DockToRight = true;
            this._mnuBack.Enabled = true;
            this._mnuBack.Image = ((global::System.Drawing.Image)(resources.GetObject("mnuBack.Image")));
            this._mnuBack.ImageSelected = null;
            this._mnuBack.Index = 2;
            this._mnuBack.Pressed = false;
            this._mnuBack.Width = 128;

            //
            // SafeZoneData
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._lblZoneStatus);
            this.Controls.Add(this._picLEDZoneStatus);
            this.Controls.Add(this._tabControl);
            this.MainMenu.MenuItems.Add(this._mnuPreviousZone);
            this.MainMenu.MenuItems.Add(this._mnuNextZone);
            this.MainMenu.MenuItems.Add(this._mnuBack);
            this.Size = new System.Drawing.Size(640, 390);

            this.Controls.SetChildIndex(this._tabControl, 0);
            this.Controls.SetChildIndex(this._picLEDZoneStatus, 0);
            this.Controls.SetChildIndex(this._lblZoneStatus, 0);
            //-----
        
            _tabControl.ResumeLayout(false);
            _tabSafetyZoneData.ResumeLayout(false);
            _tabSupervisionStatus.ResumeLayout(false);
            _tabActiveTool.ResumeLayout(false);
            _grpZoneDefinition.ResumeLayout(false);
            _grpZoneHeight.ResumeLayout(false);
            _grpParameter.ResumeLayout(false);
            _tabSupervisionStatus.ResumeLayout(false);
            _grpToolPositionSupervisionStatus.ResumeLayout(false);
            _grpAxisPositionSupervisionStatus.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the value of the selected zone parameter in a message box
        /// with the parameter name as caption.
        /// </summary>
        /// <param name="sender">List item</param>
        /// <param name="e">some event messages</param>
        private void OnZoneDataClick(object sender, EventArgs e)
        {
            // Guards against clicks on an empty area, where no item is selected, and against rows
            // without a value column.
            if (_lsvZoneData != null && _lsvZoneData.SelectedItem != null && _lsvZoneData.SelectedItem.SubItems.Count >= 2)
            {
                // Shows the value column as message text with the parameter name as caption.
                GTPUMessageBox.Show(null, null, _lsvZoneData.SelectedItem.SubItems[1].Text, _lsvZoneData.SelectedItem.SubItems[0].Text, MessageBoxIcon.Information, MessageBoxButtons.OK);
            }
        }   //end of OnZoneDataClick  

        /// <summary>
        /// Called by timer to request system data.
        /// </summary>
        private void OnStatusUpdateTimerTick(object sender, System.EventArgs e)
        {
            // The tool status is updated separately, the other function is used for status changes
            // in supervision from inactive to active
            ShowActiveTool();
            // Runs after the tool refresh on the same tick, every 2000 ms while the view is
            // active.
            UpdateSupervisionStatus();
        }
        #region ITpsViewActivation Members

        /// <summary>
        /// Activation method for TPS-View.
        /// </summary>
        public void Activate()
        {
            // Errors are handled here and not rethrown, so a failed activation leaves the view
            // open.
            try
            {
                if (_driveModuleMgr != null)
                {
                    // Refreshes the tool tab at once instead of waiting for the first tick.
                    ShowActiveTool();
                
                    // Does nothing in config mode, where the timer was never created.
                    StartStatusUpdateTimer();
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this, "Activate", exc);
            }
        }

        /// <summary>
        /// Deactivation method for TPS-View.
        /// </summary>
        public void Deactivate()
        {
            try
            {
                if (_driveModuleMgr != null)
                {
                    // Stops periodic status reads while the view is hidden or closing.
                    StopStatusUpdateTimer();
                }
            }
            catch (Exception exc)
            {
                // Errors are handled here so that closing through OnBackClick still proceeds.
                ExceptionHandler.HandleException(this, "Deactivate", exc);
            }
        }

        #endregion //ITpsViewActivation Member

    } // end class ViewSafetyZoneData
} // end namespace TpsViewSafeMovePro
