/*
 * Draws one safety-supervised zone as a polygon whose colour follows its live supervision state,
 * and labels it with its id and description. The public constructor copies the zone's 2D points
 * into world vertices at the zone's top height, orders them by a test on the extreme points, and
 * derives a label box from the polygon's edges. SetBrushColor and DrawPolygon override the base
 * drawing steps: they ask SafetyStatus whether the zone is violated, activated or deactivated, and
 * pick a red, yellow or green palette. DrawZoneText then fits the label into that box on screen.
 * Activate and Deactivate attach and detach a drive module manager handler that re-raises its
 * violations as SafetyStatusChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
using DRAVEVIO.Robotics.Safety;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Taf;
using TpsViewSafeMovePro;

namespace DRAVEVIO.Robotics.Drawing2D
{
    /// <summary>
    /// Holds the drawing data for a safety supervised zone
    /// </summary>
    public class DrawZone : DrawPolygons, ITpsViewActivation
    {
        /// <summary>
        /// Event to be thrown when the status of the safety zones
        /// has been changed
        /// </summary>
        public event EventHandler SafetyStatusChanged;

        #region Private fields
        
        #region Constants definitions
        /// <summary>
        /// Zone Active colors.
        /// </summary>
        private readonly Color[] _colorZoneActive =
                                                {
                                                    Color.FromArgb(255, 255, 0), // yellow
                                                    Color.FromArgb(197, 197, 0),
                                                    Color.FromArgb(255, 255, 102)
                                                };

        /// <summary>
        /// Zone Inactive colors.
        /// </summary>
        private readonly Color[] _colorZoneInactive =
                                                  {
                                                      Color.FromArgb(0, 196, 0), // green
                                                      Color.FromArgb(0, 132, 0),
                                                      Color.FromArgb(0, 244, 0)
                                                  };
        /// <summary>
        /// Zone Violated colors.
        /// </summary>
        private readonly Color[] _colorZoneViolated =
                                                  {
                                                      Color.FromArgb(252, 92, 46), // red
                                                      Color.FromArgb(198, 0, 0),
                                                      Color.FromArgb(253, 116, 77)
                                                  };
        #endregion Constants definitions

        /// <summary>
        /// Holds the value of the big screen font
        /// </summary>
        private Font _fntBigFont;

        /// <summary>
        /// Holds the value of the small screen font
        /// </summary>
        private Font _fntSmallFont;

        /// <summary>
        /// Holds the value if the zone violated signal
        /// </summary>
        private DigitalSignal _signalZoneViolated;

        /// <summary>
        /// Holds the value if the zone activated signal
        /// </summary>
        private DigitalSignal _signalZoneActivated;

        /// <summary>
        /// Holds the string format
        /// </summary>
        private StringFormat _stringFormat;
        
        #region Private size fields
        /// <summary>
        /// Holds the value of the zone label textsize - Big screen
        /// </summary>
        private SizeF _szZoneLabelBig; 

        /// <summary>
        /// Holds the value of the zone label textsize - Small screen
        /// </summary>
        private SizeF _szZoneLabelSmall;

        /// <summary>
        /// Holds the value of the zone description textsize - Big screen
        /// </summary>
        private SizeF _szZoneDescriptionBig;

        /// <summary>
        /// Holds the value of the zone description textsize - Small screen
        /// </summary>
        private SizeF _szZoneDescriptionSmall;

        #endregion Private size fields

        /// <summary>
        /// Holds the restricted zone
        /// </summary>
        private readonly SafeZone _zoneSZ;

        /// <summary>
        /// Holds the position of to zone text
        /// </summary>
        private Vector _vTextPosXYmin;

        /// <summary>
        /// Holds the position of to zone text
        /// </summary>
        private Vector _vTextPosXYmax;

        /// <summary>
        /// Holds the zone area
        /// </summary>
        private PolygonLimit _zoneArea;

        /// <summary>
        /// Holds the drive module manager
        /// </summary>
        private DriveModuleManager _driveModuleMgr;
       
        /// <summary>
        /// Flag to state if the violation state shall be displayed
        /// </summary>
        private bool _enableViolationView;
        #endregion Private fields

        /// <summary>
        /// Gets the id for this zone
        /// </summary>
        public int ZoneId { get; set; }

        /// <summary>
        /// Should the whole zone be filled
        /// </summary>
        public bool FillZone { get; set; }

        /// <summary>
        /// Gets the zone description as a string.
        /// </summary>
        public string ZoneDescription
        {
            get
            {
                try
                {
                    // The description is wrapped in parentheses so it can follow the label on one
                    // line, as in "SZ 3 (desc)". A missing zone or an empty description yields an
                    // empty string instead.
                    if (_zoneSZ != null && !String.IsNullOrEmpty(_zoneSZ.Description))
                    {
                        return String.Format("({0})", _zoneSZ.Description);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ReThrowException(this, "ZoneDescription.get", ex);
                }

                return string.Empty;
            }
        }

      /// <summary>
      /// Permanent Active.
      /// </summary>
      private bool PermanentActive { get; set; }

      /// <summary>
      /// Text Visible.
      /// </summary>
      public bool TextVisible { get; set; }

      /// <summary>
      /// Gets the safety status for this view.
      /// </summary>
      public SafetyZoneStatus SafetyStatus
      {
         get
         {
             try
             {
                 // The manager is only queried when violation view was enabled in the constructor
                 // and both a manager and a zone are present. Otherwise the zone reports
                 // Deactivated and is drawn in the green palette.
                 if (_enableViolationView && (_driveModuleMgr != null) && (_zoneSZ != null))
                 {
                     // Violation is checked first, so a zone that is both violated and supervised
                     // reports Violated rather than Activated.
                     if (_driveModuleMgr.IsZoneViolated(this.ZoneId))
                     {
                         return SafetyZoneStatus.Violated;
                     }

                     if (_driveModuleMgr.HasActiveSupervision(this.ZoneId))
                     {
                         return SafetyZoneStatus.Activated;
                     }
                 }

                 return SafetyZoneStatus.Deactivated;
             }
             catch (Exception ex)
             {
                 // Errors are handled here rather than rethrown, so a failing manager query falls
                 // back to Deactivated instead of propagating to the caller that asked for the
                 // colour.
                 ExceptionHandler.HandleException(this, "SafetyStatus.get", ex);
             }

             return SafetyZoneStatus.Deactivated;
         }
      }

      /// <summary>
      /// Gets the zone area
      /// </summary>
      public PolygonLimit ZoneArea
      {
          get { return _zoneArea;}
      }

        /// <summary>
        /// Default constructor
        /// </summary>
        private DrawZone()
        {
            try
            {
                // Dispose only drops these font references and does not dispose them.
                _fntBigFont = TpsFont.Font10b;
                _fntSmallFont = TpsFont.Font8b;
                Text = string.Empty;
                FillZone = false;
                this.PermanentActive = false;
                this.Visible = true;
                this.TextVisible = true;

                _zoneArea = new PolygonLimit();
                _zoneArea.Reset();

                // Negative sizes mark the text as not yet measured. DrawZoneText measures it on
                // the first draw, when a Graphics is available, and caches the result.
                _szZoneLabelBig = new SizeF(-1,-1);
                _szZoneDescriptionBig = new SizeF(-1,-1);

                _szZoneLabelSmall = new SizeF(-1,-1);
                _szZoneDescriptionSmall = new SizeF(-1,-1);

                _zoneSZ = null;

                // Centre alignment makes the coordinates passed to DrawString the middle of the
                // text, so DrawZoneText can place labels at the midpoint of the label box.
                _stringFormat = new StringFormat
                                    {
                                        Alignment = StringAlignment.Center,
                                        LineAlignment = StringAlignment.Center
                                    };
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DrawZone", ex);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DrawZone(DriveModuleManager driveModuleMgr, SafeZone zone, bool enableViolationView)
            : this()
        {
            try
            {
                // A null manager is accepted: SafetyStatus then reports Deactivated, and Activate
                // and Deactivate do nothing.
                _driveModuleMgr = driveModuleMgr;
                _zoneSZ = zone;
                _enableViolationView = enableViolationView;

                // The zone must not be null, because its Id, heights and points are read directly.
                // For Id 3 the label becomes "SZ 3".
                Text = string.Format("SZ {0}", zone.Id);
                this.ZoneId = zone.Id;
                this.PermanentActive = true;

                // Bottom gives the lower face height, while every world vertex below takes
                // zone.Top as its Z.
                _dblPolygonLowerHeight = zone.Bottom;

                _vtxWorldPoints = new List<Vector>(zone.Points.Count);

                // This first pass feeds each non-null point, together with its position i in
                // zone.Points, to _zoneArea, so the extreme points are known before the vertex
                // order is chosen. The explicit cast throws if an entry is not a Position2D, and
                // the catch rethrows that exception.
                for (int i=0; i<zone.Points.Count;i++)
                {
                    Position2D position2d = (Position2D) zone.Points[i];

                    if (position2d != null)
                    {
                        _zoneArea.AddLimit(i, new Vector(position2d.X, position2d.Y, zone.Top));
                    }
                }

                // Points are kept in their given order when the YMin entry's Index is above
                // XMin's, or XMax's is above YMin's; otherwise they are added in reverse. Example:
                // XMin at 0 and YMin at 1 gives 1 - 0 > 0, so the order is kept. XMin at 2, YMin
                // at 1 and XMax at 0 gives -1 and -1, so the list is reversed.
                if ((_zoneArea.YMin.Index - _zoneArea.XMin.Index > 0) ||
                    (_zoneArea.XMax.Index - _zoneArea.YMin.Index > 0))
                {
                    for (int i = 0; i < zone.Points.Count; i++)
                    {
                        Position2D position2d = (Position2D)zone.Points[i];

                        if (position2d != null)
                        {
                            _vtxWorldPoints.Add(new Vector(position2d.X, position2d.Y, zone.Top));
                        }
                    }    
                }
                else
                {
                    for (int i = zone.Points.Count - 1; i >= 0; i--)
                    {
                        Position2D position2d = (Position2D)zone.Points[i];

                        if (position2d != null)
                        {
                            _vtxWorldPoints.Add(new Vector(position2d.X, position2d.Y, zone.Top));
                        }
                    }    
                }

                // This must run after _vtxWorldPoints is filled, because the label box is derived
                // from its edges.
                CalcTextPosition();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DrawZone", ex);
            }
        }

        /// <summary>
        /// Handles violations forwarding them
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnSafetyViolation(object sender, SafetyViolationEventArgs args)
        {
            // The manager's args pass through unchanged, but the sender becomes this zone, so
            // listeners receive the zone rather than the manager.
            if (SafetyStatusChanged != null)
            {
                SafetyStatusChanged(this,args);
            }
        }

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // Each resource is disposed if present and then nulled, so a second Dispose call
                // finds nothing left to release.
                if (_signalZoneActivated != null)
                {
                    _signalZoneActivated.Dispose();
                }
                _signalZoneActivated = null;

                if (_signalZoneViolated != null)
                {
                    _signalZoneViolated.Dispose();
                }
                _signalZoneViolated = null;

                if (_stringFormat != null)
                {
                    _stringFormat.Dispose();
                }
                _stringFormat = null;

                // Only the reference is dropped. A handler added by Activate stays on the manager
                // unless Deactivate ran before Dispose, because Deactivate needs this reference to
                // remove it.
                if (_driveModuleMgr != null)
                {
                    _driveModuleMgr = null;
                }

                _fntBigFont = null;
                _fntSmallFont = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Dispose", ex);
            }

            // base.Dispose runs even when releasing the fields above failed, because that
            // exception is handled rather than rethrown.
            base.Dispose();
        }

        /// <summary>
        /// Draw the zone.
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(Graphics g)
        {
            try
            {
                // A zone with no usable points draws nothing at all, not even the base polygon.
                if (_vtxWorldPoints.Count == 0)
                {
                    return;
                }

                // Draw parent object
                base.Draw(g);

                if (this.Visible && this.TextVisible)
                {
                    // When visible with text enabled, the label is drawn in the XY plane, and in
                    // other planes only while PolygonVisible is set.
                    if ((Transform.Plane == DrawingPlane.XY) || (this.PolygonVisible))
                    {
                        // Draw id
                        DrawZoneText(g);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "Draw", ex);
            }
        }

        /// <summary>
        /// Draw a polygon
        /// </summary>
        /// <param name="g"></param>
        /// <param name="pnt"></param>
        protected override void DrawPolygon(Graphics g, Point[] pnt)
        {
            try
            {
                if (pnt.Length > 0)
                {
                    // An unfilled zone is drawn as a solid outline of width 4 in the colour
                    // SetBrushColor left in _brush. The pen keeps these settings after the call.
                    if (!this.FillZone)
                    {
                       _pen.Width = 4;
                       _pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                       _pen.Color = _brush.Color;
                       g.DrawPolygon(_pen, pnt);
                    }
                    else
                    {
                        // A filled zone uses the base polygon drawing with the current brush.
                        base.DrawPolygon(g, pnt);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DrawZonePolygon", ex);
            }
        }

        /// <summary>
        /// Set the brush color
        /// </summary>
        /// <param name="colorIndex"></param>
        protected override void SetBrushColor(int colorIndex)
        {
            try
            {
                // The status picks the palette. An unfilled outline uses the middle, darker shade
                // at index 1, while a filled zone uses colorIndex, which must be 0 to 2 because
                // each palette holds three colours. Example: a violated unfilled zone gets
                // Color.FromArgb(198, 0, 0).
                switch (this.SafetyStatus)
                {
                    case SafetyZoneStatus.Deactivated:
                        _brush.Color = !this.FillZone ? this._colorZoneInactive[1] : this._colorZoneInactive[colorIndex];
                        break;
                    case SafetyZoneStatus.Activated:
                        _brush.Color = !this.FillZone ? this._colorZoneActive[1] : this._colorZoneActive[colorIndex];
                        break;
                    case SafetyZoneStatus.Violated:
                        _brush.Color = !this.FillZone ? this._colorZoneViolated[1] : this._colorZoneViolated[colorIndex];
                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "SetBrushColor", ex);
            }
        }

        /// <summary>
        /// Draw the zone text
        /// </summary>
        /// <param name="g"></param>
        private void DrawZoneText(Graphics g)
        {
            try
            {
                if (_vtxWorldPoints.Count == 0)
                {
                    return;
                }

                // Store sizes to speed up drawing performance
                if (_szZoneLabelBig.Height<0)
                {
                    // The label and description are measured once in both fonts. A later change to
                    // Text or the description is not re-measured while the cached heights stay
                    // non-negative.
                    _szZoneLabelBig = g.MeasureString(Text, _fntBigFont);
                    _szZoneLabelSmall = g.MeasureString(Text, _fntSmallFont);
                }

                if (_szZoneDescriptionBig.Height < 0)
                {
                    _szZoneDescriptionBig = g.MeasureString(ZoneDescription, _fntBigFont);
                    _szZoneDescriptionSmall = g.MeasureString(ZoneDescription, _fntSmallFont);
                }

                Point pntMax;
                Point pntMin;

                // In the XY plane the box corners precomputed by CalcTextPosition are used. In
                // other planes the box runs from the first upper vertex to the last lower vertex.
                // The swapped min and max names do not matter, because only the difference and
                // midpoint of the two points are used.
                if (Transform.Plane == DrawingPlane.XY)
                {
                    pntMax = Transform.GetScreenPoint(_vTextPosXYmin);
                    pntMin = Transform.GetScreenPoint(_vTextPosXYmax);
                }
                else
                {
                    Vector vProj = _vtxPolygonUpper[0];
                    Vector vOrien = _vtxPolygonLower[_vtxPolygonLower.Count - 1];
                    pntMax = Transform.GetScreenPoint(vProj);
                    pntMin = Transform.GetScreenPoint(vOrien);
                }

                // Width and height can be negative, depending on corner order. The centre uses the
                // signed values, while the fit tests below use absolute values. Example: corners
                // at (10,80) and (130,20) give width 120, height -60 and centre (70,50).
                double dblWidth = pntMin.X - pntMax.X;
                double dblHeight = pntMin.Y - pntMax.Y;

                float fltX = (float)(pntMax.X + (dblWidth / 2));
                float fltY = (float)(pntMax.Y + (dblHeight / 2));

                // The text is black, which overwrites the zone colour held in _brush.
                _brush.Color = Color.Black;

                // With a non-empty measured description, four layouts are tried from largest to
                // smallest: big font on two lines, big on one line, small on two lines, small on
                // one line. The first that fits wins. Example: a 120 by 30 box with a big label of
                // 40 by 16 and a big description of 70 by 16 fails two lines (30 < 32) but fits
                // one line (120 >= 110).
                if (_szZoneDescriptionBig.Width > 0)
                {
                    if ((System.Math.Abs(dblHeight) >= (_szZoneLabelBig.Height + _szZoneDescriptionBig.Height)) &&
                        (System.Math.Abs(dblWidth) >= _szZoneLabelBig.Width) &&
                        (System.Math.Abs(dblWidth) >= _szZoneDescriptionBig.Width))
                    {
                        // The label's centre sits 2 above the box centre, and the description's
                        // centre sits its own height plus 2 below it.
                        g.DrawString(Text, _fntBigFont, _brush, fltX, fltY - 2, _stringFormat);
                        g.DrawString(ZoneDescription, _fntBigFont, _brush, fltX, fltY + 2 + _szZoneDescriptionBig.Height, _stringFormat);
                        return;
                    }
                    else if (System.Math.Abs(dblWidth) >= (_szZoneLabelBig.Width + _szZoneDescriptionBig.Width))
                    {
                        g.DrawString(string.Format("{0} {1}",Text, ZoneDescription),
                                    _fntBigFont, _brush, fltX, fltY, _stringFormat);
                        return;
                    }
                    else if ((System.Math.Abs(dblHeight) >= (_szZoneLabelSmall.Height + _szZoneDescriptionSmall.Height)) &&
                             (System.Math.Abs(dblWidth) >= _szZoneLabelSmall.Width) &&
                             (System.Math.Abs(dblWidth) >= _szZoneDescriptionSmall.Width))
                    {
                        g.DrawString(Text, _fntSmallFont, _brush, fltX, fltY - 2, _stringFormat);
                        g.DrawString(ZoneDescription, _fntSmallFont, _brush, fltX, fltY + 2 + _szZoneDescriptionSmall.Height, _stringFormat);
                        return;
                    }
                    else if (System.Math.Abs(dblWidth) >= (_szZoneLabelSmall.Width + _szZoneDescriptionSmall.Width))
                    {
                        g.DrawString(string.Format("{0} {1}", Text, ZoneDescription),
                                    _fntSmallFont, _brush, fltX, fltY, _stringFormat);
                        return;
                    }
                }

                // When no layout with the description fits, only the label is drawn. It uses the
                // big font if its width fits and the small font otherwise, even if that still
                // overflows the box.
                g.DrawString(Text, System.Math.Abs(dblWidth) >= _szZoneLabelBig.Width ? _fntBigFont : _fntSmallFont,
                             _brush, fltX, fltY, _stringFormat);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DrawZoneText", ex);
            }
        }

        /// <summary>
        /// Calulate the zone label text position
        /// </summary>
        private void CalcTextPosition()
        {
            try
            {
                // With no points, the label box is left as it was and none of the indices below
                // are computed.
                if (_vtxWorldPoints.Count == 0)
                {
                    return;
                }

                // edgeVector[i] is the edge leaving vertex i and ending at vertex i + 1, and the
                // last one wraps back to vertex 0. Every index into edgeVector below therefore
                // names the edge that starts at that vertex.
                Vector[] edgeVector = new Vector[_vtxWorldPoints.Count];

                /* Calculate vectors from each vertex point to next.
                 * The last vector will del from last to first point */
               
                // Initialize the last edge
                edgeVector[_vtxWorldPoints.Count - 1] = _vtxWorldPoints[0] - _vtxWorldPoints[_vtxWorldPoints.Count - 1];
                // While calculating find the largest distance edge along the X-axis
                double dblEdgeValueX = System.Math.Abs(edgeVector[_vtxWorldPoints.Count - 1].X);
                // The edge from the last vertex back to the first is the starting candidate.
                int intLargestXIndex = _vtxWorldPoints.Count-1;

                // The strict comparison keeps the earlier winner on ties, and the wrapping edge
                // seeded above beats every tie. intLargestXIndex ends as the start vertex of the
                // edge with the largest X extent.
                for (int i = 0; i < _vtxWorldPoints.Count-1; i++)
                {
                    edgeVector[i] = _vtxWorldPoints[i + 1] - _vtxWorldPoints[i];

                    if(System.Math.Abs(edgeVector[i].X)>dblEdgeValueX)
                    {
                        dblEdgeValueX = System.Math.Abs(edgeVector[i].X);
                        intLargestXIndex = i;
                    }
                }
            
                // Calculated largest edge index in the polygon
                int intLargestEdgeIndex = (intLargestXIndex + 1) % _vtxWorldPoints.Count;
                // Relative to the widest edge: intLargestEdgeIndex is its end vertex, this is the
                // vertex after that end, and the next index is the vertex before its start.
                int intHighestAngleVerticeIndex = (intLargestXIndex + 2) % _vtxWorldPoints.Count;
                // C# % keeps the sign of the dividend, so when intLargestXIndex is 0 this gives
                // -1, which the following step wraps to Count - 1.
                int intLowestAngleVerticeIndex = (intLargestXIndex - 1) % _vtxWorldPoints.Count;
            
                // Ensure no negative indexes
                if (intLowestAngleVerticeIndex < 0) intLowestAngleVerticeIndex += _vtxWorldPoints.Count;

                // Calculate text position
                // x - position
                _vTextPosXYmin.X = _vtxWorldPoints[intLargestXIndex].X;
                // The X corners are the two ends of the widest edge.
                _vTextPosXYmax.X = _vtxWorldPoints[intLargestEdgeIndex].X;

                // y - position
                if(edgeVector[intLowestAngleVerticeIndex].Y>0)
                {
                    // When the edge entering the widest edge rises in Y, min Y takes the lower end
                    // of the widest edge. Max Y takes the vertex after its end if the edge leaving
                    // that end changes Y less than the entering edge, otherwise the vertex before
                    // its start.
                    _vTextPosXYmin.Y = edgeVector[intLargestXIndex].Y > 0
                                               ? _vtxWorldPoints[intLargestXIndex].Y
                                               : _vtxWorldPoints[intLargestEdgeIndex].Y;
                    _vTextPosXYmax.Y = System.Math.Abs(edgeVector[intLargestEdgeIndex].Y) <
                                               System.Math.Abs(edgeVector[intLowestAngleVerticeIndex].Y)
                                               ? _vtxWorldPoints[intHighestAngleVerticeIndex].Y
                                               : _vtxWorldPoints[intLowestAngleVerticeIndex].Y;
                }
                else
                {
                    // Otherwise min Y takes the higher end of the widest edge. Example: for
                    // (0,0),(100,0),(100,50),(0,50) the widest edge is 0→1 and the entering edge
                    // 3→0 has Y -50, so min Y is 0 and max Y is 50 from vertex 2. This gives a box
                    // from (0,0) to (100,50).
                    _vTextPosXYmin.Y = edgeVector[intLargestXIndex].Y > 0
                                               ? _vtxWorldPoints[intLargestEdgeIndex].Y
                                               : _vtxWorldPoints[intLargestXIndex].Y;
                    _vTextPosXYmax.Y = System.Math.Abs(edgeVector[intLargestEdgeIndex].Y) >
                                               System.Math.Abs(edgeVector[intLowestAngleVerticeIndex].Y)
                                               ? _vtxWorldPoints[intLowestAngleVerticeIndex].Y
                                               : _vtxWorldPoints[intHighestAngleVerticeIndex].Y;
                }

                // z - position
                _vTextPosXYmin.Z = _vtxWorldPoints[0].Z;
                // Z spans the zone from its top, the height every vertex received, down to its
                // bottom.
                _vTextPosXYmax.Z = _dblPolygonLowerHeight;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "CalcTextPosition", ex);
            }
        }

        #region Implementation of ITpsViewActivation
        /// <summary>
        /// Activate an object
        /// </summary>
        public void Activate()
        {
            try
            {
                if (_driveModuleMgr != null)
                {
                    // Each call adds another handler, so two Activate calls deliver each violation
                    // twice until Deactivate has run as often. Removing a handler that was never
                    // added does nothing.
                    _driveModuleMgr.SafetyViolation += OnSafetyViolation;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Activate", ex);
            }
        }

        /// <summary>
        /// Deactivate an object
        /// </summary>
        public void Deactivate()
        {
            try
            {
                if (_driveModuleMgr != null)
                {
                    _driveModuleMgr.SafetyViolation -= OnSafetyViolation;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Deactivate", ex);
            }
        }
        #endregion Implementation of ITpsViewActivation
    }
}
