/*
 * Draws a polygon given as world points. In the XY plane it is drawn flat. In the XZ, YZ, XZR and
 * YZR planes, PolygonClipping first clips the points against Transform's depth limit and keeps the
 * chain of visible vertices between two extremes. Each kept vertex is paired with a copy at
 * _dblPolygonLowerHeight, and Draw fills one quad per pair of neighbouring vertices, coloured by
 * edge slope through GetColorIndex and the derived class's SetBrushColor. The clipped lists are
 * cached between draws and rebuilt only when the plane, the depth limit or the first world point
 * differs from the values saved at the last clipping.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Safety;
using DRAVEVIO.Robotics.Tps.Resources;

namespace DRAVEVIO.Robotics.Drawing2D
{
    /// <summary>
    /// Derived classes fill _vtxWorldPoints as a closed polygon, the last point joined to the
    /// first, and must hold at least one point before Draw runs in a non-XY plane. They also set
    /// _dblPolygonLowerHeight and map colour indexes 0, 1 and 2 to brush colours in SetBrushColor.
    /// </summary>
    public abstract class DrawPolygons : DrawBaseObj
    {
        /// <summary>
        /// Plane and depth limit saved at the last clipping; PolygonClipping compares them with
        /// Transform's current values to decide whether to clip again.
        /// </summary>
        Vector _vtxClippingLimit;
        DrawingPlane _clippingPlane;
        protected List<Vector> _vtxWorldPoints; // global points to be transformed to screen points
        protected List<Vector> _vtxPolygonUpper;  // the global points after clipping
        protected List<Vector> _vtxPolygonLower;  // the lower global points after clipping
        /// <summary>
        /// Z given to every lower-chain point, so each side face spans from the clipped upper point
        /// down to this height.
        /// </summary>
        protected double _dblPolygonLowerHeight;
        /// <summary>
        /// First world point at the last clipping, the third part of the cache key; moving the
        /// polygon changes point 0 and so forces a new clip.
        /// </summary>
        private Vector _vtxFirstPoint;
        private bool _visible;

        /// <summary>
        /// Receives 0 for the flat XY drawing and 0, 1 or 2 from GetColorIndex for each side face.
        /// </summary>
        protected abstract void SetBrushColor(int colorIndex);

        protected DrawPolygons()
        {
            try
            {
                // These starting values act only as cache keys; PolygonClipping clips whenever
                // Transform's plane or Depth3D differs from them.
                _clippingPlane = DrawingPlane.XYT;
                _vtxClippingLimit = new Vector(-99999.0, -99999.0, -99999.0);
                this.Visible = true;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "DrawPolygons", exc);
            }
        }


        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        public bool PolygonVisible
        {
            // True once clipping has left at least two upper points, the minimum for one side
            // face; false while the list is still null before the first clip.
            get { return _vtxPolygonUpper != null && _vtxPolygonUpper.Count > 1; }
        }

        private void PolygonClipping()
        {
            try
            {
                // The lists are created on first use and reused afterwards; each clipping method
                // clears and refills them.
                if (_vtxPolygonLower == null)
                {
                    _vtxPolygonLower = new List<Vector>(_vtxWorldPoints.Count + 10);
                }
                if (_vtxPolygonUpper == null)
                {
                    _vtxPolygonUpper = new List<Vector>(_vtxPolygonLower.Count);
                }

                // Only these three values are compared, so a change to other world points with
                // point 0 unchanged keeps the previous result. An empty world list throws here,
                // and the exception is rethrown.
                if (Transform.Plane != _clippingPlane || Transform.Depth3D != _vtxClippingLimit
                        || _vtxWorldPoints[0] != _vtxFirstPoint)
                {
                    _clippingPlane = Transform.Plane;
                    _vtxClippingLimit = Transform.Depth3D;
                    _vtxFirstPoint = _vtxWorldPoints[0];
                    // Any other plane leaves both lists as they were.
                    switch (Transform.Plane)
                    {
                        case DrawingPlane.XZ:
                            XZclipping();
                            break;
                        case DrawingPlane.YZ:
                            YZclipping();
                            break;
                        case DrawingPlane.XZR:
                            XZRclipping();
                            break;
                        case DrawingPlane.YZR:
                            YZRclipping();
                            break;
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "PolygonClipping", exc);
            }
        }

        /// <summary>
        /// Picks a colour for side face index from the world slope dY/dX of its upper edge, which
        /// runs from point index to the next and wraps to point 0 after the last. XY, a null list
        /// or a slope below 0.001 in size gives 0. Otherwise XZ and XZR give 2 for a positive slope
        /// and 1 for a negative one, and YZ and YZR the reverse. Example: edge (10, 5) has slope
        /// 0.5, giving 2 in XZ and 1 in YZ.
        /// </summary>
        private int GetColorIndex(int index)
        {
            int res = 0;
            try
            {
                if (Transform.Plane != DrawingPlane.XY && _vtxPolygonUpper != null)
                {
                    Vector dir;
                    if (index == _vtxPolygonUpper.Count - 1)
                    {
                        dir = _vtxPolygonUpper[0] - _vtxPolygonUpper[_vtxPolygonUpper.Count - 1];
                    }
                    else
                    {
                        dir = _vtxPolygonUpper[index+1] - _vtxPolygonUpper[index];
                    }
                    // An X step under 1.0 counts as slope 0, so steep or tiny edges get colour 0
                    // instead of a large ratio from a small divisor.
                    double rel = Math.Abs(dir.X) < 1.0 ? 0.0 : dir.Y / dir.X;
                    if (Math.Abs(rel) < 1E-3)
                    {
                        res = 0;
                    }
                    else
                    {
                        if (Transform.Plane == DrawingPlane.XZ ||
                            Transform.Plane == DrawingPlane.XZR)
                        {
                            res = rel >= 0.0 ? 2 : 1;
                        }
                        else
                        {
                            res = rel <= 0.0 ? 2 : 1;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "GetColorIndex", exc);
            }
            return res;
        }

        /// <summary>
        /// Clips the closed polygon to Y &gt;= limit Y, walking each edge from the previous point
        /// i1 (starting at the last) to i2. Both inside adds i2, leaving adds the crossing,
        /// entering adds the crossing and then i2, and both outside adds nothing. From the clipped
        /// ring it keeps the run from the minimum-X vertex forward to the maximum-X vertex as the
        /// upper chain.
        /// </summary>
        private void XZclipping()
        {
            try
            {
                int i1, i2 ;
                List<Vector> vtxVisible = new List<Vector>(15);

                vtxVisible.Clear();
                i1 = _vtxWorldPoints.Count - 1;
                for (i2 = 0; i2 < _vtxWorldPoints.Count; i2++)
                {
                    if (_vtxWorldPoints[i1].Y >= this._vtxClippingLimit.Y &&
                        _vtxWorldPoints[i2].Y >= this._vtxClippingLimit.Y)
                    {
                        vtxVisible.Add(_vtxWorldPoints[i2]);
                    }
                    else if (_vtxWorldPoints[i1].Y >= this._vtxClippingLimit.Y && 
                             _vtxWorldPoints[i2].Y < this._vtxClippingLimit.Y)
                    {
                        vtxVisible.Add(Get_YPlane_Coords(_vtxWorldPoints[i1], _vtxWorldPoints[i2], _vtxClippingLimit.Y));
                    }
                    else if (_vtxWorldPoints[i1].Y < this._vtxClippingLimit.Y && 
                             _vtxWorldPoints[i2].Y >= this._vtxClippingLimit.Y)
                    {
                        vtxVisible.Add(Get_YPlane_Coords(_vtxWorldPoints[i1], _vtxWorldPoints[i2], _vtxClippingLimit.Y));
                        vtxVisible.Add(_vtxWorldPoints[i2]);
                    }
                    i1 = i2;
                }

                _vtxPolygonLower.Clear();
                _vtxPolygonUpper.Clear();

                PolygonLimit limits = new PolygonLimit();
                limits.Reset();

                // If every point lies outside, both lists stay empty and PolygonVisible becomes
                // false.
                if (vtxVisible.Count > 0)
                {
                    for (int i = 0; i < vtxVisible.Count; i++)
                    {
                        limits.AddLimit(i, vtxVisible[i]);
                    }
                    // The end index is unwrapped so the loop can run forward past the end of the
                    // list, with j = i % Count wrapping back. Example: 6 visible points with XMin
                    // at 4 and XMax at 1 give n = 7 and j = 4, 5, 0, 1.
                    int n = limits.XMax.Index;
                    if (n < limits.XMin.Index)
                    {
                        n += vtxVisible.Count;
                    }
                    for (int i = limits.XMin.Index; i <= n; i++)
                    {
                        int j = i % vtxVisible.Count;
                        _vtxPolygonUpper.Add(vtxVisible[j]);
                        // The lower copy keeps X and Y and drops to the lower height, so both
                        // lists keep the same length and index alignment that Draw relies on.
                        _vtxPolygonLower.Add(new Vector(vtxVisible[j].X, vtxVisible[j].Y, _dblPolygonLowerHeight));
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "XZclipping", exc);
            }
        }


        /// <summary>
        /// Mirror of XZclipping: keeps Y &lt;= limit Y and takes the chain from the maximum-X
        /// vertex forward to the minimum-X vertex.
        /// </summary>
        private void XZRclipping()
        {
            int i1, i2;
            try
            {
                List<Vector> vtxVisible = new List<Vector>(15);

                vtxVisible.Clear();
                i1 = _vtxWorldPoints.Count - 1;
                for (i2 = 0; i2 < _vtxWorldPoints.Count; i2++)
                {
                    // A point exactly on the limit counts as inside, so an edge from a point on
                    // the limit to one above it adds nothing; the on-limit point was already added
                    // by the edge before.
                    if (_vtxWorldPoints[i1].Y <= this._vtxClippingLimit.Y && 
                        _vtxWorldPoints[i2].Y <= this._vtxClippingLimit.Y)
                    {
                        vtxVisible.Add(_vtxWorldPoints[i2]);
                    }

                    else if (_vtxWorldPoints[i1].Y < this._vtxClippingLimit.Y && 
                             _vtxWorldPoints[i2].Y >= this._vtxClippingLimit.Y)
                    {
                        vtxVisible.Add(Get_YPlane_Coords(_vtxWorldPoints[i1], _vtxWorldPoints[i2], _vtxClippingLimit.Y));
                    }

                    else if (_vtxWorldPoints[i1].Y >= this._vtxClippingLimit.Y && 
                             _vtxWorldPoints[i2].Y < this._vtxClippingLimit.Y)
                    {
                        vtxVisible.Add(Get_YPlane_Coords(_vtxWorldPoints[i1], _vtxWorldPoints[i2], _vtxClippingLimit.Y));
                        vtxVisible.Add(_vtxWorldPoints[i2]);
                    }
                    i1 = i2;
                }


                _vtxPolygonLower.Clear();
                _vtxPolygonUpper.Clear();

                PolygonLimit limits = new PolygonLimit();
                limits.Reset();

                if (vtxVisible.Count > 0)
                {
                    for (int i = 0; i < vtxVisible.Count; i++)
                    {
                        limits.AddLimit(i, vtxVisible[i]);
                    }
                    // Same unwrapping as in XZclipping, with the roles of the minimum and maximum
                    // swapped.
                    int n = limits.XMin.Index;
                    if (n < limits.XMax.Index)
                    {
                        n += vtxVisible.Count;
                    }
                    for (int i = limits.XMax.Index; i <= n; i++)
                    {
                        int j = i % vtxVisible.Count;
                        _vtxPolygonUpper.Add(vtxVisible[j]);
                        _vtxPolygonLower.Add(new Vector(vtxVisible[j].X, vtxVisible[j].Y, _dblPolygonLowerHeight));
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "XZRclipping", exc);
            }
        }


        /// <summary>
        /// Same edge walk against X: keeps X &lt;= limit X and takes the chain from the minimum-Y
        /// vertex forward to the maximum-Y vertex.
        /// </summary>
        private void YZclipping()
        {
            int i1, i2;
            try
            {
                List<Vector> vtxVisible = new List<Vector>(15);

                vtxVisible.Clear();
                i1 = _vtxWorldPoints.Count - 1;
                for (i2 = 0; i2 < _vtxWorldPoints.Count; i2++)
                {
                    if (_vtxWorldPoints[i1].X <= this._vtxClippingLimit.X &&
                        _vtxWorldPoints[i2].X <= this._vtxClippingLimit.X)
                    {
                        vtxVisible.Add(_vtxWorldPoints[i2]);
                    }
                    else if (_vtxWorldPoints[i1].X <= this._vtxClippingLimit.X && 
                        _vtxWorldPoints[i2].X > this._vtxClippingLimit.X)
                    {
                        vtxVisible.Add(Get_XPlane_Coords(_vtxWorldPoints[i1], _vtxWorldPoints[i2], _vtxClippingLimit.X));
                    }
                    else if (_vtxWorldPoints[i1].X > this._vtxClippingLimit.X && 
                             _vtxWorldPoints[i2].X <= this._vtxClippingLimit.X)
                    {
                        vtxVisible.Add(Get_XPlane_Coords(_vtxWorldPoints[i1], _vtxWorldPoints[i2], _vtxClippingLimit.X));
                        vtxVisible.Add(_vtxWorldPoints[i2]);
                    }
                    i1 = i2;
                }


                _vtxPolygonLower.Clear();
                _vtxPolygonUpper.Clear();

                PolygonLimit limits = new PolygonLimit();
                limits.Reset();

                if (vtxVisible.Count > 0)
                {
                    for (int i = 0; i < vtxVisible.Count; i++)
                    {
                        limits.AddLimit(i, vtxVisible[i]);
                    }
                    int n = limits.YMax.Index;
                    if (n < limits.YMin.Index)
                    {
                        n += vtxVisible.Count;
                    }
                    for (int i = limits.YMin.Index; i <= n; i++)
                    {
                        int j = i % vtxVisible.Count;
                        _vtxPolygonUpper.Add(vtxVisible[j]);
                        _vtxPolygonLower.Add(new Vector(vtxVisible[j].X, vtxVisible[j].Y, _dblPolygonLowerHeight));
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "YZclipping", exc);
            }
        }


        /// <summary>
        /// Keeps X &gt;= limit X and takes the chain from the maximum-Y vertex forward to the
        /// minimum-Y vertex.
        /// </summary>
        private void YZRclipping()
        {
            int i1, i2;
            try
            {
                List<Vector> vtxVisible = new List<Vector>(15);

                vtxVisible.Clear();
                i1 = _vtxWorldPoints.Count - 1;
                for (i2 = 0; i2 < _vtxWorldPoints.Count; i2++)
                {
                    if (_vtxWorldPoints[i1].X >= this._vtxClippingLimit.X && 
                        _vtxWorldPoints[i2].X >= this._vtxClippingLimit.X)
                    {
                        vtxVisible.Add(_vtxWorldPoints[i2]);
                    }
                    else if (_vtxWorldPoints[i1].X >= this._vtxClippingLimit.X && 
                             _vtxWorldPoints[i2].X < this._vtxClippingLimit.X)
                    {
                        vtxVisible.Add(Get_XPlane_Coords(_vtxWorldPoints[i1], _vtxWorldPoints[i2], _vtxClippingLimit.X));
                    }
                    else if (_vtxWorldPoints[i1].X < this._vtxClippingLimit.X && 
                             _vtxWorldPoints[i2].X >= this._vtxClippingLimit.X)
                    {
                        vtxVisible.Add(Get_XPlane_Coords(_vtxWorldPoints[i1], _vtxWorldPoints[i2], _vtxClippingLimit.X));
                        vtxVisible.Add(_vtxWorldPoints[i2]);
                    }
                    i1 = i2;
                }


                _vtxPolygonLower.Clear();
                _vtxPolygonUpper.Clear();

                PolygonLimit limits = new PolygonLimit();
                limits.Reset();

                if (vtxVisible.Count > 0)
                {
                    for (int i = 0; i < vtxVisible.Count; i++)
                    {
                        limits.AddLimit(i, vtxVisible[i]);
                    }
                    int n = limits.YMin.Index;
                    if (n < limits.YMax.Index)
                    {
                        n += vtxVisible.Count;
                    }
                    for (int i = limits.YMax.Index; i <= n; i++)
                    {
                        int j = i % vtxVisible.Count;
                        _vtxPolygonUpper.Add(vtxVisible[j]);
                        _vtxPolygonLower.Add(new Vector(vtxVisible[j].X, vtxVisible[j].Y, _dblPolygonLowerHeight));
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "YZRclipping", exc);
            }
        }

        /// <summary>
        /// Interpolates along segment p2→p1 at X = planeX, with f equal to 0 at p2 and 1 at p1.
        /// Example: p1.X 0, p2.X 10 and planeX 4 give f = 0.6, so Y and Z lie 60% of the way from
        /// p2 to p1. Callers pass only points on opposite sides of the plane, so p1.X differs from
        /// p2.X.
        /// </summary>
        private Vector Get_XPlane_Coords(Vector p1, Vector p2, double planeX)
        {
            Vector point = Vector.Empty;
            try
            {
                double f = (planeX - p2.X) / (p1.X - p2.X);
                point.X = planeX;
                point.Y = (p1.Y - p2.Y) * f + p2.Y;
                point.Z = (p1.Z - p2.Z) * f + p2.Z;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "Get_XPlane_Coords", exc);
            }
            return point;
        }

        /// <summary>
        /// Same interpolation along Y, giving the point where the segment crosses Y = planeY.
        /// </summary>
        private Vector Get_YPlane_Coords(Vector p1, Vector p2, double planeY)
        {
            Vector point = Vector.Empty;
            try
            {
                double f = (planeY - p2.Y) / (p1.Y - p2.Y);
                point.X = (p1.X - p2.X) * f + p2.X;
                point.Y = planeY;
                point.Z = (p1.Z - p2.Z) * f + p2.Z;
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "Get_YPlane_Coords", exc);
            }
            return point;
        }

        /// <summary>
        /// In XY this fills the whole world polygon with colour 0. In other planes it clips, or
        /// reuses the cached clip, and fills one quad per neighbouring pair of upper points.
        /// </summary>
        public override void Draw(System.Drawing.Graphics g)
        {
            try
            {
                if (this.Visible)
                {
                    if (Transform.Plane == DrawingPlane.XY)
                    {
                        // Records XY as the clipped plane, so returning to a side plane fails the
                        // cache check in PolygonClipping and clips again with the current depth.
                        if (_clippingPlane != DrawingPlane.XY)
                        {
                            _clippingPlane = Transform.Plane;
                            _vtxClippingLimit = Transform.Depth3D;
                        }
                        System.Drawing.Point[] pnt = Transform.GetScreenPoints(_vtxWorldPoints);
                        SetBrushColor(0); // set color index to 0 in xy plane
                        DrawPolygon(g, pnt);
                    }
                    else
                    {
                        PolygonClipping();
                        if (this.PolygonVisible)
                        {
                            System.Drawing.Point[] pnt = Transform.GetScreenPoints(_vtxPolygonUpper);
                            System.Drawing.Point[] dnt = Transform.GetScreenPoints(_vtxPolygonLower);
                            System.Drawing.Point[] light = new System.Drawing.Point[4];
                            // Quad m joins upper points m and m+1 with their lower copies in
                            // reverse order, giving a closed outline. n upper points give n-1
                            // quads; for example, 4 points give 3 faces.
                            for (int m = 0; m < _vtxPolygonUpper.Count - 1; m++)
                            {
                                if (m == _vtxPolygonUpper.Count - 1)
                                {
                                    light[0] = pnt[_vtxPolygonUpper.Count - 1];
                                    light[1] = pnt[0];
                                    light[2] = dnt[0];
                                    light[3] = dnt[_vtxPolygonUpper.Count - 1];
                                }
                                else
                                {
                                    light[0] = pnt[m];
                                    light[1] = pnt[m + 1];
                                    light[2] = dnt[m + 1];
                                    light[3] = dnt[m];
                                }
                                // Colour follows the slope of the upper edge from m to m+1.
                                SetBrushColor(GetColorIndex(m));
                                DrawPolygon(g, light);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "Draw", exc);
            }
        }
        
        /// <summary>
        /// Sets the inherited pen to a 1-pixel solid line, fills with the inherited brush (coloured
        /// by SetBrushColor), then outlines on top of the fill.
        /// </summary>
        protected virtual void DrawPolygon(System.Drawing.Graphics g, System.Drawing.Point[] pnt)
        {
            try
            {
                _pen.Width = 1f;
                _pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                g.FillPolygon(_brush, pnt);
                g.DrawPolygon(_pen, pnt);
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "DrawPolygon", exc);
            }

        }

          /// <summary>
        /// SetLimits: 
        /// Set limits for the graph 
        /// </summary>
        public override void SetLimits()
        {

            // Widens the view limits to cover every world point. It then adds one more point at
            // the lower height, so side views also include the bottom of the faces.
            try
            {
                if (_vtxWorldPoints.Count == 0)
                {
                    //the container is empty
                    return;
                }

                for (int n = 0; n < _vtxWorldPoints.Count; n++)
                {
                    Transform.SetViewLimits(_vtxWorldPoints[n]);
                }
                Transform.SetViewLimits(new Vector(this._vtxWorldPoints[0].X, this._vtxWorldPoints[0].Y,
                                                        this._dblPolygonLowerHeight));
            }
            catch (Exception exc)
            {
                ExceptionHandler.ReThrowException(this, "SetLimits", exc);
            }
        }

        /// <summary>
        /// Tracks the lowest and highest X and Y seen and the index of the vertex holding each;
        /// because the comparisons are strict, a tie keeps the first index.
        /// </summary>
        public struct PolygonLimit
        {
            public Limit XMin;
            public Limit XMax;
            public Limit YMin;
            public Limit YMax;

            /// <summary>
            /// Index -1 marks a limit as unset, which makes the first AddLimit take its value.
            /// Without Reset, the default Index 0 and Value 0.0 would decide instead; all-positive
            /// X values would then never replace XMin.
            /// </summary>
            public void Reset()
            {
                try
                {
                    XMin = new Limit(-1, 0.0);
                    XMax = new Limit(-1, 0.0);
                    YMin = new Limit(-1, 0.0);
                    YMax = new Limit(-1, 0.0);
                }
                catch (Exception exc)
                {
                    ExceptionHandler.ReThrowException(this, "Reset", exc);
                }
            }
            public void AddLimit(int index, Vector value)
            {
                try
                {
                    // The Index test makes the first value win even if it is not below the stored
                    // 0.0.
                    if (value.X < XMin.Value || XMin.Index == -1)
                    {
                        XMin.Value = value.X;
                        XMin.Index = index;
                    }
                    if (value.X > XMax.Value || XMax.Index == -1)
                    {
                        XMax.Value = value.X;
                        XMax.Index = index;
                    }
                    if (value.Y < YMin.Value || YMin.Index == -1)
                    {
                        YMin.Value = value.Y;
                        YMin.Index = index;
                    }
                    if (value.Y > YMax.Value || YMax.Index == -1)
                    {
                        YMax.Value = value.Y;
                        YMax.Index = index;
                    }
                }
                catch (Exception exc)
                {
                    ExceptionHandler.ReThrowException(this, "AddLimit", exc);
                }
            }

            /// <summary>
            /// One extreme: its coordinate value and the index of the vertex where it was found.
            /// </summary>
            public struct Limit
            {
                public double Value;
                public int Index;

                public Limit(int index, double value)
                {
                    this.Value = value;
                    this.Index = index;
                }
            }
        }
    }
}
