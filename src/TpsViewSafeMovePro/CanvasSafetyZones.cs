using DRAVEVIO.Robotics.Drawing2D;
using DRAVEVIO.Robotics.Tps.Resources;
using System;

namespace TpsViewSafeMovePro
{
    /// <summary>
    /// A canvas controller representing Safety Zones
    /// </summary>
    public class CanvasSafetyZones : DrawCanvas
    {
        public event EventHandler GraphicDepthChanged;
        private DrawWorldCs _drawWorldCs;
        private DrawRobotBase _drawRobotBase;
        private DrawSafetyZones _drawSafetyZones;
        private DrawTool _drawTool;
        private DriveModuleManager _driveModuleMgr;
        private bool _bUpdateZoomAllRequest;

        /// <summary>
        /// Notifies subscribers that depth by 3D has been changed.
        /// </summary>
        private void OnGraphicDepthChanged()
        {
            // Copied to a local so a subscriber that unsubscribes between the null check and the
            // call cannot cause a null invocation.
            EventHandler handler = GraphicDepthChanged;
            if (handler != null)
                handler(this, null);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="driveModuleMgr">The drive module manager object</param>
        /// <param name="enableViolationView">A boolean value indicating weather the canvas is used to display violation view.</param>
        public CanvasSafetyZones(DriveModuleManager driveModuleMgr, bool enableViolationView)
        {
            try
            {
                _driveModuleMgr = driveModuleMgr;
                this.ShowGridLines = true;
                // The flange and tool are only drawn in violation view, but the tool object is
                // always created so ToolGraphic and UpdateActiveTool can use it in either mode.
                if (enableViolationView)
                {
                    AddDynGraphicObj(new DrawFlange(driveModuleMgr));
                }
                _drawTool = new DrawTool(_driveModuleMgr);
                if (enableViolationView)
                {
                    AddDynGraphicObj(_drawTool);
                }
                _drawSafetyZones = new DrawSafetyZones(this, driveModuleMgr, enableViolationView);
                AddStaticGraphicObj(_drawSafetyZones);
                _drawRobotBase = new DrawRobotBase(driveModuleMgr);
                AddStaticGraphicObj(_drawRobotBase);
                _drawWorldCs = new DrawWorldCs();
                AddStaticGraphicObj(_drawWorldCs);
                // The plane must be set before limits are computed, because the limits depend on
                // it.
                Transform.Plane = DrawingPlane.XY;
                UpdateLimits();
                UpdateGraphic(true);
                // Set after the initial UpdateLimits, which cleared it, so the first ZoomAll
                // recalculates limits once the canvas has its final size.
                _bUpdateZoomAllRequest = true;
            }
            catch (Exception err)
            {
                ExceptionHandler.ReThrowException(this, "CanvasSafetyZones", err);
            }
        }

        /// <summary>
        /// Gets the tool graphic
        /// </summary>
        public DrawTool ToolGraphic
        {
            get
            {
                return _drawTool;
            }
        }

        /// <summary>
        /// Method responsible for disposing unmanaged resources - none in this case.
        /// </summary>
        /// <param name="disposing">Flag indicating whether this method was called from Dispose or from
        /// the destructor.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (_drawWorldCs != null)
                    {
                        _drawWorldCs.Dispose();
                        _drawWorldCs = null;
                    }
                    if (_drawSafetyZones != null)
                    {
                        _drawSafetyZones.Dispose();
                        _drawSafetyZones = null;
                    }
                    if (_drawRobotBase != null)
                    {
                        _drawRobotBase.Dispose();
                        _drawRobotBase = null;
                    }
                    if (_drawTool != null)
                    {
                        _drawTool.Dispose();
                        _drawTool = null;
                    }
                    // The manager is only released, not disposed, because this canvas received it
                    // from its caller and does not own it.
                    _driveModuleMgr = null;
                }
                catch (Exception err)
                {
                    ExceptionHandler.HandleException(this, "Dispose", err);
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Zooms the canvas to show all graphics on canvas
        /// </summary>
        public sealed override void ZoomAll()
        {
            try
            {
                // Limits are recalculated only when a zone was shown, hidden or highlighted since
                // the last calculation, which avoids rescanning every object on each zoom.
                ZoomAll(_bUpdateZoomAllRequest);
            }
            catch (Exception err)
            {
                ExceptionHandler.ReThrowException(this, "ZoomAll", err);
            }
        }

        /// <summary>
        /// Zooms the canvas to show all graphics on canvas.
        /// </summary>
        /// <param name="updateLimits">A flag indicating whether to update limits before zooming all.</param>
        private void ZoomAll(bool updateLimits)
        {
            try
            {
                if (updateLimits)
                {
                    UpdateLimits();
                }
                base.ZoomAll();
            }
            catch (Exception err)
            {
                ExceptionHandler.ReThrowException(this, "ZoomAll", err);
            }
        }
        
        /// <summary>
        /// Updates drawing limits based on the geometry currently displayed on Safety Zones View.
        /// </summary>
        private void UpdateLimits()
        {
            // Limits are rebuilt from scratch: the transform is reset, then every static and
            // dynamic object contributes its extents before the area and maximum zoom are derived
            // from them.
            try
            { 
                Transform.ResetGraphic();
                // Static graphic objects
                foreach (DrawBaseObj drawObj in this.StaticDrawObjects)
                {
                    drawObj.SetLimits();
                }
                // Dynamic graphic objects
                foreach (DrawBaseObj drawObj in this.DynamicDrawObjects)
                {
                    drawObj.SetLimits();
                }
                Transform.AdjustAreaLimits();
                Transform.CalculateMaxZoom();
                // Clearing the request means the next ZoomAll reuses these limits until zone
                // visibility changes again.
                _bUpdateZoomAllRequest = false;
            }
            catch (Exception err)
            {
                ExceptionHandler.ReThrowException(this, "UpdateLimits", err);
            }
        }

        /// <summary>
        /// Event handler used to take part in the the update graphics in the UI thread.
        /// </summary>
        /// <param name="sender">The object that has raised the event.</param>
        /// <param name="e">The event parameters.</param>
        private void GuiUpdate(object sender, EventArgs e)
        {
            try
            {
                // Locking the canvas serializes this redraw with other code that locks the same
                // instance.
                lock(this)
                    base.UpdateGraphic(false);
            }
            catch (Exception err)
            {
                ExceptionHandler.ReThrowException(this, "GuiUpdate", err);
            }
        }

        /// <summary>
        /// Updates the whole graphic on canvas.
        /// </summary>
        /// <param name="redrawAll">A flag indicating whether to redraw all or just update affected areas.</param>
        public sealed override void UpdateGraphic(bool redrawAll)
        {
            try
            {
                base.UpdateGraphic(redrawAll);
            }
            catch (Exception err)
            {
                ExceptionHandler.ReThrowException(this, "UpdateGraphic", err);
            }
        }

        /// <summary>
        /// Updates the active tool.
        /// </summary>
        public void UpdateActiveTool()
        {
            try
            {
                // With no active tool the current tool graphic is kept. It is reassigned only when
                // the id differs, which avoids replacing an equal tool.
                if (_driveModuleMgr.ActiveTool != null)
                {
                    if ((_drawTool.CurrentTool == null) || (_drawTool.CurrentTool.Id != _driveModuleMgr.ActiveTool.Id))
                    {
                        _drawTool.CurrentTool = _driveModuleMgr.ActiveTool;
                    }
                }
            }
            catch (Exception err)
            {
                ExceptionHandler.ReThrowException(this, "UpdateActiveTool", err);
            }
        }

        /// <summary>
        /// Zooms the last violated TCP.
        /// </summary>
        public void ZoomTCP()
        {
            try
            {
                // Without a supported last violation there is no status to read the TCP from, so
                // the view is left unchanged.
                if (!_driveModuleMgr.HasSupportedLastViolation())
                {
                    return;
                }

                DRAVEVIO.Robotics.Safety.Vector vtcp = new DRAVEVIO.Robotics.Safety.Vector(_driveModuleMgr.LastViolatedSupervisionStatus.GetTCP());
                DRAVEVIO.Robotics.Safety.Frame robottcp = new DRAVEVIO.Robotics.Safety.Frame(vtcp.X, vtcp.Y, vtcp.Z);

                // Find out the last violated tool.
                DRAVEVIO.Robotics.Safety.Tool violatedtool = null;
                foreach (DRAVEVIO.Robotics.Safety.Tool tool in _driveModuleMgr.DriveModule.Tools)
                {
                    if (tool.Id == _driveModuleMgr.LastViolatedSupervisionStatus.ToolId)
                    {
                        violatedtool = tool;
                        break;
                    }
                }
                // The violation refers to a tool id that matches no configured tool, so there is
                // no tool point to zoom to and the view is left unchanged.
                if (violatedtool == null)
                {
                    return;
                }

                // Calculate TCP
                DRAVEVIO.Robotics.Safety.Frame toolframe = new DRAVEVIO.Robotics.Safety.Frame(violatedtool.CenterPoint, violatedtool.Orientation.Orientation);
                // The flange frame from the supervision status is combined with the violated
                // tool's frame, so the translation is the tool point in world coordinates rather
                // than the flange position.
                DRAVEVIO.Robotics.Safety.Vector tcp = DRAVEVIO.Robotics.Safety.Frame.Multiply(robottcp, toolframe).Trans;

                // Calculates optimal zoom size
                double horizontal = this.ClientSize.Width / 3000.0;  // 3 meters on the horizonal direction
                double zoomout = Transform.ZoomAllScaleFactor * 0.3;  // 30% zoom out. 
                // The scale never drops below 30% of the zoom-all scale. When that floor applies,
                // further zooming out is limited.
                if (horizontal < zoomout)
                {
                    Transform.ScaleFactor = zoomout;
                    ZoomLimitation = ZoomLimit.ZoomOut;
                }
                else
                {
                    Transform.ScaleFactor = horizontal;
                    ZoomLimitation = ZoomLimit.None;
                }

                // Centers TCP
                DRAVEVIO.Robotics.Safety.Vector axis;
                switch (Transform.Plane)
                {
                    case DrawingPlane.XY:
                        // Calculates axis relative rotation
                        axis = Transform.GetRotatedWorldPoint(tcp);
                        // In the XY plane the TCP is first rotated into view coordinates, so
                        // centring uses the rotated point; the other planes take two world
                        // components directly.
                        Transform.Offset.X = axis.X - (this.ClientSize.Width / 2.0 / Transform.ScaleFactor);
                        Transform.Offset.Y = axis.Y - (this.ClientSize.Height / 2.0 / Transform.ScaleFactor);
                        break;
                    case DrawingPlane.XZ:
                    case DrawingPlane.XZR:
                        // Offset is the world coordinate at the canvas origin; subtracting half
                        // the client size in world units centres the TCP. Example: width 600 px at
                        // scale 0.2 px/mm gives 1500 mm, so Offset.X = tcp.X - 1500.
                        Transform.Offset.X = tcp.X - (this.ClientSize.Width / 2.0 / Transform.ScaleFactor);
                        Transform.Offset.Y = tcp.Z - (this.ClientSize.Height / 2.0 / Transform.ScaleFactor);
                        break;
                    case DrawingPlane.YZ:
                    case DrawingPlane.YZR:
                        Transform.Offset.X = tcp.Y - (this.ClientSize.Width / 2.0 / Transform.ScaleFactor);
                        Transform.Offset.Y = tcp.Z - (this.ClientSize.Height / 2.0 / Transform.ScaleFactor);
                        break;
                }
                SetDepthByPosition(tcp); 
            }
            catch (Exception err)
            {
                ExceptionHandler.ReThrowException(this, "ZoomTCP", err);
            }
        }

        /// <summary>
        /// Sets the depth by 3D.
        /// </summary>
        /// <param name="position">The position to which the depth by 3D will be updated.</param>
        private void SetDepthByPosition(DRAVEVIO.Robotics.Safety.Vector position)
        {
            try
            {
                // With no recorded violation this is treated as not a safety stop.
                bool safetyStop = (_driveModuleMgr.LastViolatedSupervisionStatus != null ?
                    (_driveModuleMgr.LastViolatedSupervisionStatus.LastSafetyViolation.LastViolationType == DRAVEVIO.Robotics.Dcl.SupervisionType.SafetyStop)
                    : false);
                // Depth places the cutting plane in front of the TCP along the viewing axis; the
                // sign flips for the reversed planes (XZR, YZR). A safety stop puts the plane 100
                // mm from the point. Otherwise the plane is moved out to 1000 mm only when it is
                // closer than that, and a plane that is already further away is kept.
                switch (Transform.Plane)
                {
                    case DrawingPlane.XZ:
                        if (safetyStop)
                        {
                            Transform.Depth3D.Y = position.Y - 100;
                            // Subscribers are expected to redraw after a depth change; this branch
                            // does not call UpdateGraphic itself.
                            OnGraphicDepthChanged();
                        }
                        else if (Transform.Depth3D.Y > (position.Y - 1000))
                        {
                            Transform.Depth3D.Y = position.Y - 1000;
                            OnGraphicDepthChanged();
                        }
                        else
                        {
                            // The depth is unchanged, so only a full redraw is needed to show the
                            // new zoom and offset.
                            UpdateGraphic(true);
                        }
                        break;
                    case DrawingPlane.XZR:
                        if (safetyStop)
                        {
                            Transform.Depth3D.Y = position.Y + 100;
                            OnGraphicDepthChanged();
                        }
                        else if (Transform.Depth3D.Y < (position.Y + 1000))
                        {
                            Transform.Depth3D.Y = position.Y + 1000;
                            OnGraphicDepthChanged();
                        }
                        else
                        {
                            UpdateGraphic(true);
                        }
                        break;
                    case DrawingPlane.YZ:
                        if (safetyStop)
                        {
                            Transform.Depth3D.X = position.X + 100;
                            OnGraphicDepthChanged();
                        }
                        else if (Transform.Depth3D.X < (position.X + 1000))
                        {
                            Transform.Depth3D.X = position.X + 1000;
                            OnGraphicDepthChanged();
                        }
                        else
                        {
                            UpdateGraphic(true);
                        }
                        break;
                    case DrawingPlane.YZR:
                        if (safetyStop)
                        {
                            Transform.Depth3D.X = position.X - 100;
                            OnGraphicDepthChanged();
                        }
                        else if (Transform.Depth3D.X > (position.X - 1000))
                        {
                            Transform.Depth3D.X = position.X - 1000;
                            OnGraphicDepthChanged();
                        }
                        else
                        {
                            UpdateGraphic(true);
                        }
                        break;
                    // The XY plane has no depth adjustment, so only a redraw is done.
                    default:
                        UpdateGraphic(true);
                        break;
                }
            }
            catch (Exception err)
            {
                // Failures here are handled rather than rethrown, so ZoomTCP still completes after
                // its zoom and offset have been applied.
                ExceptionHandler.HandleException(this, "SetDepthByPosition", err);
            }
        }
     
        /// <summary>
        /// Show or hide the world coordinate system
        /// </summary>
        public bool ShowWorldCoordSystem
        {
            get
            {
                // Reports false after disposal instead of throwing.
                return _drawWorldCs != null && _drawWorldCs.Visible;
            }
            set
            {
                if (_drawWorldCs != null)
                {
                    _drawWorldCs.Visible = value;
                }
            }
        }

        /// <summary>
        /// Show or hide the safety zone text
        /// </summary>
        public bool ShowSafetyZoneText
        {
            get
            {
                return _drawSafetyZones.ShowSafetyZoneText;
            }
            set
            {
                _drawSafetyZones.ShowSafetyZoneText = value;
            }
        }

        /// <summary>
        /// Gets the safety zone graphic
        /// </summary>
        public DrawSafetyZones SafetyZones
        {
            get
            {
                return _drawSafetyZones;
            }
        }

        /// <summary>
        /// Shows the safety zone with the given name
        /// </summary>
        /// <param name="name">Name</param>
        public void ShowSafetyZone(string name)
        {
            try
            {
                _drawSafetyZones.ShowSafetyZone(name);
                // The visible geometry changed, so the next ZoomAll must recompute limits to
                // include or exclude this zone.
                _bUpdateZoomAllRequest = true;
            }
            catch (Exception err)
            {
                ExceptionHandler.ReThrowException(this, "ShowSafetyZone", err);
            }
        }

        /// <summary>
        /// Hides the safety zone with the given name
        /// </summary>
        /// <param name="name">Name</param>
        public void HideSafetyZone(string name)
        {
            try
            {
                _drawSafetyZones.HideSafetyZone(name);
                _bUpdateZoomAllRequest = true;
            }
            catch (Exception err)
            {
                ExceptionHandler.ReThrowException(this, "HideSafetyZone", err);
            }
        }

        /// <summary>
        /// Show the violated safety zone
        /// </summary>
        /// <param name="name">Safety zone name</param>
        /// <returns>True if the safety zone is violated, false otherwise.</returns>
        public bool ShowViolatedSafetyZone(string name)
        {
            return ShowViolatedSafetyZone(name, true);
        }

        /// <summary>
        /// Show the violated safety zone.
        /// </summary>
        /// <param name="name">Safety zone name.</param>
        /// <param name="hideNotViolated">A flag indicating whether to hide not violated safety zone.</param>
        /// <returns>True if the safety zone is violated, false otherwise.</returns>
        public bool ShowViolatedSafetyZone(string name, bool hideNotViolated)
        {
            try
            {
                // The request is set before the call, so limits are recomputed on the next ZoomAll
                // even if highlighting throws.
                _bUpdateZoomAllRequest = true;

                return _drawSafetyZones.ShowViolatedSafetyZone(name, hideNotViolated);
            }
            catch (Exception err)
            {
                ExceptionHandler.ReThrowException(this, "ShowViolatedSafetyZone", err);
            }
            // Reached only when ReThrowException does not throw; it reports the zone as not
            // violated.
            return false;
        }
    }
}
