/*
 * A Windows Forms canvas that holds two lists of drawable objects and paints them through the
 * shared static Transform, which maps world millimetres to pixels from an Offset and a
 * ScaleFactor. ZoomIn and ZoomOut change that scale about the centre of the canvas, within a band
 * set by the zoom-all scale, and ZoomLimitReached reports when the zoom enters or leaves a limit.
 * UpdateGraphic moves repaint requests from any thread onto the UI thread. Activate and Deactivate
 * pass on to each drawn object that implements ITpsViewActivation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Taf;

namespace DRAVEVIO.Robotics.Drawing2D
{
    /// <summary>
    /// The control the 2D objects are drawn on: the grid, then the static objects, then the
    /// dynamic ones, then the axis marker, all placed by the static Transform, whose screen size
    /// follows the client area.
    /// </summary>
    public class DrawCanvas : UserControl, ITpsViewActivation
    {
        /// <summary>
        /// Zooming out stops at this share of the zoom-all scale (as Zoom TCP does), zooming in
        /// at this many times the zoom-all scale.
        /// </summary>
        private const double ZOOM_OUT_LIMIT = 0.3;
        private const double ZOOM_IN_LIMIT = 16.0;
        /// <summary>
        /// Each ZoomIn multiplies the scale by this and each ZoomOut divides by it. From the
        /// zoom-all scale, the seventh ZoomIn is clamped at 16 (1.5^7 ≈ 17.1) and the third ZoomOut
        /// at 0.3 (1/1.5^3 ≈ 0.296).
        /// </summary>
        private const double ZOOM_STEP = 1.5;
        /// <summary>
        /// DrawGrid keeps doubling its world step until neighbouring grid lines are at least this
        /// many pixels apart.
        /// </summary>
        private const int GRID_MIN_PIXELS = 20;

        /// <summary>
        /// Static objects are painted before dynamic ones, so dynamic objects appear on top.
        /// Objects added straight through the list properties do not get the Parent assignment that
        /// the Add methods make.
        /// </summary>
        private readonly List<DrawBaseObj> _staticDrawObjects = new List<DrawBaseObj>();
        private readonly List<DrawBaseObj> _dynamicDrawObjects = new List<DrawBaseObj>();
        /// <summary>
        /// The axis marker is owned by the canvas: it is painted last so it sits on top, and it is
        /// disposed in Dispose.
        /// </summary>
        private readonly DrawCoordSys _drawCoordSys = new DrawCoordSys();
        private ZoomLimit _zoomLimitation = ZoomLimit.None;

        /// <summary>
        /// Raised with (zoomInLimit, zoomOutLimit) when a zoom limit is reached or left.
        /// </summary>
        public event Action<bool, bool> ZoomLimitReached;

        /// <summary>
        /// Raised after every repaint.
        /// </summary>
        public event EventHandler CanvasUpdated;

        public DrawCanvas()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
            _drawCoordSys.Parent = this;
        }

        public bool ShowGridLines { get; set; }

        public List<DrawBaseObj> StaticDrawObjects
        {
            get { return _staticDrawObjects; }
        }

        public List<DrawBaseObj> DynamicDrawObjects
        {
            get { return _dynamicDrawObjects; }
        }

        public ZoomLimit ZoomLimitation
        {
            get { return _zoomLimitation; }
            set
            {
                // The event is raised only when the state changes. Repeated zooms against the same
                // limit raise it once, and a return to None raises it with (false, false).
                if (_zoomLimitation != value)
                {
                    _zoomLimitation = value;
                    if (ZoomLimitReached != null)
                    {
                        ZoomLimitReached(value == ZoomLimit.ZoomIn, value == ZoomLimit.ZoomOut);
                    }
                }
            }
        }

        public void AddStaticGraphicObj(DrawBaseObj drawObj)
        {
            // There is no duplicate check. Adding the same object twice puts it in the list twice,
            // so it is painted twice.
            drawObj.Parent = this;
            _staticDrawObjects.Add(drawObj);
        }

        public void AddDynGraphicObj(DrawBaseObj drawObj)
        {
            drawObj.Parent = this;
            _dynamicDrawObjects.Add(drawObj);
        }

        /// <summary>
        /// Fits the view to the area limits of the drawn objects.
        /// </summary>
        public virtual void ZoomAll()
        {
            Transform.ScreenSize = ClientSize;
            Transform.CalculateMaxZoom();
            // When a limit was active, this resets the state and raises ZoomLimitReached(false,
            // false).
            ZoomLimitation = ZoomLimit.None;
            UpdateGraphic(true);
        }

        public void ZoomIn()
        {
            Zoom(ZOOM_STEP);
        }

        public void ZoomOut()
        {
            Zoom(1.0 / ZOOM_STEP);
        }

        /// <summary>
        /// Scales the view about the centre of the canvas, stopping at the zoom limits.
        /// </summary>
        private void Zoom(double factor)
        {
            double min = Transform.ZoomAllScaleFactor * ZOOM_OUT_LIMIT;
            double max = Transform.ZoomAllScaleFactor * ZOOM_IN_LIMIT;
            // This clamps the new scale into [min, max]. For example, with a zoom-all scale of 0.5
            // the band is 0.15 to 8, and a scale of 6 zoomed in by 1.5 gives 9, which is clamped
            // to 8.
            double scale = Math.Max(min, Math.Min(max, Transform.ScaleFactor * factor));
            double halfWidth = ClientSize.Width / 2.0, halfHeight = ClientSize.Height / 2.0;
            // Offset is the world point at the left or bottom edge, so the world point at the
            // centre is Offset + half / scale. Moving Offset by half/old − half/new keeps that
            // centre point still. With half = 200 and the scale going from 1 to 2, Offset grows by
            // 200 − 100 = 100.
            Transform.Offset.X += halfWidth / Transform.ScaleFactor - halfWidth / scale;
            Transform.Offset.Y += halfHeight / Transform.ScaleFactor - halfHeight / scale;
            // This is assigned only after both offset lines, because they must read the old scale.
            Transform.ScaleFactor = scale;
            // The state is set by comparing against the clamp bounds, so it reaches ZoomIn or
            // ZoomOut only when the clamp actually applied.
            ZoomLimitation = scale >= max ? ZoomLimit.ZoomIn : (scale <= min ? ZoomLimit.ZoomOut : ZoomLimit.None);
            UpdateGraphic(true);
        }

        /// <summary>
        /// Repaints the canvas; may be called from any thread.
        /// </summary>
        public virtual void UpdateGraphic(bool redrawAll)
        {
            // On a worker thread, BeginInvoke posts Invalidate to the UI thread and returns
            // without waiting for the repaint.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(Invalidate));
            }
            else
            {
                Invalidate();
            }
        }

        /// <summary>
        /// This has the EventHandler signature, so it can be subscribed directly to other objects'
        /// change events.
        /// </summary>
        public void RequestUpdate(object sender, EventArgs e)
        {
            UpdateGraphic(false);
        }

        public void Activate()
        {
            ForEachActivation(delegate(ITpsViewActivation obj) { obj.Activate(); });
        }

        public void Deactivate()
        {
            ForEachActivation(delegate(ITpsViewActivation obj) { obj.Deactivate(); });
        }

        private void ForEachActivation(Action<ITpsViewActivation> action)
        {
            // The loops iterate over array snapshots, so an action that changes the lists does not
            // break the foreach. Static objects are handled before dynamic ones.
            foreach (DrawBaseObj drawObj in _staticDrawObjects.ToArray())
            {
                if (drawObj is ITpsViewActivation) action((ITpsViewActivation)drawObj);
            }
            foreach (DrawBaseObj drawObj in _dynamicDrawObjects.ToArray())
            {
                if (drawObj is ITpsViewActivation) action((ITpsViewActivation)drawObj);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Transform.ScreenSize = ClientSize;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // An exception from any object's Draw skips the remaining objects for this paint only.
            // It is passed to ExceptionHandler, and CanvasUpdated is still raised afterwards.
            try
            {
                Transform.ScreenSize = ClientSize;
                if (ShowGridLines)
                {
                    DrawGrid(e.Graphics);
                }
                // Array snapshots let a Draw call add or remove objects without ending the loop
                // with an exception.
                foreach (DrawBaseObj drawObj in _staticDrawObjects.ToArray())
                {
                    drawObj.Draw(e.Graphics);
                }
                foreach (DrawBaseObj drawObj in _dynamicDrawObjects.ToArray())
                {
                    drawObj.Draw(e.Graphics);
                }
                _drawCoordSys.Draw(e.Graphics);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "OnPaint", ex);
            }
            if (CanvasUpdated != null)
            {
                CanvasUpdated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Grid lines at round world distances (100 mm doubled until they are at least
        /// GRID_MIN_PIXELS apart), in the two world axes the plane shows.
        /// </summary>
        private void DrawGrid(Graphics g)
        {
            double step = 100.0;
            // For example, at 0.05 px/mm, 100 mm is 5 px, 200 mm is 10 px and 400 mm is 20 px, so
            // the step stops at 400 mm.
            while (step * Transform.ScaleFactor < GRID_MIN_PIXELS)
            {
                step *= 2.0;
            }
            // In the XZR and YZR planes, the code lays out the horizontal world axis from right to
            // left, so grid x positions are flipped against the width.
            bool mirrored = (Transform.Plane == DrawingPlane.XZR) || (Transform.Plane == DrawingPlane.YZR);
            int width = ClientSize.Width, height = ClientSize.Height;
            using (Pen pen = new Pen(Color.Gainsboro))
            {
                // The loop starts at the largest multiple of step at or below Offset.X, which may
                // lie just off the left edge. For example, Offset.X 130 and step 100 give a first
                // line at 100, at a negative pixel x. It ends at the world value of the right
                // edge.
                for (double u = Math.Floor(Transform.Offset.X / step) * step; u <= Transform.Offset.X + width / Transform.ScaleFactor; u += step)
                {
                    int x = (int)((u - Transform.Offset.X) * Transform.ScaleFactor);
                    if (mirrored) x = width - x;
                    g.DrawLine(pen, x, 0, x, height);
                }
                for (double v = Math.Floor(Transform.Offset.Y / step) * step; v <= Transform.Offset.Y + height / Transform.ScaleFactor; v += step)
                {
                    // Screen y grows downward while world v grows upward, so the distance is
                    // measured up from the bottom edge.
                    int y = height - (int)((v - Transform.Offset.Y) * Transform.ScaleFactor);
                    g.DrawLine(pen, 0, y, width, y);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the owned axis marker is disposed. The drawn objects are just removed from
                // the lists, so whoever created them still holds them.
                _drawCoordSys.Dispose();
                _staticDrawObjects.Clear();
                _dynamicDrawObjects.Clear();
            }
            base.Dispose(disposing);
        }
    }
}
