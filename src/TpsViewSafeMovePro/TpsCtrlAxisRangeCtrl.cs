using System;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Resources;

using DRAVEVIO.Robotics.Safety;

namespace TpsViewSafeMovePro
{
	/// <summary>
	/// The Tps Axis Range Control.
	/// </summary>
	public class TpsCtrlAxisRangeCtrl : TpsControl
	{        
        #region Constants
        #endregion

        #region Private Fields

		/// <summary>
		/// Member for color consts
		/// </summary>
        private readonly Color _colorForbiddenDisabled = Color.DarkGray;

		/// <summary>
		/// Member for color consts
		/// </summary>
		private readonly Color _colorAllowedDisabled = Color.Gray;

		/// <summary>
		/// Member for color consts
		/// </summary>
		private readonly Color _colorForbiddenRange = Color.Yellow;

		/// <summary>
		/// Member for color consts
		/// </summary>
        private readonly Color _colorAllowedRange = Color.DarkBlue;

		/// <summary>
		/// Check Member for Active
		/// </summary>
		private bool _bActivated = false;

		/// <summary>
		/// Current value
		/// </summary>
        private double _dblValue = 50;

		/// <summary>
		/// The max axis value.
		/// </summary>
		private double _dblMaxValue = 100;

		/// <summary>
		/// The min axis value. <see cref="Maximum"/>.
		/// </summary>
		private double _dblMinValue = 0;

		/// <summary>
		/// The max axis limit value.
		/// </summary>
		private double _dblMaxLimitValue;

		/// <summary>
		/// Min axis limit value.
		/// </summary>
		private double _dblMinLimitValue;

		/// <summary>
		/// Keeps track of the maximum value.
		/// </summary>
		private double _dblTrackingMaxValue = 0;

		/// <summary>
		/// Keeps track of the minimum value.
		/// </summary>
		private double _dblTrackingMinValue = 0;

		/// <summary>
		/// Member for inverting the safe move active zone color.
		/// </summary>
		private bool _bRangeInverted = false;

		/// <summary>
		/// Member for unit values
		/// </summary>
		private double _dblScaleFactor;

		/// <summary>
		/// Member indicating if the tracnking bars shoould be shown of not
		/// </summary>
		bool _bShowTrackingBars;

		/// <summary>
		/// Outer Panel that represents end limits for the axis
		/// </summary>
		private Panel panOuterRange;
  
		/// <summary>
		/// Panel that represents the safe move limit for the axis
		/// </summary>
		private Panel panInnerRange;

		/// <summary>
		/// Panel that represents the current axis angle. 
		/// </summary>
		private Panel panPosition;

		/// <summary>
		/// Panel that represents the current safe move limit.
		/// </summary>
		private Panel panPositionInside;

		/// <summary>
		/// The range frame which the inner range control moves in.
		/// </summary>
		private Panel panRangeFrame;

		/// <summary>
		/// Picture box that represents the minimum tracking line for the axis
		/// </summary>
		private DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox picTrackingMin;

		/// <summary>
		/// Picture box that represents the maximum tracking line for the axis
		/// </summary>
		private DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox picTrackingMax;

		private DRAVEVIO.Robotics.Tps.Windows.Forms.CheckBox chkActivated;
		private TpsLabel lblAxis;
		private TpsLabel lblValue;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
      
		#endregion
       
		#region Construction, Initialization and Disposing operations

        /// <summary>
        /// Initializes a new instance of the <see cref="TpsCtrlAxisRangeCtrl"/> class.
        /// </summary>
        private TpsCtrlAxisRangeCtrl()
		{
			// Every step runs inside one handler, so a failure in any of them is passed to
			// ExceptionHandler.ReThrowException rather than leaving the caller unaware.
			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

                // The field is set to false first so that a later Activated = true is not skipped
                // by the setter's equality check.
                _bActivated = false; // just to get setter to set true
                chkActivated.Enabled = true;
                chkActivated.Visible = true;
                base.Text = "";
                lblValue.Text = "0.00";
				_dblValue = 0;
				_dblMaxValue = 180;
				_dblMinValue = -180;
				_dblMaxLimitValue = 180;
				_dblMinLimitValue = -180;
				_dblScaleFactor = 1.0;

				// The tracking maximum starts at the bottom of the travel and the minimum at the
				// top, so the first real position replaces both.
				_dblTrackingMaxValue = _dblMinValue;
				_dblTrackingMinValue = _dblMaxValue;

				// The field starts false, so this assignment passes the setter's equality check
				// and takes effect.
				ShowTrackingBars = true;

				picTrackingMin.Visible               = false;
				picTrackingMax.Visible               = false;
				picTrackingMin.BackColor             = Color.Transparent;
                picTrackingMax.BackColor             = Color.Transparent;

				// The control is not activated yet, so this paints the disabled colors and puts
				// the position marker at value 0.
				SetRangeColors();
			}
			catch(Exception exc)
			{
                ExceptionHandler.ReThrowException(this, "TpsCtrlAxisRangeCtrl", exc);
			}
		}
        /// <summary>
        /// Initializes a new instance of the <see cref="TpsCtrlAxisRangeCtrl"/> class.
        /// </summary>
        /// <param name="name">Axis name.</param>
		public TpsCtrlAxisRangeCtrl(string name) : this()
		{
            this.Text = name;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Setting the same state again is a no-op; otherwise the checkbox, inner range, tracking
		/// bars, value label and colors all follow the new state.
		/// </summary>
		private bool Activated
		{
			set
			{
				try
				{
					if(value == _bActivated)
					{
						return;
					}

					_bActivated = value;
                    // Changing Checked raises CheckStateChanged, which sets Activated again; the
                    // equality check at the top ends that round trip.
                    chkActivated.Checked = value;
					if(value)
					{
						panInnerRange.Visible = true;
						panPosition.Left = GetValuePosition(_dblValue);
                        lblValue.Text = _dblValue.ToString("f2");
					}
					if(!_bShowTrackingBars)
					{
						picTrackingMax.Visible = false;
						picTrackingMin.Visible = false;
					}
					else
					{
						picTrackingMax.Visible = value;
						picTrackingMin.Visible = value;
					}
                    lblValue.Visible = value;
					SetRangeColors();
				}
				catch(Exception exc)
				{
                    ExceptionHandler.ReThrowException(this, "Activated.set", exc);
				}
			}
		}
        
        bool allowInside = false;
        /// <summary>
        /// Only its combination with the inverted flag matters: RangeInverted XOR !AllowInside
        /// picks which side of the limits is allowed.
        /// </summary>
        public bool AllowInside
        {
            private get { return this.allowInside; }
            set { this.allowInside = value; }
        }

        private bool RangeInverted
		{
			set
			{
				try
				{
					if(_bRangeInverted == value)
					{
						return;
					}
					_bRangeInverted = value;
					SetRangeColors();
				}
				catch(Exception exc)
				{
                    ExceptionHandler.ReThrowException(this, "RangeInverted.set", exc);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets Enabled.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				try
				{
					base.Enabled = value;
                    // The base Enabled is set first because Activated and SetRangeColors read
                    // this.Enabled to choose between active and disabled colors.
                    Activated = value;
					lblValue.Visible = value;
					chkActivated.Visible = value;
					panInnerRange.Visible = value;
					panPosition.Visible = value;
				}
				catch(Exception exc)
				{
                    ExceptionHandler.ReThrowException(this, "Enabled.set", exc);
				}
			}
		}

		/// <summary>
		/// Gets or sets the ctrl text.
		/// </summary>
		string Text
		{
			set
			{
				base.Text = value;
				lblAxis.Text = value; // because its set via base.Text = ... in tps controls
			}
		}

		/// <summary>
		/// The limit data used for setting up axis limits.
		/// </summary>
		public DRAVEVIO.Robotics.Safety.AxisLimit AxisLimit
		{
			set
			{
				try
				{
					// Sanity check
					if(null == value)
					{
						return;
					}

					// MaxLimit is set before MinLimit; each setter moves the other bound when the
					// pair would cross, so this order keeps Min <= Max.
					MaxLimit = value.UpperLimit; 
					MinLimit = value.LowerLimit; 
					// Value ignores input unless activated, so it takes effect here only when the
					// control was already active.
					this.Value = 0;
					JointId = value.JointId;
					Activated = true;

					// Initialize control
					InitRangeControl();
				}
				catch(Exception exc)
				{
                    ExceptionHandler.ReThrowException(this, "AxisLimits.set", exc);
				}
			}
		}

        /// <summary>
        /// Joint ID of linked <see cref="AxisLimit"/>.
        /// </summary>
		int jointId;
        /// <summary>
        /// Joint ID.
        /// </summary>
		public int JointId
        {
            get { return this.jointId; }
            set { this.jointId = value; }
        }
         
		/// <summary>
		/// The limit data used for setting up the axis bounds.
		/// </summary>
		public DRAVEVIO.Robotics.Safety.AxisLimit JointBound
		{
			set
			{
				// Sanity check
				if(null == value) return;

				try
				{
					// Changes under one unit are ignored by these setters, so a bound that differs
					// by less than 1 keeps its old value.
					Maximum = value.UpperLimit; 
					Minimum = value.LowerLimit; 
					ResetTracking();

					// Initialize control
					InitRangeControl();
				}
				catch(Exception exc)
				{
                    ExceptionHandler.ReThrowException(this, "JointBound.set", exc);
				}
			}
		}
		
		private double Minimum
		{
			get
			{
				return _dblMinValue;
			}
			set
			{
				try
				{
					// Differences under 1 unit are dropped; for example, moving the minimum from
					// -180 to -179.5 leaves -180.
					if(Math.Abs(_dblMinValue - value) < 1)
					{
						return;
					}
					_dblMinValue = value;
                    // If the new minimum passes the maximum, the maximum is raised to match, so
                    // the travel never has a negative width.
                    if (_dblMinValue > _dblMaxValue)
                    {
                        _dblMaxValue = value;
                    }
				}
				catch(Exception exc)
				{
                    ExceptionHandler.ReThrowException(this, "Minimum.set", exc);
				}
			}
		}
		
		private double Maximum
		{
			get
			{
				return _dblMaxValue;
			}
			set
			{
				try
				{
					if(Math.Abs(_dblMaxValue - value) < 1)
					{
						return;
					}
					_dblMaxValue = value;
					if(_dblMinValue > _dblMaxValue) 
                    {
                        _dblMinValue = value;
                    }
				}
				catch(Exception exc)
				{
                    ExceptionHandler.ReThrowException(this, "Maximum.set", exc);
				}
			}
		}

		private double MaxLimit 
		{
			set
			{
				try
				{
					if(Math.Abs(_dblMaxLimitValue - value) < 1)
					{
						return;
					}
					_dblMaxLimitValue = value;
					if(_dblMinLimitValue > _dblMaxLimitValue) 
					{
                        _dblMinLimitValue = value;
					}
				}
				catch(Exception exc)
				{
                    ExceptionHandler.ReThrowException(this, "MaxLimit.set", exc);
				}
			}
		}
		private double MinLimit 
		{
			set
			{
				try
				{
					if(Math.Abs(_dblMinLimitValue - value) < 1)
					{
						return;
					}
					_dblMinLimitValue = value;
					if(_dblMinLimitValue > _dblMaxLimitValue) 
					{
                        _dblMaxLimitValue = value;
					}
				}
				catch(Exception exc)
				{
                    ExceptionHandler.ReThrowException(this, "MinLimit.set", exc);
				}
			}
		}

		/// <summary>
		/// Gets/Sets the Value.
		/// </summary>
		public double Value 
		{
			set
			{
				try
				{
					if(!Enabled || !_bActivated)
					{
						return;
					}
					// Values beyond ±8.999e9 are taken as invalid and disable the whole control
					// instead of being drawn.
					if(value < -8.999e9 || value > 8.999e9)
					{
						Enabled = false;
						return;
					}
					// A new value outside the range, or a step under 0.02, is ignored, but the
					// slider color is still refreshed.
					if(!_bActivated || Math.Abs(_dblValue - value) < 0.02 || value > _dblMaxValue || value < _dblMinValue)
					{
						UpdatePositionSlider();
						return;
					}
                    _dblValue = value;
					panPosition.Left = GetValuePosition(_dblValue);
                    lblValue.Text = _dblValue.ToString("f2");
					UpdatePositionSlider();
				}
				catch(Exception exc)
				{
					ExceptionHandler.ReThrowException(this, "Value.set", exc);
				}
			}
		}

		/// <summary>
		/// Resets the value for the tracking pictures.
		/// </summary>
		public void ResetTracking()
		{
			_dblTrackingMaxValue = Minimum;
			_dblTrackingMinValue = Maximum;
		}

		/// <summary>
		/// Gets/Sets TrackingMaxValue.
		/// </summary>
		public double TrackingMaxValue
		{
			set
			{
				try
				{
					// Changes under one unit are ignored, and the stored maximum only grows; a
					// smaller input never lowers it.
					if(Math.Abs(_dblTrackingMaxValue - value) < 1)
					{
						return;
					}

					if(value > _dblTrackingMaxValue)
					{
						_dblTrackingMaxValue = value;
					}

					// Check bounds
					if(_dblTrackingMaxValue < _dblMinValue || _dblTrackingMaxValue > _dblMaxValue)
					{
						_dblTrackingMaxValue = _dblMaxValue;
					}

					if(_bShowTrackingBars)
					{
						picTrackingMax.Visible = true;
						picTrackingMax.Left = PixelPosition(_dblTrackingMaxValue) - picTrackingMax.Width / 2;
					} 
				}
				catch(Exception exc)
				{
                    ExceptionHandler.ReThrowException(this, "TrackingMaxValue.set", exc);
				}
			}
            get
            {
                return _dblTrackingMaxValue;
            }
		}

		/// <summary>
		/// Gets/Sets TrackingMinValue.
		/// </summary>
		public double TrackingMinValue
		{
			set
			{
				try
				{
					// Sanity checks
					if(Math.Abs(_dblTrackingMinValue - value) < 1)
					{
						return;
					}

					// The stored minimum only shrinks. Afterwards it is clamped to the travel on
					// both sides.
					if(value < _dblTrackingMinValue)
					{
						_dblTrackingMinValue = value;
					}

					// Check bounds
					if(_dblTrackingMinValue > _dblMaxValue)
					{
						_dblTrackingMinValue = _dblMaxValue;
					}
					else if(_dblTrackingMinValue < _dblMinValue)
					{
						_dblTrackingMinValue = _dblMinValue;
					}

					// Calculate and show object
					if(_bShowTrackingBars)
					{
						picTrackingMin.Visible = true;
						// don't get outside range
						picTrackingMin.Left = PixelPosition(_dblTrackingMinValue) - picTrackingMin.Width / 2;
					}
				}
				catch(Exception exc)
				{
                    ExceptionHandler.ReThrowException(this, "TrackingMinValue.set", exc);
				}
			}
            get
            {
                return _dblTrackingMinValue;
            }
		}

		/// <summary>
		/// Gets/Sets ShowTrackingBars.
		/// </summary>
		public bool ShowTrackingBars
		{
			get
			{
				return _bShowTrackingBars;
			}

			set
			{
				try
				{
					// Sanity checks
					if(_bShowTrackingBars == value)
					{
						return;
					}

					_bShowTrackingBars = value;

					// and show/hide picBoxes accordingly
					picTrackingMax.Visible = (_bActivated) ? value : false;
					picTrackingMin.Visible = (_bActivated) ? value : false;
					if(value)
					{
						picTrackingMin.Left = PixelPosition(_dblTrackingMinValue) - picTrackingMin.Width / 2;
						picTrackingMax.Left = PixelPosition(_dblTrackingMaxValue) - picTrackingMax.Width / 2;
					}
				}
				catch(Exception exc)
				{
                    ExceptionHandler.ReThrowException(this, "ShowTrackingBars.set", exc);
				}
			}
		}
		
		/// <summary>
		/// Indicates whether a safety or motion violation
		/// has occured.
		/// </summary>
		public bool IsViolated
		{
			get
			{
				// Red is set only by UpdatePositionSlider, so a hidden or disabled control never
				// reports a violation.
				return (this.Visible && this.Enabled && this.panPositionInside.BackColor == Color.Red);
			}
		}

		#endregion
		
		#region Event Handler
		
		private void chkEnabled_CheckStateChanged(object sender, EventArgs e)
		{
			try
			{
				Activated = chkActivated.Checked;
			}
			catch(Exception exc)
			{
                ExceptionHandler.HandleException(this, "chkEnabled_CheckStateChanged", exc);
			}
		}
		
		private void lblAxis_Click(object sender, EventArgs e)
		{
			try
			{
				// Change control state
				Activated = !_bActivated;
			}
			catch(Exception exc)
			{
                ExceptionHandler.HandleException(this, "lblAxis_Click", exc);
			}
		}
		
		#endregion

		#region Public Method

		/// <summary>
		/// Updates the position slider color according to the limits.
		/// </summary>
		public void UpdatePositionSlider()
		{
			try
			{
				if(this.Enabled && _bActivated)
				{
					// True when the inside of [min, max] limits is allowed. A position outside is
					// red. The bounds themselves count as allowed.
					if(_bRangeInverted ^ !AllowInside)
					{
						if(_dblValue < _dblMinLimitValue || _dblValue > _dblMaxLimitValue)
						{
							panPositionInside.BackColor = Color.Red;
						}
						else
						{
							panPositionInside.BackColor = Color.LimeGreen;
						}
					}
					else
					{
						// The allowed region is outside the limits, and this time the bounds
						// themselves count as allowed.
						if(_dblValue <= _dblMinLimitValue || _dblValue >= _dblMaxLimitValue)
						{
							panPositionInside.BackColor = Color.LimeGreen;
						}
						else
						{
							panPositionInside.BackColor = Color.Red;
						}
					}
				}
				else
				{
					this.panPositionInside.BackColor = Color.Silver;
				}
			}
			catch(Exception exc)
			{
                ExceptionHandler.HandleException(this, "UpdatePositionSlider", exc);
			}
		}
		
		#endregion
		
		#region Private Method

		/// <summary>
		/// Sets the range colors according to the control state.
		/// </summary>
		private void SetRangeColors()
		{
			try
			{
				// This is the same XOR rule as in UpdatePositionSlider, so the bar colors and the
				// slider color always agree on which side is forbidden.
				bool bInverted = (_bRangeInverted ^ !AllowInside);
				if(this.Enabled && _bActivated)
				{
					panOuterRange.BackColor = (bInverted) ? _colorForbiddenRange : _colorAllowedRange;
					panInnerRange.BackColor = (bInverted) ? _colorAllowedRange : _colorForbiddenRange;
					UpdatePositionSlider();
				}
				else
				{
					panOuterRange.BackColor = (bInverted) ? _colorForbiddenDisabled : _colorAllowedDisabled;
					panInnerRange.BackColor = (bInverted) ? _colorAllowedDisabled : _colorForbiddenDisabled;
					panPositionInside.BackColor = Color.DimGray;
					// The label is reset so that it does not show a stale or huge number when the
					// control is re-enabled.
					lblValue.Text = "0.00"; // to avoid 1e?? when enabling a SafeMove zone!
					panPosition.Left = GetValuePosition(0);
				}
			}
			catch(Exception exc)
			{
                ExceptionHandler.ReThrowException(this, "SetRangeColors", exc);
			}
		}
		
		/// <summary>
		/// Seting up initial control from internal values.
		/// </summary>
		private void InitRangeControl()
		{
			try
			{
				// Percent of total range
				_dblScaleFactor = panOuterRange.Width / (_dblMaxValue - _dblMinValue);

				// Internal range set up
				if(_dblMinLimitValue < _dblMinValue)
				{
					_dblMinLimitValue = _dblMinValue;
				}
				if(_dblMaxLimitValue > _dblMaxValue)
				{
					_dblMaxLimitValue = _dblMaxValue;
				}
				// Range width calculate
				int intRangeWidth = (int)Math.Round((_dblMaxLimitValue - _dblMinLimitValue) * _dblScaleFactor);
				// The safe limits are clamped into the travel first, so the inner bar fits inside
				// the outer one.
				if(intRangeWidth < 0)
				{
					intRangeWidth = 1;
				}

				// Range position calculate
				int intPosition = (int)((_dblMinLimitValue - _dblMinValue) * _dblScaleFactor);
				if(intPosition < 0)
				{
					intPosition = 0;
				}

				// not off the panel drawn on
				if(intPosition + intRangeWidth > panOuterRange.Width)
				{
					intRangeWidth = panOuterRange.Width - intPosition;
				}

				// Move inner range to specified location
				panInnerRange.Location = new Point(intPosition, 0);
				panInnerRange.Size = new Size(intRangeWidth, panOuterRange.Height);

				// Indicates the position 
				panPosition.Left = GetValuePosition(_dblValue);

				// Display position of the min and max tracker value
				picTrackingMin.Left = PixelPosition(_dblTrackingMinValue) - picTrackingMin.Width / 2;
				picTrackingMax.Left = PixelPosition(_dblTrackingMaxValue) - picTrackingMax.Width / 2;

				// Set value text
				lblValue.Text = _dblValue.ToString("f2");

				// This runs last so that the colors use the geometry just computed.
				SetRangeColors();
			}
			catch(Exception exc)
			{
                ExceptionHandler.ReThrowException(this, "InitializeRanges", exc);
			}
		}
				
		/// <summary>
		/// Gets the panel position on view based on where the panel value
		/// In PanRange.
		/// </summary>
		/// <param name="value">
		/// The value to get.</param>
		/// <returns>The valid panel position.</returns>
		private int GetValuePosition(double value)
		{
			int intPosition = 0;
			try
			{
				intPosition = PixelPosition(value) - panPosition.Width / 2;
				return  (intPosition < panOuterRange.Left) ? panOuterRange.Left : intPosition;
			}
			catch(Exception exc)
			{
                ExceptionHandler.ReThrowException(this, "GetValuePosition", exc);
                return 0;
			}
		}

		/// <summary>
		/// Converts a value into view pixel position.
		/// </summary>
		/// <param name="value">Value to converts.</param>
		/// <returns>The pixel position.</returns>
		private int PixelPosition(double value)
		{
			try
			{
				if(value < _dblMinValue)
				{
					value = _dblMinValue;
				}
				if(value > _dblMaxValue)
				{
					value = _dblMaxValue;
				}

				// The offset is measured from the minimum. With -180..180, a value of 0 maps to
				// frame.Left + 180 * scale.
				return panRangeFrame.Left + Convert.ToInt32((value - _dblMinValue) * _dblScaleFactor);
			}
			catch(Exception exc)
			{
                ExceptionHandler.ReThrowException(this, "PixelPosition", exc);
                return 0;
			}
		}
		#endregion

		#region Clean Up operations
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(IsDisposed)
			{
				return;
			}

			try
			{
				if(disposing)
				{
					//
					// Required by Control designer
					//
					if (components != null) 
					{
						components.Dispose();
					}
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		#endregion

		#region Tps methods

		/// <summary>
		/// Called when Tps window is resized.
		/// </summary>
		/// <param name="e">
		/// A <see cref="System.EventArgs"/> that contains the event data.
		/// </param>
		protected override void OnResize(EventArgs e)
		{
			try
			{
				base.OnResize(e);
				
                // control size has changed, (re)set it here.
                int height = base.ClientSize.Height - this.picTrackingMin.Size.Height - 4;
                // 130 px of width is kept for the checkbox, the axis label and the value label.
                this.panRangeFrame.Size = new Size(base.ClientSize.Width - 130, height);
                this.panOuterRange.Width = this.panRangeFrame.Width - 2;
                this.panOuterRange.Height = this.panRangeFrame.Height - 2;
				// The bars inside actual area row
                this.panInnerRange.Location = this.panOuterRange.Location;
                this.panInnerRange.Size     = this.panOuterRange.Size;

                this.lblValue.Left = base.ClientSize.Width - this.lblValue.Width - 2;
                this.panPosition.Height = this.panRangeFrame.Height + 2;
                this.panPositionInside.Height = this.panPosition.Height - 2;

				// Resizing rescales every pixel mapping, so the range, marker and trackers are
				// recomputed here.
				InitRangeControl();
			}
			catch(Exception exc)
			{
                ExceptionHandler.HandleException(this, "OnResize", exc);
			}
		}
		
		#endregion
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TpsCtrlAxisRangeCtrl));
			this.lblAxis = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
			this.chkActivated = new DRAVEVIO.Robotics.Tps.Windows.Forms.CheckBox();
			this.lblValue = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
			this.panOuterRange = new System.Windows.Forms.Panel();
			this.panInnerRange = new System.Windows.Forms.Panel();
			this.panPosition = new System.Windows.Forms.Panel();
			this.panPositionInside = new System.Windows.Forms.Panel();
			this.picTrackingMin = new DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox();
			this.picTrackingMax = new DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox();
			this.panRangeFrame = new System.Windows.Forms.Panel();
			this.panOuterRange.SuspendLayout();
			this.panPosition.SuspendLayout();
			this.panRangeFrame.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblAxis
			// 
			this.lblAxis.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
			this.lblAxis.Location = new System.Drawing.Point(35, 7);
			this.lblAxis.Size = new System.Drawing.Size(40, 24);
			this.lblAxis.TabIndex = 6;
			this.lblAxis.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
			this.lblAxis.Title = "J1";
			this.lblAxis.Click += new System.EventHandler(this.lblAxis_Click);
			// 
			// chkActivated
			// 
			this.chkActivated.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
			this.chkActivated.Location = new System.Drawing.Point(3, 4);
			this.chkActivated.Size = new System.Drawing.Size(28, 28);
			this.chkActivated.TabIndex = 5;
			this.chkActivated.Text = "";
			this.chkActivated.CheckStateChanged += new System.EventHandler(this.chkEnabled_CheckStateChanged);
			// 
			// lblValue
			// 
			this.lblValue.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
			this.lblValue.Location = new System.Drawing.Point(560, 11);
			this.lblValue.Size = new System.Drawing.Size(80, 18);
			this.lblValue.TabIndex = 7;
			this.lblValue.TextAlignment = System.Drawing.ContentAlignment.TopRight;
			this.lblValue.Title = "-10000.2";
			this.lblValue.WordWrap = true;
			// 
			// panOuterRange
			// 
			this.panOuterRange.Controls.Add(this.panInnerRange);
			this.panOuterRange.Location = new System.Drawing.Point(1, 1);
			this.panOuterRange.Name = "panOuterRange";
			this.panOuterRange.Size = new System.Drawing.Size(498, 21);
			// 
			// panInnerRange
			// 
			this.panInnerRange.BackColor = System.Drawing.Color.DarkBlue;
			this.panInnerRange.Location = new System.Drawing.Point(0, 0);
			this.panInnerRange.Name = "panInnerRange";
			this.panInnerRange.Size = new System.Drawing.Size(498, 21);
			// 
			// panPosition
			// 
			this.panPosition.BackColor = System.Drawing.Color.Black;
			this.panPosition.Controls.Add(this.panPositionInside);
			this.panPosition.Location = new System.Drawing.Point(221, 8);
			this.panPosition.Name = "panPosition";
			this.panPosition.Size = new System.Drawing.Size(20, 25);
			// 
			// panPositionInside
			// 
			this.panPositionInside.BackColor = System.Drawing.Color.Lime;
			this.panPositionInside.Location = new System.Drawing.Point(1, 1);
			this.panPositionInside.Name = "panPositionInside";
			this.panPositionInside.Size = new System.Drawing.Size(18, 23);
			// 
			// picTrackingMin
			// 
			this.picTrackingMin.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
			this.picTrackingMin.Image = ((System.Drawing.Image)(resources.GetObject("picTrackingMin.Image")));
			this.picTrackingMin.Location = new System.Drawing.Point(60, 0);
			this.picTrackingMin.Size = new System.Drawing.Size(12, 8);
			this.picTrackingMin.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			this.picTrackingMin.TabIndex = 8;
			// 
			// picTrackingMax
			// 
			this.picTrackingMax.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
			this.picTrackingMax.Image = ((System.Drawing.Image)(resources.GetObject("picTrackingMax.Image")));
			this.picTrackingMax.Location = new System.Drawing.Point(500, 0);
			this.picTrackingMax.Size = new System.Drawing.Size(12, 8);
			this.picTrackingMax.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			this.picTrackingMax.TabIndex = 9;
			// 
			// panRangeFrame
			// 
			this.panRangeFrame.BackColor = System.Drawing.Color.Black;
			this.panRangeFrame.Controls.Add(this.panOuterRange);
			this.panRangeFrame.Location = new System.Drawing.Point(60, 9);
			this.panRangeFrame.Name = "panRangeFrame";
			this.panRangeFrame.Size = new System.Drawing.Size(500, 23);
			// 
			// TpsCtrlAxisRangeCtrl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.picTrackingMax);
			this.Controls.Add(this.picTrackingMin);
			this.Controls.Add(this.panPosition);
			this.Controls.Add(this.chkActivated);
			this.Controls.Add(this.panRangeFrame);
			this.Controls.Add(this.lblAxis);
			this.Controls.Add(this.lblValue);
			this.Size = new System.Drawing.Size(640, 34);
			this.panOuterRange.ResumeLayout(false);
			this.panPosition.ResumeLayout(false);
			this.panRangeFrame.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
