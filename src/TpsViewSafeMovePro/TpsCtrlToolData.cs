/*
 * Shows one tool's frame and safety geometries, read-only, on a teach-pendant panel. Assigning
 * Tool stores it and at once calls ShowToolData. That method writes the translation with two
 * decimals and the quaternion with five, using invariant culture, then rebuilds the geometry list
 * with one numbered row per geometry. The parameterless constructor runs InitializeComponent, then
 * InitializeText, then ClearDataView; the Tool-taking constructor chains to it before it assigns
 * the tool. Clicking a row pops up that row's characteristics text together with its type text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;


using DRAVEVIO.Robotics.Safety;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.Tps.Resources;

using ListView = DRAVEVIO.Robotics.Tps.Windows.Forms.ListView;
using ListViewItem = DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem;
using ColumnHeader = DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader;
using GroupBox = DRAVEVIO.Robotics.Tps.Windows.Forms.GroupBox;
using SortOrder = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder;



namespace TpsViewSafeMovePro
{
    /// <summary>
    /// Tool Data control
    /// </summary>
    public class TpsCtrlToolData : TpsControl
    {
        #region Variables

        /// <summary>
        /// Each row holds three cells: ID, type and characteristics; OnToolGeometriesClick reads
        /// cells 1 and 2 by position.
        /// </summary>
        private ListView _lsvToolGeometries;
        private ColumnHeader _colId;
        private ColumnHeader _colType;
        private ColumnHeader _colCharacteristics;
        private GroupBox _grpToolData;
        private GroupBox _grpToolGeometry;
        private TpsLabel _txtTrans_Z;
        private TpsLabel _txtTrans_Y;
        private TpsLabel _txtTrans_X;
        private TpsLabel _lblTrans_Z;
        private TpsLabel _lblTrans_X;
        private TpsLabel _lblTrans_Y;
        private TpsLabel _txtQuaternion4;
        private TpsLabel _txtQuaternion3;
        private TpsLabel _txtQuaternion2;
        private TpsLabel _txtQuaternion1;
        private TpsLabel _lblQuaternion1;
        private TpsLabel _lblQuaternion2;
        private TpsLabel _lblQuaternion4;
        private TpsLabel _lblQuaternion3;

        /// <summary>
        /// Disposed in Dispose only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer _components;

        // the tool
        private Tool _tool;

        #endregion // Variables

        #region Constructors

        public TpsCtrlToolData()
            : base()
        {
            // An exception from any of the three steps goes to ReThrowException with the
            // constructor's name as context.
            try
            {
                // Standard initializing method for a Visual C# control
                InitializeComponent();

                // This must follow InitializeComponent, because it writes to column headers, group
                // boxes and labels that are only created there.
                InitializeText();

                // Leaves every value field and the geometry list empty until a tool is assigned.
                ClearDataView();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "TpsCtrlToolData", ex);
            }
        }

        public TpsCtrlToolData(Tool tool)
            : this()
        {
            // The setter calls ShowToolData, which works here because the chained constructor has
            // already created the child controls.
            this.Tool = tool;
        }

        #endregion

        /// <summary>
        /// Initializes strings for translations.
        /// </summary>
        private void InitializeText()
        {
            // initialize text
            // ---------------
            _colId.Text = GRM.GetString("TXT_ID");
            _colType.Text = GRM.GetString("TXT_TYPE");
            _colCharacteristics.Text = GRM.GetString("TXT_CHARACTERISTICS");

            _grpToolData.Title = GRM.GetString("TXT_TOOLDATA_GRP_DATA");
            _grpToolGeometry.Title = GRM.GetString("TXT_TOOLDATA_GRP_GEOMETRIES");

            // Each caption is the translated word followed by its index, so the four labels differ
            // only in the trailing 1 to 4.
            this._lblQuaternion1.Text = string.Format("{0} 1", GRM.GetString("TXT_TOOLDATA_QUATERNION"));
            this._lblQuaternion2.Text = string.Format("{0} 2", GRM.GetString("TXT_TOOLDATA_QUATERNION"));
            this._lblQuaternion3.Text = string.Format("{0} 3", GRM.GetString("TXT_TOOLDATA_QUATERNION"));
            this._lblQuaternion4.Text = string.Format("{0} 4", GRM.GetString("TXT_TOOLDATA_QUATERNION"));
        }

        #region Public Properties

        /// <summary>
        /// Sets or gets the Tool of the Tool Data Control.
        /// </summary>
        public Tool Tool
        {
            get { return this._tool; }
            set
            {
                try
                {
                    // The tool is stored before ShowToolData runs because that method reads _tool.
                    // A null value fails at the first Frame access and goes to ReThrowException.
                    this._tool = value;
                    this.ShowToolData();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ReThrowException(this, "Tool.set", ex);
                }
            }
        }

        /// <summary>
        /// gets the name of the tool
        /// </summary>
        public string ToolName
        {
            get
            {
                try
                {
                    // For example, Id 3 gives the translated tool word followed by " 3".
                    return string.Format("{0} {1}", GRM.GetString("TXT_TOOL"), this._tool.Id);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(this, "ToolName.get", ex);
                }
                // Reached only after HandleException, for example when _tool is null; it returns
                // the translated word without an Id.
                return GRM.GetString("TXT_TOOL");
            }
        }

        #endregion


        #region Private Functions

        /// <summary>
        /// Clears the data in the data view.
        /// </summary>
        private void ClearDataView()
        {
            // Unlike ShowToolData, failures here are handled and not rethrown, so the constructor
            // carries on.
            try
            {
                _lsvToolGeometries.Items.Clear();

                this._txtTrans_X.Text = string.Empty;
                this._txtTrans_Y.Text = string.Empty;
                this._txtTrans_Z.Text = string.Empty;

                this._txtQuaternion1.Text = string.Empty;
                this._txtQuaternion2.Text = string.Empty;
                this._txtQuaternion3.Text = string.Empty;
                this._txtQuaternion4.Text = string.Empty;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "ClearDataView", ex);
            }
        }

        /// <summary>
        /// Displays the tool data.
        /// </summary>
        private void ShowToolData()
        {
            try
            {
                // "F2" with invariant culture always prints a dot as the decimal separator,
                // whatever the pendant's language; 12.3456 becomes "12.35".
                this._txtTrans_X.Text = this._tool.Frame.Trans.X.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
                this._txtTrans_Y.Text = this._tool.Frame.Trans.Y.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
                this._txtTrans_Z.Text = this._tool.Frame.Trans.Z.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);

                // Quaternion parts get five decimals, so 0.7071068 shows as "0.70711".
                this._txtQuaternion1.Text = this._tool.Frame.Rot.Q1.ToString("F5", System.Globalization.CultureInfo.InvariantCulture);
                this._txtQuaternion2.Text = this._tool.Frame.Rot.Q2.ToString("F5", System.Globalization.CultureInfo.InvariantCulture);
                this._txtQuaternion3.Text = this._tool.Frame.Rot.Q3.ToString("F5", System.Globalization.CultureInfo.InvariantCulture);
                this._txtQuaternion4.Text = this._tool.Frame.Rot.Q4.ToString("F5", System.Globalization.CultureInfo.InvariantCulture);

                // Old rows are cleared first so that assigning a new tool replaces the list
                // instead of adding to it.
                _lsvToolGeometries.Items.Clear();

                // Row IDs count from 1 in enumeration order; they are positions in the list, not
                // identifiers stored in the geometry.
                int i = 1;
                foreach (IGeometry geometry in _tool.Geometries)
                {
                    ListViewItem lvi = new ListViewItem(i.ToString());
                    i++;

                    // Center, Start, End and Pose are inserted through their own string
                    // formatting. A geometry that is none of the three types gets a row with only
                    // its ID.
                    if (geometry is GeometrySphere)
                    {
                        lvi.SubItems.Add(GRM.GetString("TXT_SPHERE"));
                        lvi.SubItems.Add(string.Format("{0}: {1}, {2}: {3}", GRM.GetString("TXT_RADIUS"), ((GeometrySphere)geometry).Radius.ToString("F2", System.Globalization.CultureInfo.InvariantCulture), GRM.GetString("TXT_CENTER"), ((GeometrySphere)geometry).Center));
                    }
                    else if (geometry is GeometryCapsule)
                    {
                        lvi.SubItems.Add(GRM.GetString("TXT_CAPSULE"));
                        lvi.SubItems.Add(string.Format("{0}: {1}, {2}: {3}, {4}: {5}", GRM.GetString("TXT_RADIUS"), ((GeometryCapsule)geometry).Radius.ToString("F2", System.Globalization.CultureInfo.InvariantCulture), GRM.GetString("TXT_START"), ((GeometryCapsule)geometry).Start, GRM.GetString("TXT_END"), ((GeometryCapsule)geometry).End));

                    }
                    else if (geometry is GeometryLozenge)
                    {
                        lvi.SubItems.Add(GRM.GetString("TXT_LOZENGE"));
                        lvi.SubItems.Add(string.Format("{0}: {1}, {2}: {3}", GRM.GetString("TXT_RADIUS"), ((GeometryLozenge)geometry).Radius.ToString("F2", System.Globalization.CultureInfo.InvariantCulture), GRM.GetString("TXT_POSE"), ((GeometryLozenge)geometry).Pose));
                    }
                    // Every geometry adds a row, whether or not its type was recognised.
                    _lsvToolGeometries.Items.Add(lvi);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "ShowToolData", ex);
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the TpsControl and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Skipping an already disposed control keeps repeated Dispose calls from touching
            // released children.
            if (!this.IsDisposed)
            {
                try
                {
                    // Managed cleanup runs only on an explicit dispose. base.Dispose sits in
                    // finally, so it still runs if clearing the list throws.
                    if (disposing)
                    {
                        _lsvToolGeometries.Items.Clear();
                        _tool = null;

                        if (_components != null)
                            _components.Dispose();
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }
        #endregion // Private Functions

        #region Other

        /// <summary>
        /// Builds the layout: translation fields in the left column of the data group, quaternion
        /// fields in the right column, and the list in the geometry group. Column and group
        /// captions set here are overwritten by InitializeText.
        /// </summary>
        private void InitializeComponent()
        {
            this._lsvToolGeometries = new ListView();
            this._colId = new ColumnHeader();
            this._colType = new ColumnHeader();
            this._colCharacteristics = new ColumnHeader();
            this._grpToolData = new GroupBox();
            this._grpToolGeometry = new GroupBox();
            this._txtQuaternion4 = new TpsLabel();
            this._txtQuaternion3 = new TpsLabel();
            this._txtQuaternion2 = new TpsLabel();
            this._txtQuaternion1 = new TpsLabel();
            this._lblQuaternion1 = new TpsLabel();
            this._lblQuaternion2 = new TpsLabel();
            this._lblQuaternion4 = new TpsLabel();
            this._lblQuaternion3 = new TpsLabel();
            this._txtTrans_Z = new TpsLabel();
            this._txtTrans_Y = new TpsLabel();
            this._txtTrans_X = new TpsLabel();
            this._lblTrans_Z = new TpsLabel();
            this._lblTrans_X = new TpsLabel();
            this._lblTrans_Y = new TpsLabel();
            this._grpToolData.SuspendLayout();
            this._grpToolGeometry.SuspendLayout();
            this.SuspendLayout();
            // 
            // _lsvToolGeometries
            // 
            this._lsvToolGeometries.Columns.Add(this._colId);
            this._lsvToolGeometries.Columns.Add(this._colType);
            this._lsvToolGeometries.Columns.Add(this._colCharacteristics);
            this._lsvToolGeometries.Font = TpsFont.Font10b;
            this._lsvToolGeometries.HeaderStyle = ColumnHeaderStyle.Clickable;
            this._lsvToolGeometries.ItemHeigth = 25;
            this._lsvToolGeometries.Location = new System.Drawing.Point(17, 19);
            this._lsvToolGeometries.SelectionEnabledOverScrollbuttons = false;
            this._lsvToolGeometries.Scrollable = true;
            this._lsvToolGeometries.Size = new System.Drawing.Size(562, 106);
            this._lsvToolGeometries.Sorting = SortOrder.None;
            this._lsvToolGeometries.TabIndex = 0;
            this._lsvToolGeometries.TopItemIndex = 0;
            this._lsvToolGeometries.View = View.Details;
            this._lsvToolGeometries.Click += new EventHandler(this.OnToolGeometriesClick);
            // 
            // colId
            // 
            this._colId.HeaderSorter = null;
            this._colId.Text = "";
            this._colId.TextAlign = HorizontalAlignment.Center;
            this._colId.Width = 30;
            // 
            // colType
            // 
            this._colType.HeaderSorter = null;
            this._colType.Text = "";
            this._colType.TextAlign = HorizontalAlignment.Left;
            this._colType.Width = 70;
            // 
            // colCharacteristics
            // 
            this._colCharacteristics.HeaderSorter = null;
            this._colCharacteristics.Text = "";
            this._colCharacteristics.TextAlign = HorizontalAlignment.Left;
            this._colCharacteristics.Width = 462;
            // 
            // _grpToolData
            // 
            this._grpToolData.Controls.Add(this._txtTrans_Z);
            this._grpToolData.Controls.Add(this._txtTrans_Y);
            this._grpToolData.Controls.Add(this._txtTrans_X);
            this._grpToolData.Controls.Add(this._lblTrans_Z);
            this._grpToolData.Controls.Add(this._lblTrans_X);
            this._grpToolData.Controls.Add(this._lblTrans_Y);
            this._grpToolData.Controls.Add(this._txtQuaternion4);
            this._grpToolData.Controls.Add(this._txtQuaternion3);
            this._grpToolData.Controls.Add(this._txtQuaternion2);
            this._grpToolData.Controls.Add(this._txtQuaternion1);
            this._grpToolData.Controls.Add(this._lblQuaternion1);
            this._grpToolData.Controls.Add(this._lblQuaternion2);
            this._grpToolData.Controls.Add(this._lblQuaternion4);
            this._grpToolData.Controls.Add(this._lblQuaternion3);
            this._grpToolData.HorizontalAlign = HorAlign.Left;
            this._grpToolData.LineStyle = LineStyle.Single;
            this._grpToolData.Location = new System.Drawing.Point(16, 1);
            this._grpToolData.Name = "_grpToolData";
            this._grpToolData.Size = new System.Drawing.Size(596, 127);
            this._grpToolData.Title = "Tool data";
            this._grpToolData.VerticalAlign = VerAlign.Middle;
            // 
            // _grpToolGeometry
            // 
            this._grpToolGeometry.Controls.Add(this._lsvToolGeometries);
            this._grpToolGeometry.HorizontalAlign = HorAlign.Left;
            this._grpToolGeometry.LineStyle = LineStyle.Single;
            this._grpToolGeometry.Location = new System.Drawing.Point(16, 129);
            this._grpToolGeometry.Name = "_grpToolGeometry";
            this._grpToolGeometry.Size = new System.Drawing.Size(596, 133);
            this._grpToolGeometry.Title = "Tool positions";
            this._grpToolGeometry.VerticalAlign = VerAlign.Middle;
            // 
            // _txtQuaternion4
            // 
            this._txtQuaternion4.BackColor = System.Drawing.Color.Gainsboro;
            this._txtQuaternion4.Font = TpsFont.Font10b;
            this._txtQuaternion4.Location = new System.Drawing.Point(472, 100);
            this._txtQuaternion4.Size = new System.Drawing.Size(100, 20);
            this._txtQuaternion4.TabIndex = 18;
            this._txtQuaternion4.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this._txtQuaternion4.Title = "1.00000";
            // 
            // _txtQuaternion3
            // 
            this._txtQuaternion3.BackColor = System.Drawing.Color.Gainsboro;
            this._txtQuaternion3.Font = TpsFont.Font10b;
            this._txtQuaternion3.Location = new System.Drawing.Point(472, 74);
            this._txtQuaternion3.Size = new System.Drawing.Size(100, 20);
            this._txtQuaternion3.TabIndex = 17;
            this._txtQuaternion3.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this._txtQuaternion3.Title = "1.00000";
            // 
            // _txtQuaternion2
            // 
            this._txtQuaternion2.BackColor = System.Drawing.Color.Gainsboro;
            this._txtQuaternion2.Font = TpsFont.Font10b;
            this._txtQuaternion2.Location = new System.Drawing.Point(472, 48);
            this._txtQuaternion2.Size = new System.Drawing.Size(100, 20);
            this._txtQuaternion2.TabIndex = 16;
            this._txtQuaternion2.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this._txtQuaternion2.Title = "1.00000";
            // 
            // _txtQuaternion1
            // 
            this._txtQuaternion1.BackColor = System.Drawing.Color.Gainsboro;
            this._txtQuaternion1.Font = TpsFont.Font10b;
            this._txtQuaternion1.Location = new System.Drawing.Point(472, 22);
            this._txtQuaternion1.Size = new System.Drawing.Size(100, 20);
            this._txtQuaternion1.TabIndex = 15;
            this._txtQuaternion1.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this._txtQuaternion1.Title = "1.00000";
            // 
            // _lblQuaternion1
            // 
            this._lblQuaternion1.Font = TpsFont.Font10b;
            this._lblQuaternion1.Location = new System.Drawing.Point(350, 22);
            this._lblQuaternion1.Size = new System.Drawing.Size(120, 20);
            this._lblQuaternion1.TabIndex = 11;
            this._lblQuaternion1.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblQuaternion1.Title = "Quaternion 1";
            // 
            // _lblQuaternion2
            // 
            this._lblQuaternion2.Font = TpsFont.Font10b;
            this._lblQuaternion2.Location = new System.Drawing.Point(350, 48);
            this._lblQuaternion2.Size = new System.Drawing.Size(120, 20);
            this._lblQuaternion2.TabIndex = 12;
            this._lblQuaternion2.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblQuaternion2.Title = "Quaternion 2";
            // 
            // _lblQuaternion4
            // 
            this._lblQuaternion4.Font = TpsFont.Font10b;
            this._lblQuaternion4.Location = new System.Drawing.Point(350, 100);
            this._lblQuaternion4.Size = new System.Drawing.Size(120, 20);
            this._lblQuaternion4.TabIndex = 14;
            this._lblQuaternion4.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblQuaternion4.Title = "Quaternion 4";
            // 
            // _lblQuaternion3
            // 
            this._lblQuaternion3.Font = TpsFont.Font10b;
            this._lblQuaternion3.Location = new System.Drawing.Point(350, 74);
            this._lblQuaternion3.Size = new System.Drawing.Size(120, 20);
            this._lblQuaternion3.TabIndex = 13;
            this._lblQuaternion3.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblQuaternion3.Title = "Quaternion 3";
            // 
            // _txtTrans_Z
            // 
            this._txtTrans_Z.BackColor = System.Drawing.Color.Gainsboro;
            this._txtTrans_Z.Font = TpsFont.Font10b;
            this._txtTrans_Z.Location = new System.Drawing.Point(144, 74);
            this._txtTrans_Z.Size = new System.Drawing.Size(100, 20);
            this._txtTrans_Z.TabIndex = 24;
            this._txtTrans_Z.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this._txtTrans_Z.Title = "1.00000";
            // 
            // _txtTrans_Y
            // 
            this._txtTrans_Y.BackColor = System.Drawing.Color.Gainsboro;
            this._txtTrans_Y.Font = TpsFont.Font10b;
            this._txtTrans_Y.Location = new System.Drawing.Point(144, 48);
            this._txtTrans_Y.Size = new System.Drawing.Size(100, 20);
            this._txtTrans_Y.TabIndex = 23;
            this._txtTrans_Y.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this._txtTrans_Y.Title = "1.00000";
            // 
            // _txtTrans_X
            // 
            this._txtTrans_X.BackColor = System.Drawing.Color.Gainsboro;
            this._txtTrans_X.Font = TpsFont.Font10b;
            this._txtTrans_X.Location = new System.Drawing.Point(144, 22);
            this._txtTrans_X.Size = new System.Drawing.Size(100, 20);
            this._txtTrans_X.TabIndex = 22;
            this._txtTrans_X.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            this._txtTrans_X.Title = "1.00000";
            // 
            // _lblTrans_Z
            // 
            this._lblTrans_Z.Font = TpsFont.Font10b;
            this._lblTrans_Z.Location = new System.Drawing.Point(18, 74);
            this._lblTrans_Z.Size = new System.Drawing.Size(80, 20);
            this._lblTrans_Z.TabIndex = 21;
            this._lblTrans_Z.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblTrans_Z.Title = "Z [mm]";
            // 
            // _lblTrans_X
            // 
            this._lblTrans_X.Font = TpsFont.Font10b;
            this._lblTrans_X.Location = new System.Drawing.Point(18, 22);
            this._lblTrans_X.Size = new System.Drawing.Size(80, 20);
            this._lblTrans_X.TabIndex = 19;
            this._lblTrans_X.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblTrans_X.Title = "X [mm]";
            // 
            // _lblTrans_Y
            // 
            this._lblTrans_Y.Font = TpsFont.Font10b;
            this._lblTrans_Y.Location = new System.Drawing.Point(18, 48);
            this._lblTrans_Y.Size = new System.Drawing.Size(80, 20);
            this._lblTrans_Y.TabIndex = 20;
            this._lblTrans_Y.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this._lblTrans_Y.Title = "Y [mm]";
            // 
            // TpsCtrlToolData
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this._grpToolGeometry);
            this.Controls.Add(this._grpToolData);
            this.Size = new System.Drawing.Size(628, 267);
            this._grpToolData.ResumeLayout(false);
            this._grpToolGeometry.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the full characteristics text of the clicked row, which may be cut off in the
        /// narrow column.
        /// </summary>
        private void OnToolGeometriesClick(object sender, EventArgs e)
        {
            // A row needs at least three cells. Rows for unrecognised geometry types have only the
            // ID cell, so clicking them does nothing.
            if (_lsvToolGeometries != null && _lsvToolGeometries.SelectedItem != null &&
                _lsvToolGeometries.SelectedItem.SubItems.Count >= 3)
            {
                // Passes the characteristics cell and the type cell of the selected row, with an
                // information icon and a single OK button.
                GTPUMessageBox.Show(null, null, _lsvToolGeometries.SelectedItem.SubItems[2].Text,
                    _lsvToolGeometries.SelectedItem.SubItems[1].Text, MessageBoxIcon.Asterisk, MessageBoxButtons.OK);
            }
        }

        #endregion // Other
    }
}
