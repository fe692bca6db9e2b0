/*
 * Draws, on a 2D view of the workspace, the TCP at the last safety violation and, when that
 * violation was of type SSV, an outline of the first violating tool volume: a lozenge, a sphere or
 * a capsule. The constructor and every SafetyViolation event from the DriveModuleManager run
 * InitSsv and then Recalc. InitSsv builds the volume's surface as local point sets in the _pnt
 * fields. Recalc moves those points into world coordinates in the _vtx fields, using the flange
 * pose at violation time and the volume's base frame. On each paint, Draw projects the world
 * points through Transform. Recalc can only transform what InitSsv has built, so InitSsv must run
 * first, and without CurrentTool nothing is built or drawn.
 */
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Calc;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.Drawing2D;
using DRAVEVIO.Robotics.GTPU.Windows.Forms;
using DRAVEVIO.Robotics.Safety;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TpsViewSafeMovePro;

namespace DRAVEVIO.Robotics.Drawing2D
{
    /// <summary>
    /// Draws the tool TCP and the safe speed volume that caused the last safety violation.
    /// </summary>
    public sealed class DrawTool : DrawBaseObj
    {
        #region Constants

        #region Static Members

        /// <summary>
        /// Number of meridian arcs in each quarter of a corner sphere. It is also the number of
        /// points in the violation star, so changing it changes the star's shape too.
        /// </summary>
        const int CORNERSTEPS = 10;    // Gives the number of steps in a corner, Max 10

        /// <summary>
        /// Number of arcs along each straight side, and also the number of points on every arc,
        /// including the corner arcs.
        /// </summary>
        const int SIDESTEPS = 20;    // Gives the number of steps on a side, Max 20

        /// <summary>
        /// Not read by any code in this class.
        /// </summary>
        const int ANGLESTEPS = 20;    // Gives the number of steps in an angle, Max 20

        /// <summary>
        /// Base TCP marker size in drawing units. Draw multiplies it by Transform.ScaleFactor and
        /// caps the result at 30 pixels.
        /// </summary>
        const int TOOLRADIUS = 25;    // The radius of the tool.
        #endregion
        #endregion Constants

        #region Protected / private data

        #region Safe Speed Volumes
        /// <summary>
        /// Corners of the face at local Z = +radius, as a closed 5-point ring whose last point
        /// repeats the first. It is only built when both width and height are non-zero.
        /// </summary>
        private Vector[] _pntSsvFront;
        /// <summary>
        /// Same ring as the front face, but at local Z = -radius.
        /// </summary>
        private Vector[] _pntSsvBack;
        private System.Collections.Generic.List<Vector[]> _pntSsvPosX; //List of arrays that represents an XZ circle.
        private System.Collections.Generic.List<Vector[]> _pntSsvNegX; //List of arrays that represents an XZ circle.
        private System.Collections.Generic.List<Vector[]> _pntSsvPosY; //List of arrays that represents an YZ circle.
        private System.Collections.Generic.List<Vector[]> _pntSsvNegY; //List of arrays that represents an YZ circle.
        /// <summary>
        /// Meridian arcs of the quarter sphere at the (+X, +Y) corner. Q2, Q3 and Q4 mirror it into
        /// the (+X, -Y), (-X, -Y) and (-X, +Y) corners.
        /// </summary>
        private System.Collections.Generic.List<Vector[]> _pntSsvQ1;
        private System.Collections.Generic.List<Vector[]> _pntSsvQ2;
        private System.Collections.Generic.List<Vector[]> _pntSsvQ3;
        private System.Collections.Generic.List<Vector[]> _pntSsvQ4;

        /// <summary>
        /// World-space copies of the matching _pnt fields. InitSsv allocates them with the same
        /// shapes, Recalc fills them, and Draw reads them.
        /// </summary>
        private Vector[] _vtxSsvFront;
        private Vector[] _vtxSsvBack;
        private System.Collections.Generic.List<Vector[]> _vtxSsvPosX;
        private System.Collections.Generic.List<Vector[]> _vtxSsvNegX;
        private System.Collections.Generic.List<Vector[]> _vtxSsvPosY;
        private System.Collections.Generic.List<Vector[]> _vtxSsvNegY;
        private System.Collections.Generic.List<Vector[]> _vtxSsvQ1;
        private System.Collections.Generic.List<Vector[]> _vtxSsvQ2;
        private System.Collections.Generic.List<Vector[]> _vtxSsvQ3;
        private System.Collections.Generic.List<Vector[]> _vtxSsvQ4;
        /// <summary>
        /// World position of the volume frame's origin. Draw centres the volume name on it.
        /// </summary>
        private Vector _vtxCenter;
        #endregion
        /// <summary>
        /// Source of the violation data, the flange pose and the TCP. The constructor subscribes to
        /// its SafetyViolation event and Dispose unsubscribes.
        /// </summary>
        private readonly DriveModuleManager _driveModuleMgr;
        /// <summary>
        /// World TCP recorded for the last violation, set by Recalc.
        /// </summary>
        private Vector _vtxTCP;
        /// <summary>
        /// Unit-radius star outline built once by InitViolationSymbol. DrawViolation scales it and
        /// places it at the TCP.
        /// </summary>
        private PointD[] _pntViolation;

        /// <summary>
        /// Tool whose Geometries list is indexed by the violating SSV ids.
        /// </summary>
        private Safety.Tool _currentTool;
        private bool _showFlangeLines = false;
        private bool _showCollisionSpheres = false;
        private bool _showText = false;
        private bool _showSSV = false;
        private SizeF _sizeText = new SizeF(-1f, -1f);
        /// <summary>
        /// Pose of the violating volume relative to the flange. It stays null when no supported
        /// geometry is found, and Recalc then uses the flange pose alone.
        /// </summary>
        private Frame? _ssvBaseFrame = null;
        #endregion

        #region Constructor(s) / Destructor(s)
        /// <summary>
        /// Constructor used.
        /// </summary>
        private DrawTool()
            : base()
        {
            // Shared setup: text and SSV drawing start enabled, and the star shape is built before
            // anything can call Draw.
            try
            {
                ShowText = true;
                ShowToolSSVs = true;

                InitViolationSymbol();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DrawTool", ex);
            }
        }

        /// <summary>
        /// The manager must not be null, because it is dereferenced right away.
        /// </summary>
        public DrawTool(DriveModuleManager driveModuleMgr)
            : this()
        {
            try
            {
                _driveModuleMgr = driveModuleMgr;
                // Subscribing before the first build means later violations rebuild the volume
                // through OnSafetyViolation.
                _driveModuleMgr.SafetyViolation += OnSafetyViolation;

                // CurrentTool is set before InitSsv because GetViolatingSsvGeometry returns null,
                // and nothing gets built, while no tool is set.
                if (_driveModuleMgr.ActiveTool != null)
                {
                    //update tool geometry
                    CurrentTool = _driveModuleMgr.ActiveTool;
                }
                // Builds the local geometry first; Recalc then only transforms what exists.
                InitSsv();
                Recalc();
            }                                            
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DrawTool", ex);
            }
        }

        /// <summary>
        /// When true, Draw adds a green line from the flange point to the TCP.
        /// </summary>
        public bool ShowFlangeLines
        {
            get { return _showFlangeLines; }
            set { _showFlangeLines = value; }
        }

        /// <summary>
        /// CurrentTool used.
        /// </summary>
        public Safety.Tool CurrentTool
        {
            get 
            { 
                return _currentTool; 
            }
            // Only stores the tool. The volume is not rebuilt here; that happens in InitSsv, which
            // runs in the constructor and on each SafetyViolation event.
            set 
            {
                try
                {
                    _currentTool = value;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ReThrowException(this, "CurrentTool.set", ex);
                }
            }
        }

        /// <summary>
        /// TCP used.
        /// </summary>
        public Vector TCP
        {
            // Returns the value computed by the last Recalc. Before any successful Recalc it holds
            // the struct default.
            get
            {
                return _vtxTCP;
            }
        }

        /// <summary>
        /// ShowText used.
        /// </summary>
        public bool ShowText
        {
            get
            {
                return _showText;
            }
            set
            {
                _showText = value;
            }
        }

        /// <summary>
        /// ShowToolSSVs used.
        /// </summary>
        public bool ShowToolSSVs
        {
            // When false, Draw still shows the TCP marker but skips the whole volume outline and
            // its name.
            get
            {
                return _showSSV;
            }
            set
            {
                _showSSV = value;
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Override of Draw used.
        /// </summary>
        /// <param name="g">The parameter g.</param>
        public override void Draw(Graphics g)
        {
            try
            {
                // Nothing is drawn without a tool or without a supported last violation.
                if (CurrentTool != null && _driveModuleMgr.HasSupportedLastViolation())
                {
                    //calculate TCP point radimus
                    float radius = (float)(TOOLRADIUS * Transform.ScaleFactor);
                    // Cap the marker so that zooming in does not grow it past 30 pixels. For
                    // example, a ScaleFactor of 0.2 gives 25 × 0.2 = 5, so circleRadius becomes 7
                    // and tcpRadius becomes 10.
                    if (radius > 30)
                        radius = 30;
                    
                    if (radius < 1) // Do not print anything at all if the TCP radius is 0.
                        return;

                    // The star gets 1.5 times the base size and the crosshair arms get twice it.
                    int circleRadius = (int)(1.5 * radius);
                    int tcpRadius = (int)(2 * radius);

                    bool violation = false;
                    
                    // The violation flag is only true for SSV violations. It picks the star marker
                    // at the TCP and enables the volume outline below.
                    violation = (_driveModuleMgr.LastViolatedSupervisionStatus.LastSafetyViolation.LastViolationType == SupervisionType.SSV);
                    // The flange point is only used for the optional flange line. In the XY plane
                    // the TCP is always drawn; in other planes only when base.IsVisible accepts
                    // it.
                    Point flangePoint = Transform.GetScreenPoint(new Vector(_driveModuleMgr.LastViolatedSupervisionStatus.GetFlangePosition()));

                    //if EntireXY is  selected or visible draw TCP sphere
                    if (Transform.Plane == DrawingPlane.XY || (Transform.Plane != DrawingPlane.XY && base.IsVisible(_vtxTCP)))
                    {
                        Point p0 = Transform.GetScreenPoint(_vtxTCP);

                        //draw Violation
                        if (violation)
                        {
                            // The star is drawn first so that the black crosshair, when present,
                            // lies on top of it.
                            DrawViolation(g, p0, circleRadius);

                            // The crosshair over the star only appears once the marker is large
                            // enough to leave room for it.
                            if (radius > 11)
                            {
                                _pen.Color = Color.Black;
                                _pen.Width = 1;
                                _pen.DashStyle = DashStyle.Solid;
                                g.DrawLine(_pen,
                                            p0.X - tcpRadius,
                                            p0.Y,
                                            p0.X + tcpRadius,
                                            p0.Y);

                                g.DrawLine(_pen,
                                            p0.X,
                                            p0.Y + tcpRadius,
                                            p0.X,
                                            p0.Y - tcpRadius);
                            }
                        }
                        else
                        {
                            // Without an SSV violation the TCP is shown only as a thicker pink
                            // crosshair.
                            _pen.Color = Color.DeepPink;
                            _pen.Width = 2;
                            _pen.DashStyle = DashStyle.Solid;
                            g.DrawLine(_pen,
                                        p0.X - tcpRadius,
                                        p0.Y,
                                        p0.X + tcpRadius,
                                        p0.Y);
                            
                            g.DrawLine(_pen,
                                        p0.X,
                                        p0.Y + tcpRadius,
                                        p0.X,
                                        p0.Y - tcpRadius);
                        }

                        // The label is skipped for very small markers, where it would swamp the
                        // symbol.
                        if (ShowText && radius >= 3)
                        {
                            _brush.Color = Color.Black;
                            g.DrawString(" TCP",
                                            TpsFont.Font10b,
                                            _brush,
                                            p0.X + 5,
                                            p0.Y + 5);
                        }

                        // The green line ends at the projected TCP p0, so it is only drawn when
                        // the TCP itself is drawn.
                        if (ShowFlangeLines)
                        {
                            _pen.Color = Color.ForestGreen;
                            _pen.Width = 1.0f;
                            g.DrawLine(_pen,
                                         flangePoint.X,
                                         flangePoint.Y,
                                         p0.X,
                                         p0.Y);
                        }
                    }

                    if (violation)
                    {
                        // Outside the XY plane, visibility is judged only by the four
                        // corner-quarter lists. A lozenge without rounded corners (radius 0) has
                        // none of them, so it is never drawn there.
                        if ((Transform.Plane == DrawingPlane.XY ||
                                (Transform.Plane != DrawingPlane.XY &&
                                ((_vtxSsvQ1 != null && IsVisible(_vtxSsvQ1)) ||
                                (_vtxSsvQ2 != null && IsVisible(_vtxSsvQ2)) ||
                                (_vtxSsvQ3 != null && IsVisible(_vtxSsvQ3)) ||
                                (_vtxSsvQ4 != null && IsVisible(_vtxSsvQ4))))))
                        {
                            // Stays null when there are no faces or when the plane has no rule in
                            // GetPointsOnTop. The filled top face is then skipped.
                            Point[] pFront = null;

                            if (ShowToolSSVs)
                            {
                                //Calculate the polygons that is "on top" in the current plane between front and back Speed.
                                if (_vtxSsvBack != null && _vtxSsvFront != null)
                                {
                                    // Picks which of the two faces is nearer the viewer in this
                                    // plane. That face is filled last, so it hides the arcs behind
                                    // it.
                                    Vector[] vtxHigher = GetPointsOnTop(Transform.Plane, _vtxSsvBack, _vtxSsvFront);
                                    if (vtxHigher != null)
                                    {
                                        // GetPointsOnTop returns one of its two arguments by
                                        // reference, so an identity comparison tells which face
                                        // was picked.
                                        Vector[] lower = (vtxHigher == _vtxSsvBack) ? _vtxSsvFront : _vtxSsvBack;
                                        pFront = Transform.GetScreenPoints(vtxHigher);
                                        if (pFront != null)
                                        {
                                            Point[] pLower = Transform.GetScreenPoints(lower);
                                            _pen.Color = Color.Gray;
                                            _pen.Width = 1;
                                            // The hidden face is drawn first, as a plain gray
                                            // outline.
                                            g.DrawLines(_pen, pLower);

                                            //draw Height
                                            for (int i = 0; i < pLower.Length && i < pFront.Length; i++)
                                            {
                                                // Joins matching corners of the two faces. All five
                                                // ring points are joined, so the first corner gets
                                                // its edge twice.
                                                g.DrawLines(_pen, new Point[] { pLower[i], pFront[i] });
                                            }
                                        }
                                    }
                                }

                                // Steel-blue arcs: the half-cylinders along the sides, then the
                                // corner quarter-spheres.
                                _pen.Color = Color.SteelBlue;
                                _pen.Width = 1;
                                // Each side list holds SIDESTEPS arcs, matching the loop bound. A
                                // null list, such as on a sphere, is skipped.
                                for (int i = 0; i < SIDESTEPS; i++)
                                {
                                    if (_vtxSsvPosX != null)
                                    {
                                        Point[] pPosX = Transform.GetScreenPoints(_vtxSsvPosX[i]);
                                        g.DrawLines(_pen, pPosX);
                                    }
                                    if (_vtxSsvPosY != null)
                                    {
                                        Point[] pPosY = Transform.GetScreenPoints(_vtxSsvPosY[i]);
                                        g.DrawLines(_pen, pPosY);
                                    }
                                    if (_vtxSsvNegX != null)
                                    {
                                        Point[] pNegX = Transform.GetScreenPoints(_vtxSsvNegX[i]);
                                        g.DrawLines(_pen, pNegX);
                                    }
                                    if (_vtxSsvNegY != null)
                                    {
                                        Point[] pNegY = Transform.GetScreenPoints(_vtxSsvNegY[i]);
                                        g.DrawLines(_pen, pNegY);
                                    }
                                }

                                // Each corner list holds CORNERSTEPS arcs of SIDESTEPS points
                                // each, as InitSsv builds them.
                                for (int i = 0; i < CORNERSTEPS; i++)
                                {
                                    if (_vtxSsvQ1 != null)
                                    {
                                        Point[] pQ1 = Transform.GetScreenPoints(_vtxSsvQ1[i]);
                                        g.DrawLines(_pen, pQ1);
                                    }
                                    if (_vtxSsvQ2 != null)
                                    {
                                        Point[] pQ2 = Transform.GetScreenPoints(_vtxSsvQ2[i]);
                                        g.DrawLines(_pen, pQ2);
                                    }
                                    if (_vtxSsvQ3 != null)
                                    {
                                        Point[] pQ3 = Transform.GetScreenPoints(_vtxSsvQ3[i]);
                                        g.DrawLines(_pen, pQ3);
                                    }
                                    if (_vtxSsvQ4 != null)
                                    {
                                        Point[] pQ4 = Transform.GetScreenPoints(_vtxSsvQ4[i]);
                                        g.DrawLines(_pen, pQ4);
                                    }
                                }

                                // The top face is filled after the arcs so that it covers the arc
                                // segments behind it, and then outlined in thicker gray.
                                if (pFront != null)
                                {
                                    _brush.Color = Color.WhiteSmoke;
                                    g.FillPolygon(_brush, pFront);
                                    _pen.Color = Color.Gray;
                                    _pen.Width = 2;
                                    g.DrawLines(_pen, pFront);
                                }

                                // The name is centred on the projected volume origin by half its
                                // measured size. With no violating geometry the name is empty.
                                if (ShowText)
                                {
                                    _brush.Color = Color.Black;
                                    Point pCenter = Transform.GetScreenPoint(_vtxCenter);
                                    string ssvName = GetViolatingSsvName();
                                    SizeF sizeText = g.MeasureString(ssvName, TpsFont.Font10b);
                                    g.DrawString(ssvName,
                                                TpsFont.Font10b,
                                                _brush,
                                                pCenter.X - (sizeText.Width / 2),
                                                pCenter.Y - (sizeText.Height / 2));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "Draw", ex);
            }
        } 

        /// <summary>
        /// Checks if any point is visible in view.
        /// </summary>
        /// <param name="array">The list to check.</param>
        /// <returns>true if visible.</returns>
        private bool IsVisible(Vector[] array)
        {
            // A null array counts as not visible. Otherwise one visible point is enough.
            if (array == null)
            {
                return false;
            }

            foreach (Vector v in array)
            {
                if (base.IsVisible(v))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Overload for the arc lists. It returns true as soon as any non-null arc has a visible
        /// point.
        /// </summary>
        private bool IsVisible(System.Collections.Generic.List<Vector[]> list)
        {
            if (list == null)
            {
                return false;
            }

            foreach (Vector[] v in list)
            {
                if (v != null && IsVisible(v))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns v1 or v2 itself, not a copy. Ties and null or empty arrays favour v2. Planes
        /// without a rule here return null.
        /// </summary>
        private Vector[] GetPointsOnTop(DrawingPlane drawingPlane, Vector[] v1, Vector[] v2)
        {
            Vector[] higher = null;

            // For example, in XY with back face max Z = -50 and front face max Z = 50, the front
            // face is returned because it has the larger Z.
            if (drawingPlane == DrawingPlane.XY)
            {
                higher = (GetHighestValue(XYZType.Z, v1) > GetHighestValue(XYZType.Z, v2)) ? v1 : v2;
            }
            else if (drawingPlane == DrawingPlane.XZ)
            {
                // In XZ the face reaching the lower Y wins. In the XZR plane further down it is
                // the higher Y.
                higher = (GetLowestValue(XYZType.Y, v1) < GetLowestValue(XYZType.Y, v2)) ? v1 : v2;

            }
            else if (drawingPlane == DrawingPlane.YZ)
            {
                higher = (GetHighestValue(XYZType.X, v1) > GetHighestValue(XYZType.X, v2)) ? v1 : v2;
            }
            else if (drawingPlane == DrawingPlane.XZR)
            {
                higher = (GetHighestValue(XYZType.Y, v1) > GetHighestValue(XYZType.Y, v2)) ? v1 : v2;
            }
            else if (drawingPlane == DrawingPlane.YZR)
            {
                higher = (GetLowestValue(XYZType.X, v1) < GetLowestValue(XYZType.X, v2)) ? v1 : v2;
            }

            // Null when drawingPlane matched none of the five cases.
            return higher;
        }
        private enum XYZType
        {
            X, Y, Z
        }

        /// <summary>
        /// Largest X, Y or Z over the array. An empty or null array returns double.MinValue, so it
        /// loses every comparison in GetPointsOnTop.
        /// </summary>
        private double GetHighestValue(XYZType type, Vector[] array)
        {
            // The loop below would give the same result, so this early return only makes the empty
            // case explicit.
            if (array == null || array.Length == 0)
            {
                return double.MinValue;
            }

            double val = double.MinValue;

            if (type == XYZType.X)
            {
                foreach (Vector v in array)
                {
                    if (v.X > val)
                    {
                        val = v.X;
                    }
                }
            }
            else if (type == XYZType.Y)
            {
                foreach (Vector v in array)
                {
                    if (v.Y > val)
                    {
                        val = v.Y;
                    }
                }
            }
            else if (type == XYZType.Z)
            {
                foreach (Vector v in array)
                {
                    if (v.Z > val)
                    {
                        val = v.Z;
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Smallest X or Y over the array. For Z there is no branch, so the result stays
        /// double.MaxValue. An empty or null array also returns double.MaxValue, so it loses every
        /// "&lt;" comparison.
        /// </summary>
        private double GetLowestValue(XYZType type, Vector[] array)
        {
            if (array == null || array.Length == 0)
            {
                return double.MaxValue;
            }

            double val = double.MaxValue;

            if (type == XYZType.X)
            {
                foreach (Vector v in array)
                {
                    if (v.X < val)
                    {
                        val = v.X;
                    }
                }
            }
            else if (type == XYZType.Y)
            {
                foreach (Vector v in array)
                {
                    if (v.Y < val)
                    {
                        val = v.Y;
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Override of SetLimits used.
        /// </summary>
        public override void SetLimits()
        {
            // Limits come from the flange position combined with the tool frame's translation, and
            // only while a supported violation exists.
            try
            {
                if (CurrentTool != null && _driveModuleMgr.HasSupportedLastViolation())
                {
                    Transform.SetViewLimits(Frame.Multiply(new Frame(_driveModuleMgr.LastViolatedSupervisionStatus.GetFlangePosition()), CurrentTool.Frame.Trans));
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "SetLimits", ex);
            }
        }

        /// <summary>
        /// Builds 10 points spaced 2π/CORNERSTEPS = 36° apart, starting at -π/2. Even points lie on
        /// the unit circle and odd points at 1/2.3 ≈ 0.43 of it, which gives a 5-pointed star.
        /// </summary>
        private void InitViolationSymbol()
        {
            try
            {
                _pntViolation = new PointD[CORNERSTEPS];

                // Starting at -π/2 gives Y = -1 for point 0. With screen Y pointing down, the
                // first tip points straight up.
                double angle = -(Math.PI / 2);
                for (int i = 0; i < _pntViolation.Length; i++)
                {
                    if (i % 2 == 0)
                    {
                        _pntViolation[i].X = Math.Cos(angle);
                        _pntViolation[i].Y = Math.Sin(angle);
                    }
                    else
                    {
                        _pntViolation[i].X = Math.Cos(angle) / 2.3;
                        _pntViolation[i].Y = Math.Sin(angle) / 2.3;
                    }
                    // After CORNERSTEPS steps the angle has turned once around the circle, so the
                    // polygon closes on its start.
                    angle = angle + ((2 * Math.PI) / CORNERSTEPS);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "InitViolationSymbol", ex);
            }
        }

        /// <summary>
        /// Scales the unit star from InitViolationSymbol to radius pixels around midPnt, fills it
        /// salmon and outlines it in black.
        /// </summary>
        private void DrawViolation(Graphics g, Point midPnt, int radius)
        {
            try
            {
                Point[] points = new Point[CORNERSTEPS];

                // Small stars are enlarged. For example, radius 7 gives r = 10.5, while radius 12
                // stays 12.
                double r = ((radius < CORNERSTEPS) ? (radius * 1.5) : (radius));
                for (int i = 0; i < points.Length; i++)
                {
                    points[i].X = midPnt.X + (int)(_pntViolation[i].X * r);
                    points[i].Y = midPnt.Y + (int)(_pntViolation[i].Y * r);
                }

                // The outline is drawn after the fill so that it stays visible.
                _brush.Color = Color.DarkSalmon;
                g.FillPolygon(_brush, points);

                _pen.Color = Color.Black;
                _pen.Width = 2;

                g.DrawPolygon(_pen, points);
            }
            catch (Exception ex)
            {
                // Drawing errors go to HandleException rather than ReThrowException, as in the
                // event handler and Dispose.
                ExceptionHandler.HandleException(this, "DrawViolation", ex);
            }
        }

        /// <summary>
        /// Runs on every violation reported by the manager, so the outline follows the newest
        /// violation.
        /// </summary>
        private void OnSafetyViolation(object sender, SafetyViolationEventArgs args)
        {
            try
            {
                // Order matters: InitSsv replaces the local point sets and the base frame, then
                // Recalc maps them into world space.
                InitSsv();
                Recalc();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "OnSafetyViolation", ex);
            }
        }

        /// <summary>
        /// Rebuilds the local geometry of the violating volume. The lozenge is a rectangle of width
        /// along local X and height along local Y, swept by a sphere of radius: two flat faces at Z
        /// = ±radius, half-cylinder arcs along the four sides and quarter-spheres at the four
        /// corners. A sphere has zero width and height, so only the corners are built, all at the
        /// origin.
        /// </summary>
        private void InitSsv()
        {
            // With no status, or a violation that is not SSV, the previous geometry is kept as it
            // is.
            if (_driveModuleMgr.LastViolatedSupervisionStatus != null)
            {
                if (_driveModuleMgr.LastViolatedSupervisionStatus.LastSafetyViolation.LastViolationType == SupervisionType.SSV)
                {
                    // Everything is cleared first, so parts that this geometry type does not need
                    // stay null and Draw and Recalc skip them.
                    _ssvBaseFrame = null;
                    _pntSsvFront = null;
                    _pntSsvBack = null;
                    _pntSsvNegX = null;
                    _pntSsvNegY = null;
                    _pntSsvPosX = null;
                    _pntSsvPosY = null;
                    _pntSsvQ1 = null;
                    _pntSsvQ2 = null;
                    _pntSsvQ3 = null;
                    _pntSsvQ4 = null;

                    _vtxSsvFront = null;
                    _vtxSsvBack = null;
                    _vtxSsvNegX = null;
                    _vtxSsvNegY = null;
                    _vtxSsvPosX = null;
                    _vtxSsvPosY = null;
                    _vtxSsvQ1 = null;
                    _vtxSsvQ2 = null;
                    _vtxSsvQ3 = null;
                    _vtxSsvQ4 = null;

                    // Must run before any transform, because Recalc applies this frame to every
                    // local point.
                    InitSsvBaseFrame();

                    double height = 0, width = 0, radius = 0;
                    // Returns false when no violating geometry is found or its type is unknown.
                    // All arrays then stay null and only the TCP is drawn.
                    bool result = GetGeometryDimensions(ref height, ref width, ref radius);
                    if (result)
                    {
                        // Flat faces only exist for a lozenge. A capsule has zero height and a
                        // sphere has zero width.
                        if (width != 0 && height != 0)
                        {
                            // For example, width 200, height 100 and radius 50 give corners (±100,
                            // ±50, 50). The fifth point repeats the first so that DrawLines closes
                            // the rectangle.
                            _pntSsvFront = new Vector[5];
                            _pntSsvFront[0] = new Vector(width / 2, (height / 2), radius);
                            _pntSsvFront[1] = new Vector(width / 2, -(height / 2), radius);
                            _pntSsvFront[2] = new Vector(-(width / 2), -(height / 2), radius);
                            _pntSsvFront[3] = new Vector(-(width / 2), height / 2, radius);
                            _pntSsvFront[4] = new Vector(width / 2, (height / 2), radius);

                            _pntSsvBack = new Vector[5];
                            _pntSsvBack[0] = new Vector(width / 2, (height / 2), -radius);
                            _pntSsvBack[1] = new Vector(width / 2, -(height / 2), -radius);
                            _pntSsvBack[2] = new Vector(-(width / 2), -(height / 2), -radius);
                            _pntSsvBack[3] = new Vector(-(width / 2), height / 2, -radius);
                            _pntSsvBack[4] = new Vector(width / 2, (height / 2), -radius);

                            // Both world arrays take the front face's length. Recalc fills them
                            // later.
                            _vtxSsvFront = new Vector[_pntSsvFront.Length];
                            _vtxSsvBack = new Vector[_pntSsvFront.Length];
                        }

                        //calc spheres:

                        double wAngle = Math.PI / 2;
                        double dAngle = -(Math.PI / (SIDESTEPS - 1)); //Go from pi/2 to -Pi/2 with SIDESTEPS.

                        ////calc top and bottom half-spheres and corresponding line points (SIDESTEPS * SIDESTEPS).
                        if (width != 0)
                        {
                            _pntSsvPosX = new System.Collections.Generic.List<Vector[]>();
                            _pntSsvNegX = new System.Collections.Generic.List<Vector[]>();
                            _pntSsvPosY = new System.Collections.Generic.List<Vector[]>();
                            _pntSsvNegY = new System.Collections.Generic.List<Vector[]>();

                            _vtxSsvPosX = new System.Collections.Generic.List<Vector[]>();
                            _vtxSsvNegX = new System.Collections.Generic.List<Vector[]>();
                            _vtxSsvPosY = new System.Collections.Generic.List<Vector[]>();
                            _vtxSsvNegY = new System.Collections.Generic.List<Vector[]>();


                            // w walks X from +width/2 to -width/2 and h walks Y from +height/2 to
                            // -height/2, each in SIDESTEPS - 1 equal steps, one arc per step.
                            double w = width / 2;
                            double h = height / 2;
                            // For example, width 200 gives deltaW = -200/19 ≈ -10.53, so the last
                            // arc sits exactly at w = -100.
                            double deltaW = -(width / (SIDESTEPS - 1));
                            double deltaH = -(height / (SIDESTEPS - 1));

                            // Each pass j adds one arc of SIDESTEPS points to every side list, so
                            // each list ends up with SIDESTEPS arcs.
                            for (int j = 0; j < SIDESTEPS; j++)
                            {
                                _pntSsvPosX.Add(new Vector[SIDESTEPS]);
                                _pntSsvNegX.Add(new Vector[SIDESTEPS]);
                                _pntSsvPosY.Add(new Vector[SIDESTEPS]);
                                _pntSsvNegY.Add(new Vector[SIDESTEPS]);

                                _vtxSsvPosX.Add(new Vector[SIDESTEPS]);
                                _vtxSsvNegX.Add(new Vector[SIDESTEPS]);
                                _vtxSsvPosY.Add(new Vector[SIDESTEPS]);
                                _vtxSsvNegY.Add(new Vector[SIDESTEPS]);

                                // Every arc restarts at the top (Z = +radius) and sweeps down to
                                // the bottom (Z = -radius).
                                wAngle = Math.PI / 2;
                                for (int i = 0; i < SIDESTEPS; i++)
                                {
                                    //Scale the sphere that are to top in z-axel
                                    _pntSsvPosX[j][i].X = width / 2 + (radius * Math.Cos(wAngle));
                                    // The +X side arc lies in the plane at Y = h and bulges
                                    // outward from X = width/2. With radius 50 it runs from (100,
                                    // h, 50) through about (150, h, 0) to (100, h, -50).
                                    _pntSsvPosX[j][i].Y = h;
                                    _pntSsvPosX[j][i].Z = (radius * Math.Sin(wAngle));

                                    // The +Y side arc lies in the plane at X = w and bulges
                                    // outward from Y = height/2.
                                    _pntSsvPosY[j][i].X = w;
                                    _pntSsvPosY[j][i].Y = height / 2 + (radius * Math.Cos(wAngle));
                                    _pntSsvPosY[j][i].Z = _pntSsvPosX[j][i].Z;

                                    //mirror the scaled sphere in y-axel
                                    _pntSsvNegX[j][i].X = -_pntSsvPosX[j][i].X;
                                    // The -X and -Y sides are exact mirror copies, so all four
                                    // sides share one angle sweep.
                                    _pntSsvNegX[j][i].Y = _pntSsvPosX[j][i].Y;
                                    _pntSsvNegX[j][i].Z = _pntSsvPosX[j][i].Z;

                                    _pntSsvNegY[j][i].X = _pntSsvPosY[j][i].X;
                                    _pntSsvNegY[j][i].Y = -_pntSsvPosY[j][i].Y;
                                    _pntSsvNegY[j][i].Z = _pntSsvPosY[j][i].Z;

                                    wAngle = wAngle + dAngle;
                                }

                                // Moves to the next slice. For a capsule, height is 0, so deltaH
                                // is 0 and all the X-side arcs coincide at Y = 0.
                                h += deltaH;
                                w += deltaW;
                            }
                        }

                        ////calc corner half spheres ( CORNERSTEPS * SIDESTEPS ).
                        if (radius != 0)
                        {
                            // Built whenever the radius is non-zero. For a sphere these four
                            // quarters are the whole outline, and for a capsule they form the end
                            // caps at X = ±width/2.
                            _pntSsvQ1 = new System.Collections.Generic.List<Vector[]>();
                            _pntSsvQ2 = new System.Collections.Generic.List<Vector[]>();
                            _pntSsvQ3 = new System.Collections.Generic.List<Vector[]>();
                            _pntSsvQ4 = new System.Collections.Generic.List<Vector[]>();

                            _vtxSsvQ1 = new System.Collections.Generic.List<Vector[]>();
                            _vtxSsvQ2 = new System.Collections.Generic.List<Vector[]>();
                            _vtxSsvQ3 = new System.Collections.Generic.List<Vector[]>();
                            _vtxSsvQ4 = new System.Collections.Generic.List<Vector[]>();

                            // rAngle turns from π/2 to 0 in CORNERSTEPS - 1 steps, so the arcs fan
                            // across one 90° quadrant.
                            double sAngle = -(Math.PI / 2) / (CORNERSTEPS - 1);
                            double rAngle = Math.PI / 2;

                            for (int j = 0; j < CORNERSTEPS; j++)
                            {
                                _pntSsvQ1.Add(new Vector[SIDESTEPS]);
                                _pntSsvQ2.Add(new Vector[SIDESTEPS]);
                                _pntSsvQ3.Add(new Vector[SIDESTEPS]);
                                _pntSsvQ4.Add(new Vector[SIDESTEPS]);

                                _vtxSsvQ1.Add(new Vector[SIDESTEPS]);
                                _vtxSsvQ2.Add(new Vector[SIDESTEPS]);
                                _vtxSsvQ3.Add(new Vector[SIDESTEPS]);
                                _vtxSsvQ4.Add(new Vector[SIDESTEPS]);

                                wAngle = Math.PI / 2;
                                // cos(wAngle) ≥ 0 across the sweep from π/2 to -π/2, and rAngle
                                // stays within [0, π/2]. Q1 therefore keeps X ≥ width/2 and Y ≥
                                // height/2, which makes it exactly one outward quarter of a sphere
                                // centred on the (+X, +Y) corner.
                                for (int i = 0; i < SIDESTEPS; i++)
                                {
                                    //make the corner half-sphere
                                    _pntSsvQ1[j][i].X = width / 2 + (radius * Math.Cos(wAngle) * Math.Cos(rAngle));
                                    _pntSsvQ1[j][i].Y = height / 2 + (radius * Math.Cos(wAngle) * Math.Sin(rAngle));
                                    _pntSsvQ1[j][i].Z = radius * Math.Sin(wAngle);
                                    //mirror it
                                    _pntSsvQ2[j][i].X = _pntSsvQ1[j][i].X;
                                    // The sign flips send copies to the other three corners: Q2
                                    // flips Y, Q3 flips both X and Y, Q4 flips X.
                                    _pntSsvQ2[j][i].Y = -_pntSsvQ1[j][i].Y;
                                    _pntSsvQ2[j][i].Z = _pntSsvQ1[j][i].Z;

                                    _pntSsvQ3[j][i].X = -_pntSsvQ1[j][i].X;
                                    _pntSsvQ3[j][i].Y = -_pntSsvQ1[j][i].Y;
                                    _pntSsvQ3[j][i].Z = _pntSsvQ1[j][i].Z;

                                    _pntSsvQ4[j][i].X = -_pntSsvQ1[j][i].X;
                                    _pntSsvQ4[j][i].Y = _pntSsvQ1[j][i].Y;
                                    _pntSsvQ4[j][i].Z = _pntSsvQ1[j][i].Z;

                                    wAngle = wAngle + dAngle;
                                }
                                // Advances the azimuth to the next meridian. wAngle is reset at
                                // the start of the next pass.
                                rAngle = rAngle + sAngle;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Derives the volume's pose relative to the flange. A geometry of any other type leaves
        /// _ssvBaseFrame null, because InitSsv already cleared it.
        /// </summary>
        private void InitSsvBaseFrame()
        {
            object violatingSsv = GetViolatingSsvGeometry();
            if (violatingSsv == null)
            {
                return;
            }

            Frame? ssvBaseFrame = null;

            // A lozenge carries its own pose, and that pose is used as it is.
            if (violatingSsv is GeometryLozenge)
            {
                GeometryLozenge lozenge = violatingSsv as GeometryLozenge;
                ssvBaseFrame = new Frame(lozenge.Pose.Frame);
            }
            else if (violatingSsv is GeometrySphere)
            {
                GeometrySphere sphere = violatingSsv as GeometrySphere;
                // A sphere only needs a translation to its centre.
                ssvBaseFrame = new Frame(sphere.Center);
            }
            else if (violatingSsv is GeometryCapsule)
            {
                GeometryCapsule capsule = violatingSsv as GeometryCapsule;
                Vector end = capsule.End.ToVector();
                Vector start = capsule.Start.ToVector();
                Vector center = (end + start) / 2;    // The center between the two capsule ends
                Vector capsuleDir = Vector.Normalize(end - start);
                // For example, start (0, 0, 0) and end (300, 400, 0) give centre (150, 200, 0) and
                // direction (0.6, 0.8, 0). The orientation is built from the unit X axis and this
                // direction, because InitSsv lays the capsule length (width) along local X.
                ssvBaseFrame = new Frame(center, new Quaternion(new Vector(1, 0, 0), capsuleDir));
            }

            // Only set when a supported type matched, so a leftover value is never replaced by
            // null here.
            if (ssvBaseFrame.HasValue)
            {
                _ssvBaseFrame = ssvBaseFrame;
            }            
        }

        /// <summary>
        /// Returns the tool geometry at the index of the first set flag in ViolatingSsvIds, or null
        /// when any precondition fails or no flag is set.
        /// </summary>
        private object GetViolatingSsvGeometry()
        {
            // The short-circuit order matters: each later check dereferences what the earlier one
            // tested.
            if (_driveModuleMgr == null || CurrentTool == null ||
                _driveModuleMgr.LastViolatedSupervisionStatus == null ||
                _driveModuleMgr.LastViolatedSupervisionStatus.LastSafetyViolation.LastViolationType != SupervisionType.SSV)
            {
                return null;
            }

            int ssvIdx = -1;
            int index = 0;

            // Only the first violating index is used. For example, flags {false, true, true}
            // select Geometries[1], and later violations are not drawn.
            foreach (bool b in _driveModuleMgr.LastViolatedSupervisionStatus.LastSafetyViolation.ViolatingSsvIds)
            {
                if (b)
                {
                    ssvIdx = index;
                    break;
                }
                index++;
            }

            if (ssvIdx != -1)
            {
                // This assumes the flag positions line up with the tool's Geometries list.
                return CurrentTool.Geometries[ssvIdx];
            }
            return null;
        }

        /// <summary>
        /// Returns the name of the violating lozenge, sphere or capsule, or an empty string for no
        /// match, so Draw can always measure and print the result.
        /// </summary>
        private string GetViolatingSsvName()
        {
            string res = string.Empty;
            object ssvObj = GetViolatingSsvGeometry();
            if (ssvObj == null)
            {
                res = string.Empty;
            }
            else if (ssvObj is GeometryLozenge)
            {
                GeometryLozenge lozenge = ssvObj as GeometryLozenge;
                res = lozenge.Name;
            }
            else if (ssvObj is GeometrySphere)
            {
                GeometrySphere sphere = ssvObj as GeometrySphere;
                res = sphere.Name;
            }
            else if (ssvObj is GeometryCapsule)
            {
                GeometryCapsule capsule = ssvObj as GeometryCapsule;
                res = capsule.Name;
            }

            return res;
        }

        /// <summary>
        /// Maps the geometry into the three sizes InitSsv uses. The values are only meaningful when
        /// it returns true.
        /// </summary>
        private bool GetGeometryDimensions(ref double height, ref double width, ref double radius)
        {
            object ssvObj = GetViolatingSsvGeometry();

            if (ssvObj == null)
            {
                return false;
            }
            else if (ssvObj is GeometryLozenge)
            {
                GeometryLozenge lozenge = ssvObj as GeometryLozenge;

                height = lozenge.Height;
                width = lozenge.Width;
                radius = lozenge.Radius;
            }
            else if (ssvObj is GeometrySphere)
            {
                GeometrySphere sphere = ssvObj as GeometrySphere;

                height = 0;
                width = 0;
                // A sphere is a lozenge with no width or height, so InitSsv builds only the corner
                // quarters.
                radius = sphere.Radius;
            }
            else if (ssvObj is GeometryCapsule)
            {
                GeometryCapsule capsule = ssvObj as GeometryCapsule;

                height = 0;
                // Capsule length, the Euclidean distance between its ends. For example, (0, 0, 0)
                // to (300, 400, 0) gives 500, which InitSsv lays along local X.
                width = Math.Sqrt(Math.Pow(capsule.Start.X - capsule.End.X, 2d) + Math.Pow(capsule.Start.Y - capsule.End.Y, 2d) + Math.Pow(capsule.Start.Z - capsule.End.Z, 2d));
                radius = capsule.Radius;
            }
            else
            {
                // Unknown types zero all outputs so that callers never use stale values.
                height = 0;
                width = 0;
                radius = 0;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Moves every local point into world space with the flange pose at violation time,
        /// followed by the volume base frame. It is public, and it only transforms what the last
        /// InitSsv built.
        /// </summary>
        public void Recalc()
        {
            try
            {
                if (CurrentTool != null && _driveModuleMgr.HasSupportedLastViolation())
                {
                    // The TCP comes straight from the violation status and is not derived from the
                    // tool frame.
                    _vtxTCP = new Vector(_driveModuleMgr.LastViolatedSupervisionStatus.GetTCP());

                    Frame toolFrame = new Frame(_driveModuleMgr.LastViolatedSupervisionStatus.GetFlangePosition(), _driveModuleMgr.LastViolatedSupervisionStatus.GetFlangeOrientation());

                    if (_ssvBaseFrame.HasValue)
                    {
                        // The base frame is applied after the flange pose, because its pose is
                        // expressed relative to the flange.
                        toolFrame = toolFrame * _ssvBaseFrame.Value;
                    }

                    // Transforming the local origin gives the world centre of the volume, which is
                    // where its name is printed.
                    _vtxCenter = (toolFrame * new Vector(0, 0, 0)).Trans;
                    // The loop runs only while front points exist. The back face is built together
                    // with the front face, so it is transformed in the same pass.
                    for (int i = 0; (_pntSsvFront != null) && (i < _pntSsvFront.Length); i++)
                    {
                        if (_pntSsvFront != null)
                            _vtxSsvFront[i] = (toolFrame * _pntSsvFront[i]).Trans;
                        if (_pntSsvBack != null)
                            _vtxSsvBack[i] = (toolFrame * _pntSsvBack[i]).Trans;
                    }
                    // The bounds match InitSsv: SIDESTEPS arcs of SIDESTEPS points. Null lists, as
                    // on a sphere, are skipped point by point.
                    for (int j = 0; j < SIDESTEPS; j++)
                    {
                        for (int i = 0; i < SIDESTEPS; i++)
                        {
                            if (_pntSsvPosX != null)
                                _vtxSsvPosX[j][i] = (toolFrame * _pntSsvPosX[j][i]).Trans;
                            if (_pntSsvNegX != null)
                                _vtxSsvNegX[j][i] = (toolFrame * _pntSsvNegX[j][i]).Trans;
                            if (_pntSsvPosY != null)
                                _vtxSsvPosY[j][i] = (toolFrame * _pntSsvPosY[j][i]).Trans;
                            if (_pntSsvNegY != null)
                                _vtxSsvNegY[j][i] = (toolFrame * _pntSsvNegY[j][i]).Trans;
                        }
                    }
                    // The corner lists hold CORNERSTEPS arcs of SIDESTEPS points each.
                    for (int j = 0; j < CORNERSTEPS; j++)
                    {
                        for (int i = 0; i < SIDESTEPS; i++)
                        {
                            if (_pntSsvQ1 != null)
                                _vtxSsvQ1[j][i] = (toolFrame * _pntSsvQ1[j][i]).Trans;
                            if (_pntSsvQ2 != null)
                                _vtxSsvQ2[j][i] = (toolFrame * _pntSsvQ2[j][i]).Trans;
                            if (_pntSsvQ3 != null)
                                _vtxSsvQ3[j][i] = (toolFrame * _pntSsvQ3[j][i]).Trans;
                            if (_pntSsvQ4 != null)
                                _vtxSsvQ4[j][i] = (toolFrame * _pntSsvQ4[j][i]).Trans;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "Recalc", ex);
            }
        }

        /// <summary>
        /// Override of Dispose used.
        /// </summary>
        public override void Dispose()
        {
            // Unsubscribes and then frees the pen and brush this class sets up for drawing.
            try
            {
                if (_driveModuleMgr != null)
                {
                    // Removing the handler stops the manager from calling into a disposed drawer
                    // on a later violation.
                    _driveModuleMgr.SafetyViolation -= OnSafetyViolation;
                }

                // The fields are set to null after disposing, so a second Dispose call skips them.
                if (_pen != null)
                {
                    _pen.Dispose();
                    _pen = null;
                }
                if (_brush != null)
                {
                    _brush.Dispose();
                    _brush = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Dispose", ex);
            }
            // Placed outside the try block, so base cleanup still runs if the code above throws.
            base.Dispose();
        }
        #endregion
    }
}
