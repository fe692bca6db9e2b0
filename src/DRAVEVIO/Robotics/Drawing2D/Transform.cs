/*
 * Maps 3D world positions to integer screen pixels for one of several drawing planes, and keeps
 * all view state in shared static fields: area limits, plane, XY rotation, scale, offset and
 * screen size. Setting AreaLimits, Plane or ViewXYRotation calls CalculateMaxZoom, which fits the
 * limits' box to the screen, stores the result as the zoom-all scale and offset, and applies it
 * through SetZoomAll. Panning through the ScreenOffset setter adds to the live Offset.
 * GetScreenPoint subtracts Offset, multiplies by ScaleFactor and flips axes per plane.
 * SetViewLimits and AdjustAreaLimits write the limits field directly, so they do not refit the
 * view.
 */
namespace DRAVEVIO.Robotics.Drawing2D
{
    using DRAVEVIO.Robotics.Calc;
    using DRAVEVIO.Robotics.Safety;
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    internal static class Transform
    {
        /// <summary>
        /// Holds only 0, 90, 180 or 270 because the setter snaps to these values;
        /// GetRotatedWorldPoint and GetScreenPoint read it only for the XY plane, and
        /// CalculateMaxZoom reads it for XY and None.
        /// </summary>
        private static int _iViewXYRotation = 0;
        /// <summary>
        /// World-space bounding box; CalculateMaxZoom fits the span Max minus Min to the screen.
        /// </summary>
        private static AreaLimitData _areaLimits = AreaLimitData.Empty;
        private static DrawingPlane _plane = DrawingPlane.XY;
        /// <summary>
        /// Offset computed by the last fit, kept apart from Offset so SetZoomAll can restore the
        /// fitted view after panning.
        /// </summary>
        private static PointD _pntZoomAllScreenOffset = PointD.Empty;
        /// <summary>
        /// Cleared by ResetGraphic along with the zoom state.
        /// </summary>
        internal static Vector Depth3D = Vector.Empty;
        /// <summary>
        /// Pixels per world unit, used by GetScreenPoint and to turn pixel pans into world units.
        /// </summary>
        internal static double ScaleFactor = 1.0;
        /// <summary>
        /// World coordinate mapped to the screen's reference edge; world value minus Offset, times
        /// ScaleFactor, gives pixels.
        /// </summary>
        internal static PointD Offset;
        private static double _zoomAllScaleFactor = 1.0;
        /// <summary>
        /// Used until ScreenSize is assigned.
        /// </summary>
        private static Size _screenSize = new Size(640, 390);

        public static int ViewXYRotation
        {
            get
            {
                return _iViewXYRotation;
            }
            set
            {
                // Snaps down to the quadrant start, so 135 becomes 90 and 359 becomes 270;
                // negative values and values of 360 or more become 0, so 450 gives 0, not 90.
                if ((value >= 0) && (value < 90))
                {
                    _iViewXYRotation = 0;
                }
                else if ((value >= 90) && (value < 180))
                {
                    _iViewXYRotation = 90;
                }
                else if ((value >= 180) && (value < 270))
                {
                    _iViewXYRotation = 180;
                }
                else if ((value >= 270) && (value < 360))
                {
                    _iViewXYRotation = 270;
                }
                else
                {
                    _iViewXYRotation = 0;
                }
                // Runs even when the snapped value is unchanged, so any assignment resets pan and
                // zoom to the fitted view.
                CalculateMaxZoom();
            }
        }

        public static double ZoomAllScaleFactor
        {
            get
            {
                return _zoomAllScaleFactor;
            }
            private set
            {
                _zoomAllScaleFactor = value;
            }
        }

        public static AreaLimitData AreaLimits
        {
            get
            {
                return _areaLimits;
            }
            set
            {
                try
                {
                    // Refits only when Min or Max differs, so assigning equal limits keeps the
                    // current pan and zoom.
                    if ((_areaLimits.Max != value.Max) || (_areaLimits.Min != value.Min))
                    {
                        _areaLimits = value;
                        CalculateMaxZoom();
                    }
                }
                catch (Exception e)
                {
                    DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException("Transform", "AreaLimits.set", e);
                }
            }
        }

        public static DrawingPlane Plane
        {
            get
            {
                return _plane;
            }
            set
            {
                try
                {
                    // Refits only on an actual change of plane, for the same reason as the
                    // AreaLimits setter.
                    if (_plane != value)
                    {
                        _plane = value;
                        CalculateMaxZoom();
                    }
                }
                catch (Exception e)
                {
                    DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException("Transform", "Plane.set", e);
                }
            }
        }

        /// <summary>
        /// The setter only stores the size; CalculateMaxZoom must run again for the fit to use the
        /// new width and height.
        /// </summary>
        public static Size ScreenSize
        {
            get
            {
                return _screenSize;
            }
            set
            {
                _screenSize = value;
            }
        }

        /// <summary>
        /// The setter treats the value as a pixel pan and adds it to Offset instead of replacing
        /// it. With ScaleFactor 2, assigning (10, -4) on XY moves Offset by (5, -2). The getter
        /// returns the accumulated Offset, so reading and assigning it back pans again.
        /// </summary>
        public static PointD ScreenOffset
        {
            get
            {
                return Offset;
            }
            set
            {
                try
                {
                    switch (Plane)
                    {
                        case DrawingPlane.XY:
                        case DrawingPlane.XZ:
                        case DrawingPlane.YZ:
                            Offset.X += value.X / ScaleFactor;
                            Offset.Y += value.Y / ScaleFactor;
                            break;

                        // In mirrored planes GetScreenPoint reverses screen X, so the X pan is
                        // subtracted to move the picture the same way on screen.
                        case DrawingPlane.XZR:
                        case DrawingPlane.YZR:
                            Offset.X -= value.X / ScaleFactor;
                            Offset.Y += value.Y / ScaleFactor;
                            break;

                        // These planes do not flip screen Y in GetScreenPoint, so the Y pan sign
                        // is reversed. Under DrawingPlane.None no case matches and Offset stays
                        // unchanged.
                        case DrawingPlane.XYT:
                        case DrawingPlane.XZT:
                        case DrawingPlane.YZT:
                            Offset.X += value.X / ScaleFactor;
                            Offset.Y -= value.Y / ScaleFactor;
                            break;
                    }
                }
                catch (Exception e)
                {
                    DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException("Transform", "ScreenOffset.set", e);
                }
            }
        }

        /// <summary>
        /// Rounds each limit outward to a multiple of 100 and adds 100 of margin. The int cast
        /// truncates toward zero, so Min.X of 250 becomes 100 and Min.X of -250 becomes -300, while
        /// Max.X of 250 becomes 300. Errors go to HandleException here, not ReThrowException.
        /// </summary>
        public static void AdjustAreaLimits()
        {
            try
            {
                _areaLimits.Min.X = (((int)(_areaLimits.Min.X / 100.0)) * 100) - 100;
                _areaLimits.Min.Y = (((int)(_areaLimits.Min.Y / 100.0)) * 100) - 100;
                _areaLimits.Min.Z = (((int)(_areaLimits.Min.Z / 100.0)) * 100) - 100;
                _areaLimits.Max.X = (((int)(_areaLimits.Max.X / 100.0)) * 100) + 100;
                _areaLimits.Max.Y = (((int)(_areaLimits.Max.Y / 100.0)) * 100) + 100;
                _areaLimits.Max.Z = (((int)(_areaLimits.Max.Z / 100.0)) * 100) + 100;
            }
            catch (Exception e)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.HandleException("Transform", "AdjustAreaLimits", e);
            }
        }

        /// <summary>
        /// Offset, Plane, rotation and ScreenSize are left unchanged, so the live offset stays
        /// until SetZoomAll or CalculateMaxZoom runs.
        /// </summary>
        public static void ResetGraphic()
        {
            ScaleFactor = 1.0;
            ZoomAllScaleFactor = 1.0;
            _pntZoomAllScreenOffset = PointD.Empty;
            _areaLimits = AreaLimitData.Empty;
            Depth3D = Vector.Empty;
        }

        /// <summary>
        /// Fits the limits' box to the screen. It takes the two extent axes shown across and up for
        /// the plane, scales to 80 percent of the tighter ratio, and centers the box by starting
        /// the offset half the spare world span before the box edge.
        /// </summary>
        public static void CalculateMaxZoom()
        {
            try
            {
                _pntZoomAllScreenOffset = PointD.Empty;
                // Adding the inverted Min to Max gives the extent, Max minus Min.
                Vector extent = Vector.Invert(AreaLimits.Min) + AreaLimits.Max;
                // A zero extent, as with empty limits, would divide by zero below, so the view
                // falls back to scale 1 and a zero offset.
                if (extent == Vector.Empty)
                {
                    ZoomAllScaleFactor = 1.0;
                    ScaleFactor = ZoomAllScaleFactor;
                    Offset = _pntZoomAllScreenOffset;
                }
                else
                {
                    switch (Plane)
                    {
                        // GetScreenPoint has no None case, so under None every position maps to
                        // pixel (0, 0) even though a fit is computed here.
                        case DrawingPlane.None:
                        case DrawingPlane.XY:
                            switch (_iViewXYRotation)
                            {
                                case 90:
                                    // After a 90 degree rotation, world Y runs across and world X
                                    // runs up. Rotated X is minus Y, so the smallest rotated X is
                                    // minus Max.Y.
                                    ZoomAllScaleFactor = 0.8 * Math.Min(ScreenSize.Width / extent.Y, ScreenSize.Height / extent.X);
                                    _pntZoomAllScreenOffset.X = -AreaLimits.Max.Y - ((ScreenSize.Width / ZoomAllScaleFactor) - extent.Y) / 2.0;
                                    _pntZoomAllScreenOffset.Y = AreaLimits.Min.X - ((ScreenSize.Height / ZoomAllScaleFactor) - extent.X) / 2.0;
                                    break;

                                // A 180 degree rotation negates both axes, so each axis starts at
                                // minus Max.
                                case 180:
                                    ZoomAllScaleFactor = 0.8 * Math.Min(ScreenSize.Width / extent.X, ScreenSize.Height / extent.Y);
                                    _pntZoomAllScreenOffset.X = -AreaLimits.Max.X - ((ScreenSize.Width / ZoomAllScaleFactor) - extent.X) / 2.0;
                                    _pntZoomAllScreenOffset.Y = -AreaLimits.Max.Y - ((ScreenSize.Height / ZoomAllScaleFactor) - extent.Y) / 2.0;
                                    break;

                                // At 270, rotated X is Y and rotated Y is minus X, so the edges
                                // are Min.Y and minus Max.X.
                                case 270:
                                    ZoomAllScaleFactor = 0.8 * Math.Min(ScreenSize.Width / extent.Y, ScreenSize.Height / extent.X);
                                    _pntZoomAllScreenOffset.X = AreaLimits.Min.Y - ((ScreenSize.Width / ZoomAllScaleFactor) - extent.Y) / 2.0;
                                    _pntZoomAllScreenOffset.Y = -AreaLimits.Max.X - ((ScreenSize.Height / ZoomAllScaleFactor) - extent.X) / 2.0;
                                    break;

                                // Example on a 640 by 390 screen with limits (0,0) to (1000,500):
                                // the ratios are 0.64 and 0.78, so the scale is 0.512. The visible
                                // width is 1250, so Offset.X is -125. The visible height is about
                                // 761.7, so Offset.Y is about -130.9, leaving 64 pixels of margin
                                // on each side horizontally.
                                default:
                                    ZoomAllScaleFactor = 0.8 * Math.Min(ScreenSize.Width / extent.X, ScreenSize.Height / extent.Y);
                                    _pntZoomAllScreenOffset.X = AreaLimits.Min.X - ((ScreenSize.Width / ZoomAllScaleFactor) - extent.X) / 2.0;
                                    _pntZoomAllScreenOffset.Y = AreaLimits.Min.Y - ((ScreenSize.Height / ZoomAllScaleFactor) - extent.Y) / 2.0;
                                    break;
                            }
                            break;

                        // XZR uses the same fit as XZ; the mirroring happens only in
                        // GetScreenPoint.
                        case DrawingPlane.XZ:
                        case DrawingPlane.XZR:
                            ZoomAllScaleFactor = 0.8 * Math.Min(ScreenSize.Width / extent.X, ScreenSize.Height / extent.Z);
                            _pntZoomAllScreenOffset.X = AreaLimits.Min.X - ((ScreenSize.Width / ZoomAllScaleFactor) - extent.X) / 2.0;
                            _pntZoomAllScreenOffset.Y = AreaLimits.Min.Z - ((ScreenSize.Height / ZoomAllScaleFactor) - extent.Z) / 2.0;
                            break;

                        case DrawingPlane.YZ:
                        case DrawingPlane.YZR:
                            ZoomAllScaleFactor = 0.8 * Math.Min(ScreenSize.Width / extent.Y, ScreenSize.Height / extent.Z);
                            _pntZoomAllScreenOffset.X = AreaLimits.Min.Y - ((ScreenSize.Width / ZoomAllScaleFactor) - extent.Y) / 2.0;
                            _pntZoomAllScreenOffset.Y = AreaLimits.Min.Z - ((ScreenSize.Height / ZoomAllScaleFactor) - extent.Z) / 2.0;
                            break;

                        // The transposed planes put the second named axis across and the first up,
                        // matching GetScreenPoint, except YZT, which keeps Y across and Z up.
                        case DrawingPlane.XYT:
                            ZoomAllScaleFactor = 0.8 * Math.Min(ScreenSize.Width / extent.Y, ScreenSize.Height / extent.X);
                            _pntZoomAllScreenOffset.X = AreaLimits.Min.Y - ((ScreenSize.Width / ZoomAllScaleFactor) - extent.Y) / 2.0;
                            _pntZoomAllScreenOffset.Y = AreaLimits.Min.X - ((ScreenSize.Height / ZoomAllScaleFactor) - extent.X) / 2.0;
                            break;

                        case DrawingPlane.XZT:
                            ZoomAllScaleFactor = 0.8 * Math.Min(ScreenSize.Width / extent.Z, ScreenSize.Height / extent.X);
                            _pntZoomAllScreenOffset.X = AreaLimits.Min.Z - ((ScreenSize.Width / ZoomAllScaleFactor) - extent.Z) / 2.0;
                            _pntZoomAllScreenOffset.Y = AreaLimits.Min.X - ((ScreenSize.Height / ZoomAllScaleFactor) - extent.X) / 2.0;
                            break;

                        case DrawingPlane.YZT:
                            ZoomAllScaleFactor = 0.8 * Math.Min(ScreenSize.Width / extent.Y, ScreenSize.Height / extent.Z);
                            _pntZoomAllScreenOffset.X = AreaLimits.Min.Y - ((ScreenSize.Width / ZoomAllScaleFactor) - extent.Y) / 2.0;
                            _pntZoomAllScreenOffset.Y = AreaLimits.Min.Z - ((ScreenSize.Height / ZoomAllScaleFactor) - extent.Z) / 2.0;
                            break;
                    }
                    // Applies the new fit at once, which discards any pan or zoom the user made.
                    SetZoomAll();
                }
            }
            catch (Exception e)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException("Transform", "CalculateMaxZoom", e);
            }
        }

        /// <summary>
        /// Restores the last fitted scale and offset without recomputing them.
        /// </summary>
        public static void SetZoomAll()
        {
            ScaleFactor = ZoomAllScaleFactor;
            Offset = _pntZoomAllScreenOffset;
        }

        /// <summary>
        /// Rotates a point about the Z axis in 90 degree steps for the XY plane only, leaving Z
        /// untouched. At 90, (3, 5) becomes (-5, 3). Other planes and rotation 0 return the input
        /// unchanged.
        /// </summary>
        public static Vector GetRotatedWorldPoint(Vector v)
        {
            Vector result = v;
            if (Plane == DrawingPlane.XY)
            {
                switch (_iViewXYRotation)
                {
                    case 90:
                        result.X = -v.Y;
                        result.Y = v.X;
                        return result;

                    case 180:
                        result.X = -v.X;
                        result.Y = -v.Y;
                        return result;

                    case 270:
                        result.X = v.Y;
                        result.Y = -v.X;
                        return result;
                }
            }
            return v;
        }

        /// <summary>
        /// Pixel Y grows downward, so most planes subtract from ScreenSize.Height to draw world up
        /// as screen up. The transposed planes skip this flip. The ScreenOffset getter and Offset
        /// give the same value here.
        /// </summary>
        public static Point GetScreenPoint(Vector position)
        {
            double screenX = 0.0;
            double screenY = 0.0;
            try
            {
                switch (Plane)
                {
                    case DrawingPlane.XY:
                        {
                            // With the fit from the CalculateMaxZoom example, world (0,0) lands at
                            // about (64, 323) and (1000,500) at about (576, 67).
                            Vector rotatedWorldPoint = GetRotatedWorldPoint(position);
                            screenX = (rotatedWorldPoint.X - ScreenOffset.X) * ScaleFactor;
                            screenY = ScreenSize.Height - ((rotatedWorldPoint.Y - Offset.Y) * ScaleFactor);
                            break;
                        }
                    case DrawingPlane.XZ:
                        screenX = (position.X - ScreenOffset.X) * ScaleFactor;
                        screenY = ScreenSize.Height - ((position.Z - Offset.Y) * ScaleFactor);
                        break;

                    case DrawingPlane.YZ:
                        screenX = (position.Y - ScreenOffset.X) * ScaleFactor;
                        screenY = ScreenSize.Height - ((position.Z - Offset.Y) * ScaleFactor);
                        break;

                    case DrawingPlane.XZR:
                        // Mirrored horizontally by measuring from the right screen edge.
                        screenX = ScreenSize.Width - ((position.X - ScreenOffset.X) * ScaleFactor);
                        screenY = ScreenSize.Height - ((position.Z - Offset.Y) * ScaleFactor);
                        break;

                    case DrawingPlane.YZR:
                        screenX = ScreenSize.Width - ((position.Y - ScreenOffset.X) * ScaleFactor);
                        screenY = ScreenSize.Height - ((position.Z - Offset.Y) * ScaleFactor);
                        break;

                    case DrawingPlane.XYT:
                        screenX = (position.Y - ScreenOffset.X) * ScaleFactor;
                        screenY = (position.X - ScreenOffset.Y) * ScaleFactor;
                        break;

                    case DrawingPlane.XZT:
                        screenX = (position.Z - ScreenOffset.X) * ScaleFactor;
                        screenY = (position.X - ScreenOffset.Y) * ScaleFactor;
                        break;

                    case DrawingPlane.YZT:
                        screenX = (position.Y - ScreenOffset.X) * ScaleFactor;
                        screenY = (position.Z - ScreenOffset.Y) * ScaleFactor;
                        break;
                }
            }
            catch (Exception e)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException("Transform", "GetScreenPoint", e);
            }
            // Convert.ToInt32 rounds halves to even and throws OverflowException for values
            // outside the int range. The call sits outside the try, so such errors bypass
            // ReThrowException.
            return new Point(Convert.ToInt32(screenX), Convert.ToInt32(screenY));
        }

        /// <summary>
        /// Projects each vertex in order with GetScreenPoint; an empty input gives an empty array.
        /// </summary>
        public static Point[] GetScreenPoints(params Vector[] vertex)
        {
            Point[] pointArray = new Point[vertex.Length];
            try
            {
                int lastIndex = vertex.Length - 1;
                for (int i = 0; i <= lastIndex; i++)
                {
                    pointArray[i] = GetScreenPoint(vertex[i]);
                }
            }
            catch (Exception e)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException("Transform", "GetScreenPoints", e);
            }
            return pointArray;
        }

        /// <summary>
        /// List overload with the same order and per-point projection as the array overload.
        /// </summary>
        public static Point[] GetScreenPoints(List<Vector> vertex)
        {
            Point[] pointArray = new Point[vertex.Count];
            try
            {
                int lastIndex = vertex.Count - 1;
                for (int i = 0; i <= lastIndex; i++)
                {
                    pointArray[i] = GetScreenPoint(vertex[i]);
                }
            }
            catch (Exception e)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException("Transform", "GetScreenPoints", e);
            }
            return pointArray;
        }

        /// <summary>
        /// Grows the limits to include the position scaled by 1.2 about the origin. Each axis is
        /// checked on its own and the limits only widen. With Min.X at 0, a position X of -100
        /// becomes -120 and sets Min.X to -120. The view is not refitted until CalculateMaxZoom
        /// runs.
        /// </summary>
        public static void SetViewLimits(Vector position)
        {
            try
            {
                position.Scale(1.2);
                Vector fromMin = position - AreaLimits.Min;
                if (fromMin.X < 0.0)
                {
                    _areaLimits.Min.X = position.X;
                }
                if (fromMin.Y < 0.0)
                {
                    _areaLimits.Min.Y = position.Y;
                }
                if (fromMin.Z < 0.0)
                {
                    _areaLimits.Min.Z = position.Z;
                }
                Vector fromMax = position - AreaLimits.Max;
                if (fromMax.X > 0.0)
                {
                    _areaLimits.Max.X = position.X;
                }
                if (fromMax.Y > 0.0)
                {
                    _areaLimits.Max.Y = position.Y;
                }
                if (fromMax.Z > 0.0)
                {
                    _areaLimits.Max.Z = position.Z;
                }
            }
            catch (Exception e)
            {
                DRAVEVIO.Robotics.Tps.Resources.ExceptionHandler.ReThrowException("Transform", "SetViewLimits", e);
            }
        }
    }
}
