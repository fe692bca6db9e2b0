/*
 * Shows one drive module's safety zones as a 2D graphic on a CanvasSafetyZones, with menus for
 * which zones appear, which projection plane is drawn, display options and the XY view rotation.
 * Construction lays out the controls, wires the canvas events, adds one menu item per safe zone
 * and calls Activate, which subscribes to the manager's SafetyViolation event and refreshes the
 * violation labels on the UI thread. In the side planes, depth buttons move the cutting depth
 * through DepthAxisValue, which rounds it, clamps it and stores it in the shared Transform before
 * redrawing. A constructor flag turns the violation view, with its TCP labels and tool menus, on
 * or off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.Drawing2D;
using DRAVEVIO.Robotics.GTPU.Windows.Forms;
using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.Safety;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Button = DRAVEVIO.Robotics.Tps.Windows.Forms.Button;
using GroupBox = DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox;
using MenuItem = DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem;
using Panel = System.Windows.Forms.Panel;
using RadioButton = DRAVEVIO.Robotics.Tps.Windows.Forms.RadioButton;

namespace TpsViewSafeMovePro
{
	public class ViewSafetyZonesGraphic : TpsForm, ITpsViewActivation
	{
		#region Fields - private

		/// <summary>
		/// Depth values are truncated to multiples of this step, and the inner depth buttons move
		/// by it; for example 1250 becomes 1200.
		/// </summary>
		private const int DEPTH_SMALL_STEP = 100;
		/// <summary>
		/// Step of the outer depth buttons; as a multiple of DEPTH_SMALL_STEP it survives the
		/// rounding in DepthAxisValue unchanged, so 1200 + 1000 stays 2200 unless the clamp cuts
		/// it.
		/// </summary>
		private const int DEPTH_BIG_STEP   = 1000;

		private const int UPDATE_INTERVAL = 3000;

        private IContainer components;

		private MenuItem _mnuZones;
		private MenuItem _mnuViewSelect;
		private MenuItem _mnuDetails;
		private MenuItem _mnuBack;
		private MenuItem _mnuViewXY;
		private MenuItem _mnuViewXZ;
		private MenuItem _mnuViewYZ;
		private MenuItem _mnuShowViolatedZone;
		private MenuItem _mnuZoneHideAll;
		private MenuItem _mnuZoneSelectAll;
		private MenuItem _mnuSettings;
		private MenuItem _mnuToolText;
		private MenuItem _mnuGridLines;
		private MenuItem _mnuWorldCoord;
		private MenuItem _mnuToolSSVs;
		private MenuItem _mnuViewXZR;
		private MenuItem _mnuViewYZR;
		private MenuItem _mnuZoneText;
        private MenuItem _mnuViewXYrotation;

		private GroupBox _grpViewXYrotation;

		private Button _btnZoomTCP;
		private Button _btnZoomIn;
		private Button _btnZoomOut;
		private Button _btnZoomAll;
		private Button _btnDepthDownMax;
		private Button _btnDepthDown;
		private Button _btnDepthUp;
		private Button _btnDepthUpMax;

		private RadioButton _radViewXYRot_180deg;
		private RadioButton _radViewXYRot_270deg;
		private RadioButton _radViewXYRot_90deg;
		private RadioButton _radViewXYRot_0deg;
		private Button _btnCloseRotXYDialog;

		private TpsLabel _lblLastViolation;
		private TpsLabel _txtActiveTool;
		private TpsLabel _lblActiveTool;
		private TpsLabel _lblTCP;
		private TpsLabel _txtTCP_X;
		private TpsLabel _txtViolation;
		private TpsLabel _lblTCP_Z;
		private TpsLabel _lblTCP_Y;
		private TpsLabel _txtTCP_Z;
		private TpsLabel _txtTCP_Y;
		private TpsLabel _lblTCP_X;

		private Panel _panDepthLevel;
		private Panel _panInfo;
		private Panel _panDepthView;

		private CanvasSafetyZones _picCanvas;

		private DriveModuleManager _driveModuleMgr;
        /// <summary>
        /// Per-zone menu items in creation order; each item's Text, such as "SZ 3" for zone 3, is
        /// also the name passed to the canvas to show or hide that zone.
        /// </summary>
        private System.Collections.Generic.List<MenuItem> _mnuZoneList;

		/// <summary>
		/// Set only while the details form is open; OnSafetyZoneDataClosed disposes it and sets it
		/// back to null, and Activate, Deactivate and Dispose forward to it only when it is
		/// non-null.
		/// </summary>
		private ViewSafetyZoneData _frmSafetyZoneData;

		/// <summary>
		/// Current depth along the axis that is not drawn in the side planes; only the
		/// DepthAxisValue setter writes it, always rounded and clamped.
		/// </summary>
		private int _iDepthAxisValue;
		/// <summary>
		/// Depth bounds; SetDepthSlider stores them reversed for XZR and YZ (min above max), so
		/// every comparison first checks which of the two is larger.
		/// </summary>
		private int _iDepthAxisMax;
		private int _iDepthAxisMin;

		/// <summary>
		/// Centred in both directions, so the depth panel text is drawn around the given x/y point.
		/// </summary>
		private StringFormat _stringFormat;

		/// <summary>
		/// Axis letter drawn in the depth panel, "X" or "Y", set by SetDepthSlider.
		/// </summary>
		private string _strDepthAxis;

		private ControllerState _ctrlstate;

		/// <summary>
		/// Fixed at construction; InitializeComponent reads it to decide which controls and menu
		/// items exist, so it must be set before that call.
		/// </summary>
		private bool _violationViewEnabled;

        #endregion

        #region Fields - other

        private bool ViolationViewEnabled
        {
            get
            {
                return this._violationViewEnabled;
            }
            set
            {
                this._violationViewEnabled = value; 
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Sets ViolationViewEnabled before InitializeComponent, because the layout code adds the
        /// violated-zone item, the tool menu items and the zoom-to-TCP button only when it is true.
        /// The wait cursor set here is reset in the public constructor's finally block.
        /// </summary>
        private ViewSafetyZonesGraphic(bool enableViolationView)
        {
            this.ViolationViewEnabled = enableViolationView;

            // ChangeLanguage may take long
            Cursor.Current = Cursors.WaitCursor;

            // Required to initialize variables
            this.InitializeComponent();

            // Set string formation
            this._stringFormat = new StringFormat();
            this._stringFormat.Alignment = StringAlignment.Center;
            this._stringFormat.LineAlignment = StringAlignment.Center;
        }

		/// <summary>
		/// The order matters: _driveModuleMgr must be set before InitializeText, whose
		/// SetViewMenuText call reads the manager's XY rotation, and the canvas must exist before
		/// CreateZoneMenus and the menu state lines read its options. Exceptions go to
		/// ExceptionHandler.ReThrowException, and the cursor is restored in every case.
		/// </summary>
		public ViewSafetyZonesGraphic(DriveModuleManager driveModuleMgr, bool enableViolationView) : this(enableViolationView)
		{
			try
			{
				// Set driveModuleMgr
				_driveModuleMgr = driveModuleMgr;

				// Create form layout
				InitializeText();
                _ctrlstate = _driveModuleMgr.Controller.CtrlStatus;
                // Copies the stored XY rotation into Transform so that the first drawing already
                // uses it.
                Transform.ViewXYRotation = _driveModuleMgr.ViewXYRotation;

				// Set title
                this.Text = string.Format(GRM.GetString("TXT_TITLE_SZ"), _driveModuleMgr.DriveModuleId);

				// Create canvas with area where the graphic will be drawn
			    _picCanvas = new CanvasSafetyZones(_driveModuleMgr, this.ViolationViewEnabled)
                                 {
                                     Location = new Point(10, 60),
                                     Size = new Size(570, 280)
                                 };
				// Zoom limits toggle the zoom buttons, canvas updates refresh the TCP labels, and
				// depth changes made by the canvas flow back into DepthAxisValue.
				_picCanvas.ZoomLimitReached += OnCanvasZoomLimitReached;
				_picCanvas.CanvasUpdated += OnCanvasUpdated;
				_picCanvas.GraphicDepthChanged += OnCanvasGraphicDepthChanged;
				Controls.Add(_picCanvas);
				// Index 0 moves the canvas in front of every control added by InitializeComponent;
				// the rotation group overlaps it and therefore calls BringToFront whenever it is
				// shown.
				Controls.SetChildIndex(_picCanvas, 0);

				// Build safety zone menu dynamically
				CreateZoneMenus();

				// Register for click events of the menu items
				_mnuZoneSelectAll.Click += OnZoneSelectAllClick;
				_mnuZoneHideAll.Click += OnZoneSelectNoneClick;
				_mnuShowViolatedZone.Click += OnShowViolatedZoneClick;

				// All five plane items share one handler, which tells them apart by sender.
				_mnuViewXY.Click += OnPlaneClick;
				_mnuViewXZ.Click += OnPlaneClick;
				_mnuViewYZ.Click += OnPlaneClick;
				_mnuViewXZR.Click += OnPlaneClick;
				_mnuViewYZR.Click += OnPlaneClick;

				_mnuDetails.Click += OnDetailsClick;
				_mnuBack.Click += OnBackClick;

				_mnuToolText.Click += OnToolTextClick;
                _mnuGridLines.Click += OnGridLinesClick;
                _mnuWorldCoord.Click += OnWorldCoordClick;
				_mnuToolSSVs.Click += OnToolSSVsClick;
				_mnuZoneText.Click += OnZoneTextClick;
                _mnuViewXYrotation.Click += MnuViewXYrotationClick;

				// Set status of menu items
				_mnuViewXY.Enabled = false;
				// Without a ToolGraphic the tool menu items keep the unchecked state they got in
				// InitializeComponent.
				if (_picCanvas.ToolGraphic != null)
				{
					_mnuToolText.Checked = _picCanvas.ToolGraphic.ShowText;
				}
				_mnuGridLines.Checked = _picCanvas.ShowGridLines;
                _mnuWorldCoord.Checked = _picCanvas.ShowWorldCoordSystem;
				if (_picCanvas.ToolGraphic != null)
				{
					_mnuToolSSVs.Checked = _picCanvas.ToolGraphic.ShowToolSSVs;
				}
				_mnuZoneText.Checked = _picCanvas.ShowSafetyZoneText;

				// Update graphic data
				UpdateActiveTool();
				// Zone items all start checked, so this normally leaves only "select none"
				// enabled.
				UpdateZoneSelection();

                // Starts with the rotation group hidden and behind the canvas.
                this.HideWorldRotZPanel();

				// Update initial violation info
				if (this.ViolationViewEnabled && _picCanvas.ToolGraphic != null)
				{
					// "f2" with the invariant culture gives two decimals and a point as separator,
					// for example 1234.5 becomes "1234.50".
					_txtTCP_X.Text = _picCanvas.ToolGraphic.TCP.X.ToString("f2", CultureInfo.InvariantCulture);
					_txtTCP_Y.Text = _picCanvas.ToolGraphic.TCP.Y.ToString("f2", CultureInfo.InvariantCulture);
					_txtTCP_Z.Text = _picCanvas.ToolGraphic.TCP.Z.ToString("f2", CultureInfo.InvariantCulture);
				}

				// Hide depth view
				_panDepthView.Visible = false;

				// First to activate the graphic is this dialog itself
				Activate();

                // Zoom TCP if in Violation View, zoom All otherwise
                if (this.ViolationViewEnabled)
                {
                    // The violation view centres on the TCP; the other view fits all zones.
                    _picCanvas.ZoomTCP();
                }
                else
                {
                    _picCanvas.ZoomAll();
                }
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "ViewSafetyZonesGraphic", e);
			}
			finally
			{
				// Reset cursor
				Cursor.Current = Cursors.Default;
			}
		}

		#endregion

		#region Event handling

		/// <summary>
		/// Disables the zoom button in each direction where the canvas reports its limit, and
		/// enables it again once that limit is left.
		/// </summary>
		private void OnCanvasZoomLimitReached(bool zoomInLimit, bool zoomOutLimit)
		{
			_btnZoomIn.Enabled = !zoomInLimit;
			_btnZoomOut.Enabled = !zoomOutLimit;
		}

		/// <summary>
		/// Pulls a depth that the canvas changed in Transform back through DepthAxisValue, which
		/// rounds it, clamps it and redraws; XZ planes use the Y component and YZ planes the X
		/// component, while the XY plane has no case and is ignored.
		/// </summary>
		private void OnCanvasGraphicDepthChanged(object sender, EventArgs e)
		{
			switch (Transform.Plane)
			{
				// In the border cases of X and Z, R-planes behave like the normal ones
				case DrawingPlane.XZ:
				case DrawingPlane.XZR:
					DepthAxisValue = (int)Transform.Depth3D.Y;
					break;

				case DrawingPlane.YZ:
				case DrawingPlane.YZR:
					DepthAxisValue = (int)Transform.Depth3D.X;
					break;
			}
		}

		/// <summary>
		/// The event may be raised off the UI thread, so the handler re-invokes itself on the
		/// form's thread with the same arguments and returns; only that UI-thread call updates the
		/// labels. Errors go to HandleException rather than being rethrown to the event source.
		/// </summary>
		private void OnSafetyViolation(object sender, EventArgs e)
		{
            try
            {
				if (InvokeRequired)
				{
					Invoke(new EventHandler(OnSafetyViolation), new object[] { sender, e });
					return;
				}
                
                this.UpdateViolationInfo();
            }
            catch (Exception ex)
            {
                // Log
                ExceptionHandler.HandleException(this, "OnSafetyViolation", ex);
            }
		}

		/// <summary>
		/// Marshals to the UI thread like OnSafetyViolation, but only when a tool graphic exists;
		/// without one the TCP labels keep their last text.
		/// </summary>
		private void OnCanvasUpdated(object sender, EventArgs e)
		{
			try
			{
				// Update TCP position
				if (_picCanvas.ToolGraphic != null)
				{
					if (InvokeRequired)
					{
						Invoke(new EventHandler(OnCanvasUpdated), new object[] { sender, e });
						return;
					}
	
	                _txtTCP_X.Text = _picCanvas.ToolGraphic.TCP.X.ToString("f2", CultureInfo.InvariantCulture);
	                _txtTCP_Y.Text = _picCanvas.ToolGraphic.TCP.Y.ToString("f2", CultureInfo.InvariantCulture);
	                _txtTCP_Z.Text = _picCanvas.ToolGraphic.TCP.Z.ToString("f2", CultureInfo.InvariantCulture);
				}
			}
			catch (Exception ex)
			{
				// Log
				ExceptionHandler.HandleException(this, "OnCanvasUpdated", ex);
			}
		}

        /// <summary>
        /// Draws a one-pixel black frame; width and height are reduced by one because DrawRectangle
        /// covers one pixel more than the given size, so a 639×25 panel is framed from (0,0) to
        /// (638,24).
        /// </summary>
        private void OnUpdateInfoPaint(object sender, PaintEventArgs e)
        {
            try
            {
                if (sender is Panel)
                {
                    using (Pen pen = new Pen(Color.Black))
                    {
                        Rectangle rect = new Rectangle(0, 0, (sender as Panel).Size.Width - 1, (sender as Panel).Size.Height - 1);
                        e.Graphics.DrawRectangle(pen, rect);
                    }
                }
            }
            catch (Exception ex)
            {
                // Log
                ExceptionHandler.HandleException(this, "OnUpdateInfoPaint", ex);
            }
        }

		/// <summary>
		/// Rounds the value toward zero to a multiple of DEPTH_SMALL_STEP, clamps it between the
		/// two bounds in whichever order they are stored, writes it into the X or Y part of
		/// Transform.Depth3D, then repaints the depth panel and redraws. Example with bounds -500
		/// and 2000: 2350 truncates to 2300 and is clamped to 2000; -1250 truncates to -1200 and is
		/// clamped to -500.
		/// </summary>
		private int DepthAxisValue
		{
			get { return _iDepthAxisValue; }
			set
			{
				try
				{
					// Set depth, using small step
					_iDepthAxisValue = (value / DEPTH_SMALL_STEP) * DEPTH_SMALL_STEP;
	
					// Check bounds
					if (_iDepthAxisMin < _iDepthAxisMax)
					{
						// Normal order: clamp into [min, max].
						if (_iDepthAxisValue > _iDepthAxisMax) { _iDepthAxisValue = _iDepthAxisMax; }
						if (_iDepthAxisValue < _iDepthAxisMin) { _iDepthAxisValue = _iDepthAxisMin; }
					}
					else
					{
						// Reversed order, as SetDepthSlider stores it for XZR and YZ: min is the
						// upper bound and max the lower, so the clamp is into [max, min].
						if (_iDepthAxisValue < _iDepthAxisMax) { _iDepthAxisValue = _iDepthAxisMax; }
						if (_iDepthAxisValue > _iDepthAxisMin) { _iDepthAxisValue = _iDepthAxisMin; }
					}
	
					switch (Transform.Plane)
					{
						// In the border cases of X and Z, R-planes behave like the normal ones
						case DrawingPlane.XZ:
						case DrawingPlane.XZR:
							Transform.Depth3D.Y = _iDepthAxisValue;
							break;

						case DrawingPlane.YZ:
						case DrawingPlane.YZR:
							Transform.Depth3D.X = _iDepthAxisValue;
							break;

						default:
							// XY has no depth axis, so the field keeps the value but Transform,
							// the depth panel and the graphic are left untouched.
							return;
					}
	
					// Update depth panel
					_panDepthLevel.Invalidate();

					// Update graphic
					UpdateGraphic(true);
				}
				catch (Exception e)
				{
					ExceptionHandler.ReThrowException(this, "DepthAxisValue.set", e);
				}
			}
		}

        /// <summary>
        /// "Up" always moves toward _iDepthAxisMax, which means subtracting when the bounds are
        /// reversed; with min 2000, max -500 and value 1000 one click gives 0. The setter clamps
        /// the result, so repeated clicks stop at the bound.
        /// </summary>
        private void OnDepthUpMaxClick(object sender, EventArgs e)
        {
            try
            {
                if (_iDepthAxisMin < _iDepthAxisMax)
                {
                    this.DepthAxisValue += DEPTH_BIG_STEP;
                }
                else
                {
                    this.DepthAxisValue -= DEPTH_BIG_STEP;
                }
            }
            catch (Exception ex)
            {
                // Display information
                GRM.ShowErrorDialog(this, GRM.GetString("TXT_SAFEZONE_ERR_DEPTH_CHANGE"), ex);
            }
        }

		/// <summary>
		/// Same direction rule as OnDepthUpMaxClick, by DEPTH_SMALL_STEP.
		/// </summary>
		private void OnDepthUpClick(object sender, EventArgs e)
		{
			try
			{
				if (_iDepthAxisMin < _iDepthAxisMax)
				{
					this.DepthAxisValue += DEPTH_SMALL_STEP;
				}
				else
				{
					this.DepthAxisValue -= DEPTH_SMALL_STEP;
				}
			}
			catch (Exception ex)
			{
				// Display information
                GRM.ShowErrorDialog(this, GRM.GetString("TXT_SAFEZONE_ERR_DEPTH_CHANGE"), ex);
			}
		}

		/// <summary>
		/// Moves toward _iDepthAxisMin by DEPTH_SMALL_STEP; with min 0, max 3000 and value 100, one
		/// click reaches 0 and further clicks stay there.
		/// </summary>
		private void OnDepthDownClick(object sender, EventArgs e)
		{
			try
			{
				if (_iDepthAxisMin < _iDepthAxisMax)
				{
					this.DepthAxisValue -= DEPTH_SMALL_STEP;
				}
				else
				{
					this.DepthAxisValue += DEPTH_SMALL_STEP;
				}
			}
			catch (Exception ex)
			{
				// Display information
                GRM.ShowErrorDialog(this, GRM.GetString("TXT_SAFEZONE_ERR_DEPTH_CHANGE"), ex);
			}
		}

        /// <summary>
        /// Mirror of OnDepthUpMaxClick: moves DEPTH_BIG_STEP toward _iDepthAxisMin.
        /// </summary>
        private void OnDepthDownMaxClick(object sender, EventArgs e)
        {
            try
            {
                if (_iDepthAxisMin < _iDepthAxisMax)
                {
                    this.DepthAxisValue -= DEPTH_BIG_STEP;
                }
                else
                {
                    this.DepthAxisValue += DEPTH_BIG_STEP;
                }
            }
            catch (Exception ex)
            {
                // Display information
                GRM.ShowErrorDialog(this, GRM.GetString("TXT_SAFEZONE_ERR_DEPTH_CHANGE"), ex);
            }
        }

        /// <summary>
        /// Fills the top of the panel in blue in proportion to the distance still left to
        /// _iDepthAxisMax, then writes the caption, the axis letter and the value and frames the
        /// panel. Example: 60-pixel panel, min -500, max 2000, value 1000 gives 60×1000/2500 = 24
        /// pixels; at the max nothing is filled, at the min the whole height. Reversed bounds make
        /// numerator and denominator both negative: min 2000, max -500, value 1000 gives
        /// 60×(-1500)/(-2500) = 36. Equal bounds give 0 instead of a division by zero.
        /// </summary>
        private void OnDepthLevelPaint(object sender, PaintEventArgs e)
        {
            try
            {
                if (sender is Panel)
                {
                    using (Pen pen = new Pen(Color.Black))
                    using (SolidBrush brush = new SolidBrush(Color.DeepSkyBlue))
                    {
                        // Check division by zero
                        int Height = this._iDepthAxisMax - this._iDepthAxisMin == 0
                                         ? 0 : Math.Abs((_panDepthLevel.Height*(_iDepthAxisMax - _iDepthAxisValue))
                                               /(_iDepthAxisMax - _iDepthAxisMin));

                        // Draw background
                        Point[] arrPoints = { new Point(0, 0), new Point(_panDepthLevel.Width, 0), new Point(_panDepthLevel.Width, Height), new Point(0, Height) };
                        e.Graphics.FillPolygon(brush, arrPoints);
                        // Reuses the brush in black for the text once the fill is done.
                        brush.Color = Color.Black;
						e.Graphics.DrawString(GRM.GetString("TXT_SAFEZONE_DEPTH"), TpsFont.Font9b, brush, _panDepthLevel.Width / 2f, 10f, this._stringFormat);
						e.Graphics.DrawString(_strDepthAxis, TpsFont.Font9b, brush, _panDepthLevel.Width / 2f, 25f, this._stringFormat);
						e.Graphics.DrawString(_iDepthAxisValue.ToString(CultureInfo.InvariantCulture), TpsFont.Font9, brush, _panDepthLevel.Width / 2f, 47f, this._stringFormat);

                        // Draw border line
                        Rectangle rect = new Rectangle(0, 0, (sender as Panel).Size.Width - 1, (sender as Panel).Size.Height - 1);
                        e.Graphics.DrawRectangle(pen, rect);

                    }
                }
            }
            catch (Exception ex)
            {
                // Log
                ExceptionHandler.HandleException(this, "OnDepthLevelPaint", ex);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Must run after _driveModuleMgr is assigned, since the rotation menu caption and
        /// SetViewMenuText both read the manager's ViewXYRotation. The TCP titles are reset to
        /// "0.00" in place of the layout sample values.
        /// </summary>
        private void InitializeText()
        {
            _mnuZones.Text = GRM.GetString("TXT_MENU_ZONES");
            _mnuZoneHideAll.Text = GRM.GetString("TXT_MENU_HIDEZONES");
            _mnuZoneSelectAll.Text = GRM.GetString("TXT_MENU_SHOWZONES");
            _mnuShowViolatedZone.Text = GRM.GetString("TXT_MENU_SHOWVIOLATEDZONES");
            _mnuViewSelect.Text = GRM.GetString("TXT_PLAN_VIEW");
            _mnuViewXY.Text = GRM.GetString("TXT_SAFEZONE_PLAN_XY");
            _lblTCP.Title = GRM.GetString("TXT_TCP");
            _lblActiveTool.Title = GRM.GetString("TXT_SAFEZONE_VIOLATED_TOOL");
            _mnuZoneText.Text = GRM.GetString("TXT_SHOW_ZONETEXT");
            _mnuToolText.Text = GRM.GetString("TXT_SHOW_TOOLTEXT");
            _mnuToolSSVs.Text = GRM.GetString("TXT_SHOW_TOOLSSV");
            _mnuGridLines.Text = GRM.GetString("TXT_SHOW_GRIDLINE");
            _mnuWorldCoord.Text = GRM.GetString("TXT_SHOW_WORLDCOORD");

            _grpViewXYrotation.Title = GRM.GetString("TXT_SAFEZONE_GRP_VIEW_XY_ROT");

            // The localized format receives the rotation in degrees, for example 90.
            _mnuViewXYrotation.Text = string.Format(GRM.GetString("TXT_SAFEZONE_MENU_VIEW_XY_ROT"),
                                                    this._driveModuleMgr.ViewXYRotation);

            // Create captions for labels again
            _txtTCP_X.Title = "0.00";
            _txtTCP_Z.Title = "0.00";
            _txtTCP_Y.Title = "0.00";
            _txtViolation.Title = "";

            this.SetViewMenuText();
        }

		/// <summary>
		/// Errors while drawing are logged instead of rethrown, so callers such as the depth setter
		/// carry on.
		/// </summary>
		private void UpdateGraphic(bool redrawAll)
		{
			try
			{
				// Update field
				_picCanvas.UpdateGraphic(redrawAll);
			}
			catch (Exception e)
			{
				// Log
				ExceptionHandler.HandleException(this, "UpdateGraphic", e);
			}
		}

		/// <summary>
		/// Does nothing outside the violation view. Otherwise shows the name of the last violation,
		/// refreshes the active tool, and then syncs the zone items and the violated-zone menu item
		/// according to the rule below.
		/// </summary>
		private void UpdateViolationInfo()
		{
			try
			{
                // In safezone graphical view, used with traffic context, don't execute
                if (!this.ViolationViewEnabled)
                {
                    return;
                }

                // Update labels and menu
                _lblLastViolation.Text = _driveModuleMgr.GetViolationName(_driveModuleMgr.LastViolatedSupervisionStatus?.LastSafetyViolation);
				UpdateActiveTool();

				// Only a tool position (zone) violation selects the violated zones and enables
				// "show violated zone". Every other type clears the violation text and disables
				// that item.
				if (_driveModuleMgr.LastViolatedSupervisionStatus != null &&
					_driveModuleMgr.LastViolatedSupervisionStatus.LastSafetyViolation.LastViolationType ==  SupervisionType.ToolPosition)
				{
					// Add button for showing last violated zone
					_mnuShowViolatedZone.Enabled = true;
					// Each item's check mark takes the canvas's answer for that zone name, so
					// zones the canvas does not report as violated end up unchecked.
					foreach (MenuItem miZoneItem in _mnuZoneList)
					{
						// Select zone and set menu item accordingly
						miZoneItem.Checked = _picCanvas.ShowViolatedSafetyZone(miZoneItem.Text, false);
					}
					UpdateZoneSelection();

					// Redraw
					UpdateGraphic(true);
				}
				else
				{
					_txtViolation.Text = string.Empty;
                    _txtViolation.Visible = false;

					// Remove button for showing the last violated zone
					_mnuShowViolatedZone.Enabled = false;
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "UpdateViolationInfo", e);
			}
		}

		/// <summary>
		/// Shows the violated tool's Id and lets the canvas refresh its tool drawing; with no
		/// manager or no violated tool the text is cleared. Does nothing outside the violation
		/// view.
		/// </summary>
		private void UpdateActiveTool()
		{
			try
			{
                // In safezone graphical view, used with traffic context, don't execute
                if (!this.ViolationViewEnabled)
                {
                    return;
                }
                
				if (_driveModuleMgr != null)
				{
					Tool tool = _driveModuleMgr.ViolatedTool;
					if (tool != null)
					{
						_txtActiveTool.Text = tool.Id.ToString();
						_picCanvas.UpdateActiveTool();
						return;
					}
				}
				_txtActiveTool.Text = string.Empty;
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "UpdateActiveTool", e);
			}
		}

		/// <summary>
		/// Adds one checked item per safe zone to the Zones menu, after the fixed items, each wired
		/// to OnZoneClick. Nothing is created when the drive module or its zone list is missing or
		/// empty.
		/// </summary>
		private void CreateZoneMenus()
		{
			try
			{
				if (_driveModuleMgr.DriveModule != null && _driveModuleMgr.DriveModule.SafeZones != null &&
					_driveModuleMgr.DriveModule.SafeZones.Count > 0)
				{
					_mnuZoneList = new System.Collections.Generic.List<MenuItem>(_driveModuleMgr.DriveModule.SafeZones.Count);

					MenuItem miZoneItem;
					foreach (SafeZone szZone in _driveModuleMgr.DriveModule.SafeZones)
					{
						// The text "SZ {id}" is the key used by the canvas show and hide calls, so
						// two zones with the same Id would share one name.
						miZoneItem = new MenuItem
						             	{
						             		Checked = true,
						             		DockToRight = false,
						             		Enabled = true,
						             		Image = null,
						             		ImageSelected = null,
						             		Index = 0,
						             		Pressed = false,
						             		Text = string.Format("SZ {0}", szZone.Id),
						             		Width = 128
						             	};
						miZoneItem.Click += OnZoneClick;
						_mnuZoneList.Add(miZoneItem);
						_mnuZones.MenuItems.Add(miZoneItem);
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "CreateZoneMenus", e);
			}
		}

		/// <summary>
		/// Keeps the two bulk items meaningful: with no zone checked only "select all" is enabled,
		/// with all checked only "select none", and with a mix, for example 2 of 5, both. Errors
		/// are logged.
		/// </summary>
		private void UpdateZoneSelection()
		{
			try
			{
				// Determine status
				int iSelected = 0;
				foreach (MenuItem miZoneItem in _mnuZoneList)
				{
					if (miZoneItem.Checked)
					{
						iSelected++;
					}
				}

				// Set menu status
				if (iSelected == 0)
				{
					_mnuZoneSelectAll.Enabled = true;
					_mnuZoneHideAll.Enabled = false;
				}
				else if (iSelected == _mnuZoneList.Count)
				{
					_mnuZoneSelectAll.Enabled = false;
					_mnuZoneHideAll.Enabled = true;
				}
				else
				{
					_mnuZoneSelectAll.Enabled = true;
					_mnuZoneHideAll.Enabled = true;
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.HandleException(this, "UpdateZoneSelection", e);
			}
		}

		/// <summary>
		/// Unchecks every zone item and hides its zone on the canvas, then updates the bulk items
		/// and redraws; like every menu action here, it first closes the rotation group.
		/// </summary>
		private void OnZoneSelectNoneClick(object sender, EventArgs e)
		{
			try
			{
                this.HideWorldRotZPanel();

				foreach (MenuItem miZoneItem in _mnuZoneList)
				{
					miZoneItem.Checked = false;
					_picCanvas.HideSafetyZone(miZoneItem.Text);
				}

				// Update zone menu status
				UpdateZoneSelection();

				// Redraw
				UpdateGraphic(true);
			}
			catch (Exception ex)
			{
				// Display information
				GRM.ShowErrorDialog(this, GRM.GetString("TXT_ERR_DESELECT_ZONES"), ex);
			}

		}

		/// <summary>
		/// Reverse of OnZoneSelectNoneClick: checks and shows every zone.
		/// </summary>
		private void OnZoneSelectAllClick(object sender, EventArgs e)
		{
			try
			{
                this.HideWorldRotZPanel();

                foreach (MenuItem miZoneItem in _mnuZoneList)
				{
					miZoneItem.Checked = true;
					_picCanvas.ShowSafetyZone(miZoneItem.Text);
				}

				// Update zone menu status
				UpdateZoneSelection();

				// Redraw
				UpdateGraphic(true);
			}
			catch (Exception ex)
			{
				// Display information
				GRM.ShowErrorDialog(this, GRM.GetString("TXT_ERR_SELECT_ZONES"), ex);
			}
		}

		/// <summary>
		/// User-triggered counterpart of the check in UpdateViolationInfo; ShowViolatedSafetyZone
		/// is called with only the zone name, and its result becomes the item's check mark.
		/// </summary>
		private void OnShowViolatedZoneClick(object sender, EventArgs e)
		{
			try
			{
                this.HideWorldRotZPanel();

                foreach (MenuItem miZoneItem in _mnuZoneList)
				{
					// Select zone and set menu item accordingly
					miZoneItem.Checked = _picCanvas.ShowViolatedSafetyZone(miZoneItem.Text);
				}


				// Update zone menu status
				UpdateZoneSelection();

				// Redraw
				UpdateGraphic(true);
			}
			catch (Exception ex)
			{
				// Display information
				GRM.ShowErrorDialog(this, GRM.GetString("TXT_ERR_SELECT_ZONES"), ex);
			}
		}

		/// <summary>
		/// Toggles the clicked zone item and shows or hides the zone with the same name; the type
		/// check ignores any sender that is not a menu item.
		/// </summary>
		private void OnZoneClick(object sender, EventArgs e)
		{
			try
			{
                if (sender != null && sender is MenuItem)
				{
                    this.HideWorldRotZPanel();

                    MenuItem miZoneItem = (MenuItem)sender;

                    // Toggle selection
                    miZoneItem.Checked = !miZoneItem.Checked;
                    if (miZoneItem.Checked)
                    {
                        _picCanvas.ShowSafetyZone(miZoneItem.Text);
                    }
                    else
                    {
                        _picCanvas.HideSafetyZone(miZoneItem.Text);
                    }

                    // Update zone menu status
                    UpdateZoneSelection();

                    // Redraw
                    UpdateGraphic(true);
				}
			}
			catch (Exception ex)
			{
				// Display information
				GRM.ShowErrorDialog(this, GRM.GetString("TXT_ERR_SHOW_ZONES"), ex);
			}
		}

		/// <summary>
		/// Each branch runs only when the clicked plane differs from the current one. XY widens the
		/// canvas to start at x=10 and hides the depth panel; each side plane moves the canvas to
		/// x=60 so the 50-pixel depth panel fits to its left, then SetDepthSlider sets the depth
		/// bounds. Afterwards the view zooms to the TCP even when the plane did not change.
		/// </summary>
		private void OnPlaneClick(object sender, EventArgs e)
		{
			try
			{
                this.HideWorldRotZPanel();

				if (sender == _mnuViewXY && Transform.Plane != DrawingPlane.XY)
				{
					// Set location and size of canvas
					_picCanvas.Location = new Point(10, 60);
					_picCanvas.Size = new Size(570, 280);

					//change plane
					Transform.Plane = DrawingPlane.XY;

					// Hide Slider
					_panDepthView.Visible = false;

					// Update graphic
					UpdateGraphic(true);
				}
				else if (sender == _mnuViewXZ && Transform.Plane != DrawingPlane.XZ)
				{
					// Set location and size of canvas
					_picCanvas.Location = new Point(60, 60);
					_picCanvas.Size = new Size(520, 280);

					// Change plane
					Transform.Plane = DrawingPlane.XZ;

					// Show and set depth controls
					SetDepthSlider();
				}
				else if (sender == _mnuViewYZ && Transform.Plane != DrawingPlane.YZ)
				{
					// Set location and size of canvas
					_picCanvas.Location = new Point(60, 60);
					_picCanvas.Size = new Size(520, 280);

					// Change plane
					Transform.Plane = DrawingPlane.YZ;

					// Show and set depth controls
					SetDepthSlider();
				}
				else if (sender == _mnuViewXZR && Transform.Plane != DrawingPlane.XZR)
				{
					// Set location and size of canvas
					_picCanvas.Location = new Point(60, 60);
					_picCanvas.Size = new Size(520, 280);

					// Change plane
					Transform.Plane = DrawingPlane.XZR;

					// Show and set depth controls
					SetDepthSlider();
				}
				else if (sender == _mnuViewYZR && Transform.Plane != DrawingPlane.YZR)
				{
					// Set location and size of canvas
					_picCanvas.Location = new Point(60, 60);
					_picCanvas.Size = new Size(520, 280);

					// Change plane
					Transform.Plane = DrawingPlane.YZR;

					// Show and set depth controls
					SetDepthSlider();
				}

				// Disable the item of the selected plane
                _mnuViewXY.Enabled = !(Transform.Plane == DrawingPlane.XY);
                _mnuViewXZ.Enabled = !(Transform.Plane == DrawingPlane.XZ);
                _mnuViewYZ.Enabled = !(Transform.Plane == DrawingPlane.YZ);
                _mnuViewXZR.Enabled = !(Transform.Plane == DrawingPlane.XZR);
                _mnuViewYZR.Enabled = !(Transform.Plane == DrawingPlane.YZR);
                // The rotation only affects the XY view, so its item is enabled only there; the
                // constructor disables the XY item for the XY layout the form starts with.
                _mnuViewXYrotation.Enabled = Transform.Plane == DrawingPlane.XY;

				// Zoom TCP
				_picCanvas.ZoomTCP();
			}
			catch (Exception ex)
			{
				// Display Error Message Box
				GRM.ShowErrorDialog(this, GRM.GetString("TXT_ERR_MNU_PLAN"), ex);
			}
		}

		/// <summary>
		/// The label does not wrap and is 226 pixels wide, so a click shows the full violation text
		/// in a message box; empty text does nothing.
		/// </summary>
		private void OnLastViolationTextClick(object sender, EventArgs e)
		{
			if (_lblLastViolation != null && _lblLastViolation.Text != null && _lblLastViolation.Text.Length > 0)
			{
                GTPUMessageBox.Show(null, null, _lblLastViolation.Text, string.Format(GRM.GetString("TXT_STATUS_LAST_VIOLATION"), string.Empty), MessageBoxIcon.Information, MessageBoxButtons.OK);
			}
		}

		/// <summary>
		/// Sets the starting depth to one end of Transform.AreaLimits and stores the bounds so that
		/// the start is always _iDepthAxisMin: XZ and YZR start at the area minimum, XZR and YZ at
		/// the maximum, which is why those two store their bounds reversed. Example with Y from
		/// -800 to 1500: XZ gives min -800, max 1500 and starts at -800; XZR gives min 1500, max
		/// -800 and starts at 1500.
		/// </summary>
		private void SetDepthSlider()
		{
			try
			{
				switch (Transform.Plane)
				{
					case DrawingPlane.XZ:
                        Transform.Depth3D.Y = Transform.AreaLimits.Min.Y;
                        _iDepthAxisMin = (int)Transform.AreaLimits.Min.Y;
                        _iDepthAxisMax = (int)Transform.AreaLimits.Max.Y;
						// The bounds are assigned first so the setter's clamp uses the new range;
						// its queued repaint runs later, so the axis letter set next is still
						// drawn.
						DepthAxisValue = (int)Transform.Depth3D.Y;
						_strDepthAxis = "Y";
						break;

					case DrawingPlane.XZR:
                        Transform.Depth3D.Y = Transform.AreaLimits.Max.Y;
                        _iDepthAxisMin = (int)Transform.AreaLimits.Max.Y;
                        _iDepthAxisMax = (int)Transform.AreaLimits.Min.Y;
						DepthAxisValue = (int)Transform.Depth3D.Y;
						_strDepthAxis = "Y";
						break;

					case DrawingPlane.YZ:
                        Transform.Depth3D.X = Transform.AreaLimits.Max.X;
                        _iDepthAxisMin = (int)Transform.AreaLimits.Max.X;
                        _iDepthAxisMax = (int)Transform.AreaLimits.Min.X;
						DepthAxisValue = (int)Transform.Depth3D.X;
						_strDepthAxis = "X";
						break;

					case DrawingPlane.YZR:
                        Transform.Depth3D.X = Transform.AreaLimits.Min.X;
                        _iDepthAxisMin = (int)Transform.AreaLimits.Min.X;
                        _iDepthAxisMax = (int)Transform.AreaLimits.Max.X;
						DepthAxisValue = (int)Transform.Depth3D.X;
						_strDepthAxis = "X";
						break;
				}

				// Show depth panel
				_panDepthView.Visible = true;

				// Update graphic
				UpdateGraphic(true);
			}
			catch (Exception e)
			{
				ExceptionHandler.ReThrowException(this, "SetDepthSlider", e);
			}
		}

		/// <summary>
		/// The details form gets the inverted flag, true exactly when this view runs without
		/// violations; subscribing to Closed lets it be released when it closes.
		/// </summary>
		private void OnDetailsClick(object sender, EventArgs e)
		{
			try
			{
                this.HideWorldRotZPanel();

                // In safezone graphical view, used with traffic context, disable violations
                _frmSafetyZoneData = new ViewSafetyZoneData(_driveModuleMgr, !this.ViolationViewEnabled);
				_frmSafetyZoneData.Closed += OnSafetyZoneDataClosed;
				_frmSafetyZoneData.ShowMe(this);
			}
			catch (Exception ex)
			{
				// Display information
				GRM.ShowErrorDialog(this, GRM.GetString("TXT_ERR_DETAILVIEW"), ex);
			}
		}

		/// <summary>
		/// Unsubscribes, disposes and clears the field so Activate, Deactivate and Dispose skip it
		/// from now on, then refreshes the active tool and redraws.
		/// </summary>
		private void OnSafetyZoneDataClosed(object sender, EventArgs e)
		{
			try
			{
				// Release form
				_frmSafetyZoneData.Closed -= OnSafetyZoneDataClosed;
				_frmSafetyZoneData.Dispose();
				_frmSafetyZoneData = null;

				// Update active tool information
				UpdateActiveTool();
				UpdateGraphic(true);
			}
			catch (Exception ex)
			{
				// Log
				ExceptionHandler.HandleException(this, "OnSafetyZoneDataClosed", ex);
			}
		}

		/// <summary>
		/// Toggles the tool text check mark and pushes it to the tool graphic; without a tool
		/// graphic the click does nothing.
		/// </summary>
		private void OnToolTextClick(object sender, EventArgs e)
		{
			try
			{
				if (_picCanvas != null && _picCanvas.ToolGraphic != null)
				{
                    this.HideWorldRotZPanel();

                    // Toggle status
					_mnuToolText.Checked = !_mnuToolText.Checked;
					_picCanvas.ToolGraphic.ShowText = _mnuToolText.Checked;

					// Redraw
					UpdateGraphic(true);
				}
			}
			catch (Exception ex)
			{
				// Display error Message Box
				GRM.ShowErrorDialog(this, GRM.GetString("TXT_ERR_TOOLTEXT"), ex);
			}
		}

		/// <summary>
		/// Same pattern for the tool SSV display.
		/// </summary>
		private void OnToolSSVsClick(object sender, EventArgs e)
		{
			try
			{
				if (_picCanvas != null && _picCanvas.ToolGraphic != null)
				{
                    this.HideWorldRotZPanel();

                    // Toggle status
					_mnuToolSSVs.Checked = !_mnuToolSSVs.Checked;
					_picCanvas.ToolGraphic.ShowToolSSVs = _mnuToolSSVs.Checked;

					// Redraw
					UpdateGraphic(true);
				}
			}
			catch (Exception ex)
			{
				// Display error Message Box
				GRM.ShowErrorDialog(this, GRM.GetString("TXT_ERR_SSV"), ex);
			}
		}

		/// <summary>
		/// Same pattern for the zone labels, which need only the canvas.
		/// </summary>
		private void OnZoneTextClick(object sender, EventArgs e)
		{
			try
			{
				if (_picCanvas != null)
				{
                    this.HideWorldRotZPanel();

                    // Toggle status
					_mnuZoneText.Checked = !_mnuZoneText.Checked;
					_picCanvas.ShowSafetyZoneText = _mnuZoneText.Checked;

					// Redraw
					UpdateGraphic(true);
				}
			}
			catch (Exception ex)
			{
				// Display error Message
				GRM.ShowErrorDialog(this, GRM.GetString("TXT_ERR_ZONETEXT"), ex);
			}
		}

		/// <summary>
		/// Toggles the world coordinate system drawing; the menu check mark is the source of the
		/// new value.
		/// </summary>
		private void OnWorldCoordClick(object sender, EventArgs e)
		{
			try
			{
                this.HideWorldRotZPanel();

                // Toggle status
				_mnuWorldCoord.Checked = !_mnuWorldCoord.Checked;
				_picCanvas.ShowWorldCoordSystem = _mnuWorldCoord.Checked;

				// Redraw
				UpdateGraphic(true);
			}
			catch (Exception ex)
			{
				// Display error Message Box
				GRM.ShowErrorDialog(this, GRM.GetString("TXT_ERR_WORLD_CS"), ex);
			}
		}

		/// <summary>
		/// Here the canvas setting is the source: ShowGridLines is flipped and the check mark is
		/// set to match, so both end up in step even if they differed before.
		/// </summary>
		private void OnGridLinesClick(object sender, EventArgs e)
		{
			try
			{
                this.HideWorldRotZPanel();

                //check if grid is visible
				if (_picCanvas.ShowGridLines)
				{
					_picCanvas.ShowGridLines = false;

					//set menu Text
					_mnuGridLines.Checked = false;
				}
				else
				{
					_picCanvas.ShowGridLines = true;

					//set menu Text
					_mnuGridLines.Checked = true;
				}

				// Redraw
				UpdateGraphic(true);
			}
			catch (Exception ex)
			{
                // Display error Message Box
                GRM.ShowErrorDialog(this, GRM.GetString("TXT_ERR_BTN_GRID"), ex);
			}
		}

        /// <summary>
        /// Deactivate runs before CloseMe so the SafetyViolation handler is removed first; if
        /// anything throws, the error is logged and the form is still closed.
        /// </summary>
        private void OnBackClick(object sender, EventArgs e)
		{
			try
			{
                this.HideWorldRotZPanel();

                // Deactivate graphic
				Deactivate();

				// Close form
				CloseMe();
			}
			catch (Exception ex)
			{
				// Log
				ExceptionHandler.HandleException(this, "OnBackClick", ex);
				CloseMe();
			}
		}

		/// <summary>
		/// Each zoom handler closes the rotation group and forwards to the canvas; the zoom in and
		/// out buttons are enabled or disabled afterwards through OnCanvasZoomLimitReached.
		/// </summary>
		private void OnZoomTCPClick(object sender, EventArgs e)
		{
			try
			{
                this.HideWorldRotZPanel();

                _picCanvas.ZoomTCP();
			}
			catch (Exception ex)
			{
				// Display information
				GRM.ShowErrorDialog(this, GRM.GetString("TXT_ERR_BTN_ZOOMTCP"), ex);
			}
		}

		private void OnZoomInClick(object sender, EventArgs e)
		{
			try
			{
                this.HideWorldRotZPanel();

                _picCanvas.ZoomIn();
			}
			catch (Exception ex)
			{
				// Display information
				GRM.ShowErrorDialog(this, GRM.GetString("TXT_ERR_BTN_ZOOMIN"), ex);
			}
		}

		private void OnZoomOutClick(object sender, EventArgs e)
		{
			try
			{
                this.HideWorldRotZPanel();

                _picCanvas.ZoomOut();
			}
			catch (Exception ex)
			{
				// Display information
				GRM.ShowErrorDialog(this, GRM.GetString("TXT_ERR_BTN_ZOOMOUT"), ex);
			}
		}

		/// <summary>
		/// In side planes SetDepthSlider runs after the zoom, resetting the depth to the plane's
		/// starting limit and showing the depth panel again.
		/// </summary>
		private void OnZoomAllClick(object sender, EventArgs e)
		{
			try
			{
                this.HideWorldRotZPanel();

                // Zoom graphic
				_picCanvas.ZoomAll();

				// Ensure depth is shown for aspect views
				if (Transform.Plane != DrawingPlane.XY)
				{
					SetDepthSlider();
				}
			}
			catch (Exception ex)
			{
				// Display information
				GRM.ShowErrorDialog(this, GRM.GetString("TXT_ERR_BTN_ZOOMALL"), ex);
			}
		}

		/// <summary>
		/// Guarded by IsDisposed, so a second call does nothing. Canvas events are removed before
		/// the canvas is disposed so it holds no reference to this form's handlers; errors while
		/// releasing fields are logged, and components and base.Dispose still run.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            if (!this.IsDisposed)
            {
                try
                {
                    if (disposing)
                    {
                        try
                        {
                            if (_picCanvas != null)
                            {
                                // Release events
                                _picCanvas.ZoomLimitReached -= OnCanvasZoomLimitReached;
                                _picCanvas.CanvasUpdated -= OnCanvasUpdated;
                                _picCanvas.GraphicDepthChanged -= OnCanvasGraphicDepthChanged;

                                // Release tool canvas
                                _picCanvas.Dispose();
                            }

                            // Release member fields
                            _picCanvas = null;

                            if (_frmSafetyZoneData != null)
                            {
                                // The details form may still be open here; it is released the same
                                // way as in OnSafetyZoneDataClosed.
                                _frmSafetyZoneData.Closed -= OnSafetyZoneDataClosed;
                                _frmSafetyZoneData.Dispose();
                            }
                            _frmSafetyZoneData = null;

                            // Dispose alignment
                            if (_stringFormat != null) { _stringFormat.Dispose(); }
                            _stringFormat = null;

                            // Release framework interfaces
                            _driveModuleMgr = null;
                        }
                        catch (Exception e)
                        {
                            ExceptionHandler.HandleException(this, "Dispose", e);
                        }

                        // Dispose components
                        if (components != null)
                        {
                            components.Dispose();
                        }
                    }
                }
                finally
                {
                    // Runs in finally, so the base form is disposed even if the release code above
                    // throws.
                    base.Dispose(disposing);
                }
            }
		}

		#endregion

		#region Windows form designer generated code

		/// <summary>
		/// Builds the controls and menus; the "show violated zone" item, the tool text and SSV
		/// items and the zoom-to-TCP button are added only when ViolationViewEnabled is true. Each
		/// SetChildIndex(…, 0) moves a control to the front, so the depth panel, set last, ends in
		/// front until the constructor moves the canvas above everything. The TCP and violation
		/// labels get sample titles that InitializeText overwrites, and the rotation group overlaps
		/// the canvas area.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewSafetyZonesGraphic));
            StateObject stateObject3 = new StateObject(0);
            StateObject stateObject4 = new StateObject(1);
            StateObject stateObject1 = new StateObject(2);
            StateObject stateObject2 = new StateObject(null);
            this._mnuZones = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuShowViolatedZone = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuZoneHideAll = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuZoneSelectAll = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuViewSelect = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuViewYZR = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuViewYZ = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuViewXZR = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuViewXZ = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuViewXY = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuDetails = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuBack = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._btnZoomTCP = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
            this._btnZoomIn = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
            this._btnZoomOut = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
            this._btnZoomAll = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
            this._lblTCP = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this._txtTCP_X = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this._txtViolation = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this._panInfo = new System.Windows.Forms.Panel();
            this._lblTCP_X = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this._lblTCP_Z = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this._lblTCP_Y = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this._txtTCP_Z = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this._txtTCP_Y = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this._lblLastViolation = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this._txtActiveTool = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this._lblActiveTool = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            this._mnuSettings = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuViewXYrotation = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuZoneText = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuToolText = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuToolSSVs = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuGridLines = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._mnuWorldCoord = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._btnDepthDownMax = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
            this._btnDepthDown = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
            this._btnDepthUp = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
            this._btnDepthUpMax = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
            this._panDepthView = new System.Windows.Forms.Panel();
            this._panDepthLevel = new System.Windows.Forms.Panel();
            this._grpViewXYrotation = new DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox();
            this._radViewXYRot_180deg = new DRAVEVIO.Robotics.Tps.Windows.Forms.RadioButton();
            this._radViewXYRot_270deg = new DRAVEVIO.Robotics.Tps.Windows.Forms.RadioButton();
            this._radViewXYRot_90deg = new DRAVEVIO.Robotics.Tps.Windows.Forms.RadioButton();
            this._radViewXYRot_0deg = new DRAVEVIO.Robotics.Tps.Windows.Forms.RadioButton();
            this._btnCloseRotXYDialog = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
            this._panInfo.SuspendLayout();
            this._panDepthView.SuspendLayout();
            this._grpViewXYrotation.SuspendLayout();
            this.SuspendLayout();
            // 
            // _mnuZones
            // 
            this._mnuZones.Checked = false;
            this._mnuZones.DockToRight = false;
            this._mnuZones.Enabled = true;
            this._mnuZones.Image = null;
            this._mnuZones.ImageSelected = null;
            this._mnuZones.Index = 0;
            if (this.ViolationViewEnabled)
            {
                this._mnuZones.MenuItems.Add(this._mnuShowViolatedZone);
            }
            this._mnuZones.MenuItems.Add(this._mnuZoneHideAll);
            this._mnuZones.MenuItems.Add(this._mnuZoneSelectAll);
            this._mnuZones.Pressed = false;
            this._mnuZones.Text = "Zones";
            this._mnuZones.Width = 128;
            // 
            // _mnuShowViolatedZone
            // 
            this._mnuShowViolatedZone.Checked = false;
            this._mnuShowViolatedZone.DockToRight = false;
            this._mnuShowViolatedZone.Enabled = true;
            this._mnuShowViolatedZone.Image = null;
            this._mnuShowViolatedZone.ImageSelected = null;
            this._mnuShowViolatedZone.Index = 0;
            this._mnuShowViolatedZone.Pressed = false;
            this._mnuShowViolatedZone.Text = "Show violated zone";
            this._mnuShowViolatedZone.Width = 128;
            // 
            // _mnuZoneHideAll
            // 
            this._mnuZoneHideAll.Checked = false;
            this._mnuZoneHideAll.DockToRight = false;
            this._mnuZoneHideAll.Enabled = true;
            this._mnuZoneHideAll.Image = null;
            this._mnuZoneHideAll.ImageSelected = null;
            this._mnuZoneHideAll.Index = 1;
            this._mnuZoneHideAll.Pressed = false;
            this._mnuZoneHideAll.Text = "Select none";
            this._mnuZoneHideAll.Width = 128;
            // 
            // _mnuZoneSelectAll
            // 
            this._mnuZoneSelectAll.Checked = false;
            this._mnuZoneSelectAll.DockToRight = false;
            this._mnuZoneSelectAll.Enabled = true;
            this._mnuZoneSelectAll.Image = null;
            this._mnuZoneSelectAll.ImageSelected = null;
            this._mnuZoneSelectAll.Index = 2;
            this._mnuZoneSelectAll.Pressed = false;
            this._mnuZoneSelectAll.Text = "Select all";
            this._mnuZoneSelectAll.Width = 128;
            // 
            // _mnuViewSelect
            // 
            this._mnuViewSelect.Checked = false;
            this._mnuViewSelect.DockToRight = false;
            this._mnuViewSelect.Enabled = true;
            this._mnuViewSelect.Image = null;
            this._mnuViewSelect.ImageSelected = null;
            this._mnuViewSelect.Index = 1;
            this._mnuViewSelect.MenuItems.Add(this._mnuViewYZR);
            this._mnuViewSelect.MenuItems.Add(this._mnuViewYZ);
            this._mnuViewSelect.MenuItems.Add(this._mnuViewXZR);
            this._mnuViewSelect.MenuItems.Add(this._mnuViewXZ);
            this._mnuViewSelect.MenuItems.Add(this._mnuViewXY);
            this._mnuViewSelect.Pressed = false;
            this._mnuViewSelect.Text = "View";
            this._mnuViewSelect.Width = 128;
            // 
            // _mnuViewYZR
            // 
            this._mnuViewYZR.Checked = false;
            this._mnuViewYZR.DockToRight = false;
            this._mnuViewYZR.Enabled = true;
            this._mnuViewYZR.Image = null;
            this._mnuViewYZR.ImageSelected = null;
            this._mnuViewYZR.Index = 0;
            this._mnuViewYZR.Pressed = false;
            this._mnuViewYZR.Text = "Plane YZR";
            this._mnuViewYZR.Width = 128;
            // 
            // _mnuViewYZ
            // 
            this._mnuViewYZ.Checked = false;
            this._mnuViewYZ.DockToRight = false;
            this._mnuViewYZ.Enabled = true;
            this._mnuViewYZ.Image = null;
            this._mnuViewYZ.ImageSelected = null;
            this._mnuViewYZ.Index = 1;
            this._mnuViewYZ.Pressed = false;
            this._mnuViewYZ.Text = "Plane YZ";
            this._mnuViewYZ.Width = 128;
            // 
            // _mnuViewXZR
            // 
            this._mnuViewXZR.Checked = false;
            this._mnuViewXZR.DockToRight = false;
            this._mnuViewXZR.Enabled = true;
            this._mnuViewXZR.Image = null;
            this._mnuViewXZR.ImageSelected = null;
            this._mnuViewXZR.Index = 2;
            this._mnuViewXZR.Pressed = false;
            this._mnuViewXZR.Text = "Plane XZR";
            this._mnuViewXZR.Width = 128;
            // 
            // _mnuViewXZ
            // 
            this._mnuViewXZ.Checked = false;
            this._mnuViewXZ.DockToRight = false;
            this._mnuViewXZ.Enabled = true;
            this._mnuViewXZ.Image = null;
            this._mnuViewXZ.ImageSelected = null;
            this._mnuViewXZ.Index = 3;
            this._mnuViewXZ.Pressed = false;
            this._mnuViewXZ.Text = "Plane XZ";
            this._mnuViewXZ.Width = 128;
            // 
            // _mnuViewXY
            // 
            this._mnuViewXY.Checked = false;
            this._mnuViewXY.DockToRight = false;
            this._mnuViewXY.Enabled = true;
            this._mnuViewXY.Image = null;
            this._mnuViewXY.ImageSelected = null;
            this._mnuViewXY.Index = 4;
            this._mnuViewXY.Pressed = false;
            this._mnuViewXY.Text = "Plane XY";
            this._mnuViewXY.Width = 128;
            // 
            // _mnuDetails
            // 
            this._mnuDetails.Checked = false;
            this._mnuDetails.DockToRight = true;
            this._mnuDetails.Enabled = true;
            this._mnuDetails.Image = ((System.Drawing.Image)(resources.GetObject("mnuDetails.Image")));
            this._mnuDetails.ImageSelected = null;
            this._mnuDetails.Index = 3;
            this._mnuDetails.Pressed = false;
            this._mnuDetails.Width = 128;
            // 
            // _mnuBack
            // 
            this._mnuBack.Checked = false;
            this._mnuBack.DockToRight = true;
            this._mnuBack.Enabled = true;
            this._mnuBack.Image = ((System.Drawing.Image)(resources.GetObject("mnuBack.Image")));
            this._mnuBack.ImageSelected = null;
            this._mnuBack.Index = 4;
            this._mnuBack.Pressed = false;
            this._mnuBack.Width = 128;
            // 
            // _btnZoomTCP
            // 
            this._btnZoomTCP.BackColor = System.Drawing.SystemColors.Control;
            this._btnZoomTCP.BackgroundImage = null;
            this._btnZoomTCP.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._btnZoomTCP.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this._btnZoomTCP.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomTCP.Image")));
            this._btnZoomTCP.Location = new System.Drawing.Point(589, 119);
            this._btnZoomTCP.Size = new System.Drawing.Size(48, 48);
            this._btnZoomTCP.TabIndex = 6;
            this._btnZoomTCP.Text = "";
            this._btnZoomTCP.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.MiddleCenter;
            this._btnZoomTCP.Click += new System.EventHandler(this.OnZoomTCPClick);
            // 
            // _btnZoomIn
            // 
            this._btnZoomIn.BackColor = System.Drawing.SystemColors.Control;
            this._btnZoomIn.BackgroundImage = null;
            this._btnZoomIn.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._btnZoomIn.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this._btnZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomIn.Image")));
            this._btnZoomIn.Location = new System.Drawing.Point(589, 177);
            this._btnZoomIn.Size = new System.Drawing.Size(48, 48);
            this._btnZoomIn.TabIndex = 7;
            this._btnZoomIn.Text = "";
            this._btnZoomIn.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.MiddleCenter;
            this._btnZoomIn.Click += new System.EventHandler(this.OnZoomInClick);
            // 
            // _btnZoomOut
            // 
            this._btnZoomOut.BackColor = System.Drawing.SystemColors.Control;
            this._btnZoomOut.BackgroundImage = null;
            this._btnZoomOut.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._btnZoomOut.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this._btnZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomOut.Image")));
            this._btnZoomOut.Location = new System.Drawing.Point(589, 235);
            this._btnZoomOut.Size = new System.Drawing.Size(48, 48);
            this._btnZoomOut.TabIndex = 8;
            this._btnZoomOut.Text = "";
            this._btnZoomOut.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.MiddleCenter;
            this._btnZoomOut.Click += new System.EventHandler(this.OnZoomOutClick);
            // 
            // _btnZoomAll
            // 
            this._btnZoomAll.BackColor = System.Drawing.SystemColors.Control;
            this._btnZoomAll.BackgroundImage = null;
            this._btnZoomAll.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._btnZoomAll.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this._btnZoomAll.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomAll.Image")));
            this._btnZoomAll.Location = new System.Drawing.Point(589, 293);
            this._btnZoomAll.Size = new System.Drawing.Size(48, 48);
            this._btnZoomAll.TabIndex = 9;
            this._btnZoomAll.Text = "";
            this._btnZoomAll.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.MiddleCenter;
            this._btnZoomAll.Click += new System.EventHandler(this.OnZoomAllClick);
            // 
            // _lblTCP
            // 
            this._lblTCP.BackColor = System.Drawing.Color.Silver;
            this._lblTCP.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this._lblTCP.Location = new System.Drawing.Point(3, 3);
            this._lblTCP.Size = new System.Drawing.Size(50, 18);
            this._lblTCP.TabIndex = 3;
            this._lblTCP.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblTCP.Title = "TCP:";
            this._lblTCP.Visible = this.ViolationViewEnabled;
            // 
            // _txtTCP_X
            // 
            this._txtTCP_X.BackColor = System.Drawing.Color.Silver;
            this._txtTCP_X.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
            this._txtTCP_X.Location = new System.Drawing.Point(72, 3);
            this._txtTCP_X.Size = new System.Drawing.Size(66, 18);
            this._txtTCP_X.TabIndex = 0;
            this._txtTCP_X.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._txtTCP_X.Title = "1000.00";
            this._txtTCP_X.Visible = this.ViolationViewEnabled;
            // 
            // _txtViolation
            // 
            this._txtViolation.BackColor = System.Drawing.Color.Silver;
            this._txtViolation.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this._txtViolation.ForeColor = System.Drawing.Color.Red;
            this._txtViolation.Location = new System.Drawing.Point(310, 3);
            this._txtViolation.Size = new System.Drawing.Size(326, 18);
            this._txtViolation.TabIndex = 1;
            this._txtViolation.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._txtViolation.Title = "STZ 1: Wrong tool position";
            this._txtViolation.WordWrap = true;
            // 
            // _panInfo
            // 
            this._panInfo.BackColor = System.Drawing.Color.Silver;
            this._panInfo.Controls.Add(this._lblTCP_X);
            this._panInfo.Controls.Add(this._lblTCP_Z);
            this._panInfo.Controls.Add(this._lblTCP_Y);
            this._panInfo.Controls.Add(this._txtTCP_Z);
            this._panInfo.Controls.Add(this._txtTCP_Y);
            this._panInfo.Controls.Add(this._txtTCP_X);
            this._panInfo.Controls.Add(this._txtViolation);
            this._panInfo.Controls.Add(this._lblTCP);
            this._panInfo.Location = new System.Drawing.Point(0, 25);
            this._panInfo.Name = "_panInfo";
            this._panInfo.Size = new System.Drawing.Size(639, 25);
            // 
            // _lblTCP_X
            // 
            this._lblTCP_X.BackColor = System.Drawing.Color.Silver;
            this._lblTCP_X.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
            this._lblTCP_X.Location = new System.Drawing.Point(50, 3);
            this._lblTCP_X.Size = new System.Drawing.Size(20, 18);
            this._lblTCP_X.TabIndex = 8;
            this._lblTCP_X.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblTCP_X.Title = "X:";
            this._lblTCP_X.Visible = this.ViolationViewEnabled;
            // 
            // _lblTCP_Z
            // 
            this._lblTCP_Z.BackColor = System.Drawing.Color.Silver;
            this._lblTCP_Z.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
            this._lblTCP_Z.Location = new System.Drawing.Point(220, 3);
            this._lblTCP_Z.Size = new System.Drawing.Size(20, 18);
            this._lblTCP_Z.TabIndex = 7;
            this._lblTCP_Z.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblTCP_Z.Title = "Z:";
            this._lblTCP_Z.Visible = this.ViolationViewEnabled;
            // 
            // _lblTCP_Y
            // 
            this._lblTCP_Y.BackColor = System.Drawing.Color.Silver;
            this._lblTCP_Y.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
            this._lblTCP_Y.Location = new System.Drawing.Point(135, 3);
            this._lblTCP_Y.Size = new System.Drawing.Size(20, 18);
            this._lblTCP_Y.TabIndex = 6;
            this._lblTCP_Y.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblTCP_Y.Title = "Y:";
            this._lblTCP_Y.Visible = this.ViolationViewEnabled;
            // 
            // _txtTCP_Z
            // 
            this._txtTCP_Z.BackColor = System.Drawing.Color.Silver;
            this._txtTCP_Z.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
            this._txtTCP_Z.Location = new System.Drawing.Point(242, 3);
            this._txtTCP_Z.Size = new System.Drawing.Size(66, 18);
            this._txtTCP_Z.TabIndex = 5;
            this._txtTCP_Z.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._txtTCP_Z.Title = "1000.00";
            this._txtTCP_Z.Visible = this.ViolationViewEnabled;
            // 
            // _txtTCP_Y
            // 
            this._txtTCP_Y.BackColor = System.Drawing.Color.Silver;
            this._txtTCP_Y.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
            this._txtTCP_Y.Location = new System.Drawing.Point(157, 3);
            this._txtTCP_Y.Size = new System.Drawing.Size(66, 18);
            this._txtTCP_Y.TabIndex = 4;
            this._txtTCP_Y.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._txtTCP_Y.Title = "1000.00";
            this._txtTCP_Y.Visible = this.ViolationViewEnabled;
            // 
            // _lblLastViolation
            // 
            this._lblLastViolation.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this._lblLastViolation.Location = new System.Drawing.Point(150, 3);
            this._lblLastViolation.Size = new System.Drawing.Size(226, 18);
            this._lblLastViolation.TabIndex = 28;
            this._lblLastViolation.ForeColor = System.Drawing.Color.Red;
            this._lblLastViolation.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblLastViolation.WordWrap = false;
            this._lblLastViolation.Click += new System.EventHandler(this.OnLastViolationTextClick);
            // 
            // _txtActiveTool
            // 
            this._txtActiveTool.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this._txtActiveTool.Location = new System.Drawing.Point(600, 3);
            this._txtActiveTool.Size = new System.Drawing.Size(30, 18);
            this._txtActiveTool.TabIndex = 12;
            this._txtActiveTool.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._txtActiveTool.Title = "01 (tGripper)";
            this._txtActiveTool.WordWrap = true;
            this._txtActiveTool.Visible = this.ViolationViewEnabled;
            // 
            // _lblActiveTool
            // 
            this._lblActiveTool.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            this._lblActiveTool.Location = new System.Drawing.Point(378, 3);
            this._lblActiveTool.Size = new System.Drawing.Size(220, 18);
            this._lblActiveTool.TabIndex = 13;
            this._lblActiveTool.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this._lblActiveTool.Title = "Active Tool:";
            this._lblActiveTool.WordWrap = true;
            this._lblActiveTool.Visible = this.ViolationViewEnabled;
            // 
            // _mnuSettings
            // 
            this._mnuSettings.Checked = false;
            this._mnuSettings.DockToRight = false;
            this._mnuSettings.Enabled = true;
            this._mnuSettings.Image = ((System.Drawing.Image)(resources.GetObject("mnuSettings.Image")));
            this._mnuSettings.ImageSelected = null;
            this._mnuSettings.Index = 2;
            this._mnuSettings.MenuItems.Add(this._mnuViewXYrotation);
            this._mnuSettings.MenuItems.Add(this._mnuZoneText);
            this._mnuSettings.MenuItems.Add(this._mnuGridLines);
            this._mnuSettings.MenuItems.Add(this._mnuWorldCoord);
            if (this.ViolationViewEnabled)
            {
                this._mnuSettings.MenuItems.Add(this._mnuToolText);
                this._mnuSettings.MenuItems.Add(this._mnuToolSSVs);
            }
            this._mnuSettings.Pressed = false;
            this._mnuSettings.Width = 128;
            // 
            // _mnuViewXYrotation
            // 
            this._mnuViewXYrotation.Checked = false;
            this._mnuViewXYrotation.DockToRight = false;
            this._mnuViewXYrotation.Enabled = true;
            this._mnuViewXYrotation.Image = null;
            this._mnuViewXYrotation.ImageSelected = null;
            this._mnuViewXYrotation.Index = 0;
            this._mnuViewXYrotation.Pressed = false;
            this._mnuViewXYrotation.Text = "Rotation angle of the XY-view";
            this._mnuViewXYrotation.Width = 128;
            // 
            // _mnuZoneText
            // 
            this._mnuZoneText.Checked = false;
            this._mnuZoneText.DockToRight = false;
            this._mnuZoneText.Enabled = true;
            this._mnuZoneText.Image = null;
            this._mnuZoneText.ImageSelected = null;
            this._mnuZoneText.Index = 2;
            this._mnuZoneText.Pressed = false;
            this._mnuZoneText.Text = "Zone text";
            this._mnuZoneText.Width = 128;
            // 
            // _mnuToolText
            // 
            this._mnuToolText.Checked = false;
            this._mnuToolText.DockToRight = false;
            this._mnuToolText.Enabled = true;
            this._mnuToolText.Image = null;
            this._mnuToolText.ImageSelected = null;
            this._mnuToolText.Index = 3;
            this._mnuToolText.Pressed = false;
            this._mnuToolText.Text = "Tool text";
            this._mnuToolText.Width = 128;
            // 
            // _mnuToolSSVs
            // 
            this._mnuToolSSVs.Checked = false;
            this._mnuToolSSVs.DockToRight = false;
            this._mnuToolSSVs.Enabled = true;
            this._mnuToolSSVs.Image = null;
            this._mnuToolSSVs.ImageSelected = null;
            this._mnuToolSSVs.Index = 4;
            this._mnuToolSSVs.Pressed = false;
            this._mnuToolSSVs.Text = "Tool SSVs";
            this._mnuToolSSVs.Width = 128;
            // 
            // _mnuGridLines
            // 
            this._mnuGridLines.Checked = false;
            this._mnuGridLines.DockToRight = false;
            this._mnuGridLines.Enabled = true;
            this._mnuGridLines.Image = null;
            this._mnuGridLines.ImageSelected = null;
            this._mnuGridLines.Index = 5;
            this._mnuGridLines.Pressed = false;
            this._mnuGridLines.Text = "Grid lines";
            this._mnuGridLines.Width = 128;
            // 
            // _mnuWorldCoord
            // 
            this._mnuWorldCoord.Checked = false;
            this._mnuWorldCoord.DockToRight = false;
            this._mnuWorldCoord.Enabled = true;
            this._mnuWorldCoord.Image = null;
            this._mnuWorldCoord.ImageSelected = null;
            this._mnuWorldCoord.Index = 6;
            this._mnuWorldCoord.Pressed = false;
            this._mnuWorldCoord.Text = "World coord sys";
            this._mnuWorldCoord.Width = 128;
            // 
            // _btnDepthDownMax
            // 
            this._btnDepthDownMax.BackColor = System.Drawing.SystemColors.Control;
            this._btnDepthDownMax.BackgroundImage = null;
            this._btnDepthDownMax.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._btnDepthDownMax.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this._btnDepthDownMax.Image = ((System.Drawing.Image)(resources.GetObject("btnDepthDownMax.Image")));
            this._btnDepthDownMax.Location = new System.Drawing.Point(1, 243);
            this._btnDepthDownMax.Size = new System.Drawing.Size(48, 48);
            this._btnDepthDownMax.TabIndex = 23;
            this._btnDepthDownMax.Text = "";
            this._btnDepthDownMax.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.MiddleCenter;
            this._btnDepthDownMax.Click += new System.EventHandler(this.OnDepthDownMaxClick);
            // 
            // _btnDepthDown
            // 
            this._btnDepthDown.BackColor = System.Drawing.SystemColors.Control;
            this._btnDepthDown.BackgroundImage = null;
            this._btnDepthDown.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._btnDepthDown.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this._btnDepthDown.Image = ((System.Drawing.Image)(resources.GetObject("btnDepthDown.Image")));
            this._btnDepthDown.Location = new System.Drawing.Point(1, 185);
            this._btnDepthDown.Size = new System.Drawing.Size(48, 48);
            this._btnDepthDown.TabIndex = 22;
            this._btnDepthDown.Text = "";
            this._btnDepthDown.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.MiddleCenter;
            this._btnDepthDown.Click += new System.EventHandler(this.OnDepthDownClick);
            // 
            // _btnDepthUp
            // 
            this._btnDepthUp.BackColor = System.Drawing.SystemColors.Control;
            this._btnDepthUp.BackgroundImage = null;
            this._btnDepthUp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._btnDepthUp.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this._btnDepthUp.Image = ((System.Drawing.Image)(resources.GetObject("btnDepthUp.Image")));
            this._btnDepthUp.Location = new System.Drawing.Point(1, 127);
            this._btnDepthUp.Size = new System.Drawing.Size(48, 48);
            this._btnDepthUp.TabIndex = 21;
            this._btnDepthUp.Text = "";
            this._btnDepthUp.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.MiddleCenter;
            this._btnDepthUp.Click += new System.EventHandler(this.OnDepthUpClick);
            // 
            // _btnDepthUpMax
            // 
            this._btnDepthUpMax.BackColor = System.Drawing.SystemColors.Control;
            this._btnDepthUpMax.BackgroundImage = null;
            this._btnDepthUpMax.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._btnDepthUpMax.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this._btnDepthUpMax.Image = ((System.Drawing.Image)(resources.GetObject("btnDepthUpMax.Image")));
            this._btnDepthUpMax.Location = new System.Drawing.Point(1, 69);
            this._btnDepthUpMax.Size = new System.Drawing.Size(48, 48);
            this._btnDepthUpMax.TabIndex = 20;
            this._btnDepthUpMax.Text = "";
            this._btnDepthUpMax.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.MiddleCenter;
            this._btnDepthUpMax.Click += new System.EventHandler(this.OnDepthUpMaxClick);
            // 
            // _panDepthView
            // 
            this._panDepthView.BackColor = System.Drawing.Color.White;
            this._panDepthView.Controls.Add(this._panDepthLevel);
            this._panDepthView.Controls.Add(this._btnDepthUpMax);
            this._panDepthView.Controls.Add(this._btnDepthDownMax);
            this._panDepthView.Controls.Add(this._btnDepthUp);
            this._panDepthView.Controls.Add(this._btnDepthDown);
            this._panDepthView.Location = new System.Drawing.Point(0, 50);
            this._panDepthView.Name = "_panDepthView";
            this._panDepthView.Size = new System.Drawing.Size(50, 296);
            // 
            // _panDepthLevel
            // 
            this._panDepthLevel.BackColor = System.Drawing.Color.White;
            this._panDepthLevel.Location = new System.Drawing.Point(0, 0);
            this._panDepthLevel.Name = "_panDepthLevel";
            this._panDepthLevel.Size = new System.Drawing.Size(50, 60);
            this._panDepthLevel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnDepthLevelPaint);
            // 
            // _grpViewXYrotation
            // 
            this._grpViewXYrotation.Controls.Add(this._btnCloseRotXYDialog);
            this._grpViewXYrotation.Controls.Add(this._radViewXYRot_180deg);
            this._grpViewXYrotation.Controls.Add(this._radViewXYRot_270deg);
            this._grpViewXYrotation.Controls.Add(this._radViewXYRot_90deg);
            this._grpViewXYrotation.Controls.Add(this._radViewXYRot_0deg);
            this._grpViewXYrotation.HorizontalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.HorAlign.Center;
            this._grpViewXYrotation.LineStyle = DRAVEVIO.Robotics.Tps.Windows.Forms.LineStyle.Big;
            this._grpViewXYrotation.Location = new System.Drawing.Point(50, 60);
            this._grpViewXYrotation.Name = "_grpViewXYrotation";
            this._grpViewXYrotation.Size = new System.Drawing.Size(492, 75);
            this._grpViewXYrotation.Title = "Rotation angle of the XY-view";
            this._grpViewXYrotation.VerticalAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.VerAlign.Top;
            // 
            // _radViewXYRot_180deg
            // 
            this._radViewXYRot_180deg.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this._radViewXYRot_180deg.Location = new System.Drawing.Point(225, 26);
            this._radViewXYRot_180deg.Size = new System.Drawing.Size(95, 36);
            this._radViewXYRot_180deg.TabIndex = 3;
            this._radViewXYRot_180deg.Text = "180°";
            this._radViewXYRot_180deg.CheckedChanged += new System.EventHandler(this.OnWorldRotZCheckedChanged);
            // 
            // _radViewXYRot_270deg
            // 
            this._radViewXYRot_270deg.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this._radViewXYRot_270deg.Location = new System.Drawing.Point(325, 26);
            this._radViewXYRot_270deg.Size = new System.Drawing.Size(95, 36);
            this._radViewXYRot_270deg.TabIndex = 2;
            this._radViewXYRot_270deg.Text = "270°";
            this._radViewXYRot_270deg.CheckedChanged += new System.EventHandler(this.OnWorldRotZCheckedChanged);
            // 
            // _radViewXYRot_90deg
            // 
            this._radViewXYRot_90deg.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this._radViewXYRot_90deg.Location = new System.Drawing.Point(125, 26);
            this._radViewXYRot_90deg.Size = new System.Drawing.Size(95, 36);
            this._radViewXYRot_90deg.TabIndex = 1;
            this._radViewXYRot_90deg.Text = "90°";
            this._radViewXYRot_90deg.CheckedChanged += new System.EventHandler(this.OnWorldRotZCheckedChanged);
            // 
            // _radViewXYRot_0deg
            // 
            this._radViewXYRot_0deg.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this._radViewXYRot_0deg.Location = new System.Drawing.Point(25, 26);
            this._radViewXYRot_0deg.Size = new System.Drawing.Size(95, 36);
            this._radViewXYRot_0deg.TabIndex = 0;
            this._radViewXYRot_0deg.Text = "0°";
            this._radViewXYRot_0deg.CheckedChanged += new System.EventHandler(this.OnWorldRotZCheckedChanged);
            // 
            // _btnCloseRotXYDialog
            // 
            this._btnCloseRotXYDialog.BackColor = System.Drawing.SystemColors.Control;
            this._btnCloseRotXYDialog.BackgroundImage = null;
            this._btnCloseRotXYDialog.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._btnCloseRotXYDialog.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this._btnCloseRotXYDialog.Image = ((System.Drawing.Image)(resources.GetObject("btnCloseRotXYDialog.Image")));
            this._btnCloseRotXYDialog.Location = new System.Drawing.Point(429, 18);
            this._btnCloseRotXYDialog.Size = new System.Drawing.Size(48, 46);
            this._btnCloseRotXYDialog.TabIndex = 15;
            this._btnCloseRotXYDialog.Text = "";
            this._btnCloseRotXYDialog.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.MiddleCenter;
            this._btnCloseRotXYDialog.Click += new System.EventHandler(this.OnCloseRotXYDialogClick);
            // 
            // ViewSafetyZonesGraphic
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._panDepthView);
            this.Controls.Add(this._lblLastViolation);
            this.Controls.Add(this._txtActiveTool);
            this.Controls.Add(this._lblActiveTool);
            this.Controls.Add(this._grpViewXYrotation);
            this.Controls.Add(this._panInfo);
            this.Controls.Add(this._btnZoomAll);
            this.Controls.Add(this._btnZoomOut);
            this.Controls.Add(this._btnZoomIn);
            if (this.ViolationViewEnabled)
            {
                this.Controls.Add(this._btnZoomTCP);
            }
            this.MainMenu.MenuItems.Add(this._mnuZones);
            this.MainMenu.MenuItems.Add(this._mnuViewSelect);
            this.MainMenu.MenuItems.Add(this._mnuSettings);
            this.MainMenu.MenuItems.Add(this._mnuDetails);
            this.MainMenu.MenuItems.Add(this._mnuBack);
            this.Size = new System.Drawing.Size(640, 390);
            this.Text = "Safety Tool Zones";
            if (this.ViolationViewEnabled)
            {
                this.Controls.SetChildIndex(this._btnZoomTCP, 0);
            }
            this.Controls.SetChildIndex(this._btnZoomIn, 0);
            this.Controls.SetChildIndex(this._btnZoomOut, 0);
            this.Controls.SetChildIndex(this._btnZoomAll, 0);
            this.Controls.SetChildIndex(this._panInfo, 0);
            this.Controls.SetChildIndex(this._grpViewXYrotation, 0);
            if (this.ViolationViewEnabled)
            {
                this.Controls.SetChildIndex(this._lblActiveTool, 0);
                this.Controls.SetChildIndex(this._txtActiveTool, 0);
                this.Controls.SetChildIndex(this._lblLastViolation, 0);
            }
            this.Controls.SetChildIndex(this._panDepthView, 0);
            this._panInfo.ResumeLayout(false);
            this._panDepthView.ResumeLayout(false);
            this._grpViewXYrotation.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

        #region ITpsViewActivation implementation

        /// <summary>
        /// Activates the canvas and any open details form, subscribes to SafetyViolation and
        /// refreshes the violation info at once, so violations raised while inactive are shown.
        /// Each call adds the handler again and Deactivate removes one, so the two calls should
        /// alternate; the constructor makes the first call.
        /// </summary>
        public void Activate()
        {
            try
            {
                if (_picCanvas != null)
                {
                    _picCanvas.Activate();
                }
                if (_frmSafetyZoneData != null)
                {
                   _frmSafetyZoneData.Activate();
                }
                if (_driveModuleMgr != null)
                {
                    _driveModuleMgr.SafetyViolation += OnSafetyViolation;
                    if (_driveModuleMgr.Controller != null)
                    {
                        _ctrlstate = _driveModuleMgr.Controller.CtrlStatus;
                    }
                    UpdateViolationInfo();
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(this, "Activate", e);
            }
        }

        /// <summary>
        /// Unsubscribes first so no violation arrives while the canvas and the details form are
        /// being deactivated.
        /// </summary>
        public void Deactivate()
        {
            try
            {
                if (_driveModuleMgr != null)
                {
                    _driveModuleMgr.SafetyViolation -= OnSafetyViolation;
                }
                if (_picCanvas != null)
                {
                    _picCanvas.Deactivate();
                }
                if (_frmSafetyZoneData != null)
                {
                    _frmSafetyZoneData.Deactivate();
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(this, "Deactivate", e);
            }
        }

        #endregion

        #region WorldRotZ Changed

        /// <summary>
        /// CheckedChanged fires for the radio button being unchecked as well as the one being
        /// checked; only the checked one passes the tests, the other returns early. For example,
        /// choosing 180° stores 180 in the manager and Transform and relabels the XZ item as the
        /// rear view. OnZoomAllClick hides the rotation group, so it is shown and raised again at
        /// the end to keep it open.
        /// </summary>
        private void OnWorldRotZCheckedChanged(object sender, EventArgs e)
        {
            if (sender == null)
                return;

            if (sender == this._radViewXYRot_0deg && this._radViewXYRot_0deg.Checked == true)
            {
                this._driveModuleMgr.ViewXYRotation = 0;
            }
            else if (sender == this._radViewXYRot_90deg && this._radViewXYRot_90deg.Checked == true)
            {
                this._driveModuleMgr.ViewXYRotation = 90;
            }
            else if (sender == this._radViewXYRot_180deg && this._radViewXYRot_180deg.Checked == true)
            {
                this._driveModuleMgr.ViewXYRotation = 180;
            }
            else if (sender == this._radViewXYRot_270deg && this._radViewXYRot_270deg.Checked == true)
            {
                this._driveModuleMgr.ViewXYRotation = 270;
            }
            else
                return;

            this._mnuViewXYrotation.Text = string.Format(GRM.GetString("TXT_SAFEZONE_MENU_VIEW_XY_ROT"), this._driveModuleMgr.ViewXYRotation);

            // Transform takes the angle from the manager, so the next drawing uses it.
            Transform.ViewXYRotation = this._driveModuleMgr.ViewXYRotation;
            SetViewMenuText();

            // Refits the drawing to the new rotation and, in side planes, resets the depth.
            this.OnZoomAllClick(sender, e);

            // Make panel visible
            _grpViewXYrotation.Visible = true;
            _grpViewXYrotation.BringToFront();
        }

        /// <summary>
        /// Acts as a toggle: a visible group is hidden. Otherwise the radio button for the stored
        /// angle is checked before the group is shown, and any angle other than 90, 180 or 270
        /// selects 0°. Checking a button that was not yet checked raises CheckedChanged, so
        /// OnWorldRotZCheckedChanged then stores that angle and refits the view.
        /// </summary>
        private void MnuViewXYrotationClick(object sender, EventArgs e)
        {
            if (_grpViewXYrotation.Visible == true)
            {
                HideWorldRotZPanel();
                return;
            }

            // Update radio buttons
            switch (this._driveModuleMgr.ViewXYRotation)
            {
                case 90:
                    _radViewXYRot_90deg.Checked = true;
                    break;
                case 180:
                    _radViewXYRot_180deg.Checked = true;
                    break;
                case 270:
                    _radViewXYRot_270deg.Checked = true;
                    break;
                default:
                    _radViewXYRot_0deg.Checked = true;
                    break;
            }

            // Make panel visible
            _grpViewXYrotation.Visible = true;
            _grpViewXYrotation.BringToFront();
        }

        /// <summary>
        /// Also sends the group behind the other controls, undoing the BringToFront done when it
        /// was shown.
        /// </summary>
        private void HideWorldRotZPanel()
        {
            _grpViewXYrotation.Visible = false;
            _grpViewXYrotation.SendToBack();
        }

        private void OnCloseRotXYDialogClick(object sender, EventArgs e)
        {
            HideWorldRotZPanel();
        }

        /// <summary>
        /// Relabels the four side-view items to match the XY rotation, shifting the front, right,
        /// rear and left names by one for each 90° step: the XZ item is the front view at 0, the
        /// right side at 90, the rear at 180 and the left side at 270. Any other angle leaves the
        /// captions unchanged. The second format argument is the plane name, with "-" for the R
        /// planes.
        /// </summary>
        private void SetViewMenuText()
        {
            switch (this._driveModuleMgr.ViewXYRotation)
            {
                case 0:
                    {
                        _mnuViewXZ.Text = string.Format(GRM.GetString("TXT_SAFEZONE_PLAN_FRONT_VIEW"), "XZ");
                        _mnuViewXZR.Text = string.Format(GRM.GetString("TXT_SAFEZONE_PLAN_REAR_VIEW"), "-XZ");
                        _mnuViewYZ.Text = string.Format(GRM.GetString("TXT_SAFEZONE_PLAN_RIGHT_SIDE"), "YZ");
                        _mnuViewYZR.Text = string.Format(GRM.GetString("TXT_SAFEZONE_PLAN_LEFT_SIDE"), "-YZ");
                        break;
                    }

                case 90:
                    {
                        _mnuViewXZ.Text = string.Format(GRM.GetString("TXT_SAFEZONE_PLAN_RIGHT_SIDE"), "XZ");
                        _mnuViewXZR.Text = string.Format(GRM.GetString("TXT_SAFEZONE_PLAN_LEFT_SIDE"), "-XZ");
                        _mnuViewYZ.Text = string.Format(GRM.GetString("TXT_SAFEZONE_PLAN_REAR_VIEW"), "YZ");
                        _mnuViewYZR.Text = string.Format(GRM.GetString("TXT_SAFEZONE_PLAN_FRONT_VIEW"), "-YZ");
                        break;
                    }
                case 180:
                    {
                        _mnuViewXZ.Text = string.Format(GRM.GetString("TXT_SAFEZONE_PLAN_REAR_VIEW"), "XZ");
                        _mnuViewXZR.Text = string.Format(GRM.GetString("TXT_SAFEZONE_PLAN_FRONT_VIEW"), "-XZ");
                        _mnuViewYZ.Text = string.Format(GRM.GetString("TXT_SAFEZONE_PLAN_LEFT_SIDE"), "YZ");
                        _mnuViewYZR.Text = string.Format(GRM.GetString("TXT_SAFEZONE_PLAN_RIGHT_SIDE"), "-YZ");
                        break;
                    }
                case 270:
                    {
                        _mnuViewXZ.Text = string.Format(GRM.GetString("TXT_SAFEZONE_PLAN_LEFT_SIDE"), "XZ");
                        _mnuViewXZR.Text = string.Format(GRM.GetString("TXT_SAFEZONE_PLAN_RIGHT_SIDE"), "-XZ");
                        _mnuViewYZ.Text = string.Format(GRM.GetString("TXT_SAFEZONE_PLAN_FRONT_VIEW"), "YZ");
                        _mnuViewYZR.Text = string.Format(GRM.GetString("TXT_SAFEZONE_PLAN_REAR_VIEW"), "-YZ");
                        break;
                    }
            }
            
        }

        #endregion WorldRotZ Changed
    }
}
