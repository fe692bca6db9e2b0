/*
 * Draws the robot's tool flange as a 20-sided gray cylinder with red, green and blue axis lines,
 * placed at the flange pose reported in the drive module manager's last violated supervision
 * status. The constructor builds the cylinder and axis points in the flange's own frame, and
 * Recalc moves them into scene coordinates. Recalc runs at construction and again on each
 * SafetyViolation event. Draw projects the moved points through Transform and paints the side
 * faces, then the visible end face and the axis lines.
 */
using System;
using System.Drawing;
using DRAVEVIO.Robotics.Safety;
using DRAVEVIO.Robotics.Tps.Resources;

namespace DRAVEVIO.Robotics.Drawing2D
{
    internal sealed class DrawFlange : DrawBaseObj
    {
        /// <summary>
        /// The radius and height come from the manager's Dimension settings and stay fixed for the
        /// lifetime of the object.
        /// </summary>
        public DrawFlange(TpsViewSafeMovePro.DriveModuleManager driveModuleMgr)
        {
            try
            {
                _driveModuleMgr = driveModuleMgr;
                // The handler stays registered until Dispose removes it.
                _driveModuleMgr.SafetyViolation += OnSafetyViolation; 
                _dblRadius = driveModuleMgr.Dimension.FlangeRadius;
                // The negated height puts the back face at Z = -FlangeHeight, behind the front
                // face at Z = 0.
                _dblHeight = - driveModuleMgr.Dimension.FlangeHeight;

                // The points are the origin, ±1.4R along X, ±1.4R along Y, a point 1.2 times the
                // height behind the flange, and R along +Z. Draw uses entries 2, 4 and 6 as the
                // axis-line ends and entry 5 to judge which face is visible.
                _pntMidLine = new Vector[]
                {
                    new Vector(0, 0, 0),
                    new Vector(-1.4 * _dblRadius, 0, 0),
                    new Vector(1.4 * _dblRadius, 0, 0),
                    new Vector(0, -1.4 * _dblRadius, 0),
                    new Vector(0, 1.4 * _dblRadius, 0),
                    new Vector(0, 0, -1.2 * driveModuleMgr.Dimension.FlangeHeight),
                    new Vector(0, 0, _dblRadius)
                };

                _pntFlangeFront = new Vector[20];
                _pntFlangeBack = new Vector[_pntFlangeFront.Length];
                _vtxFlangeFront = new Vector[_pntFlangeFront.Length];
                _vtxFlangeBack = new Vector[_pntFlangeFront.Length];
                _vtxMidLine = new Vector[_pntMidLine.Length];

                // The angle starts at 2π and drops by 18 degrees per vertex, so the ring runs
                // clockwise in the flange XY plane. Example: i = 0 gives (R, 0) and i = 5 gives
                // (0, -R).
                double angle = Math.PI * 2;
                double dAngle = -2.0 * Math.PI / _pntFlangeFront.Length;
                for (int i = 0; i < _pntFlangeFront.Length; ++i)
                {
                    _pntFlangeFront[i].X = Math.Cos(angle) * _dblRadius;
                    _pntFlangeFront[i].Y = Math.Sin(angle) * _dblRadius;
                    _pntFlangeFront[i].Z = 0;
                    // Each back vertex matches the front vertex with the same index, differing
                    // only in Z.
                    _pntFlangeBack[i] = _pntFlangeFront[i];
                    _pntFlangeBack[i].Z = _dblHeight;
                    angle += dAngle;
                }
                // Computes the scene vertices at once. If no supported violation exists yet, the
                // output arrays keep their initial values.
                Recalc();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DrawFlange", ex);
            }
        }

        /// <summary>
        /// Only updates the scene vertices; the new pose appears on the next Draw.
        /// </summary>
        private void OnSafetyViolation(Object sender, TpsViewSafeMovePro.SafetyViolationEventArgs args)
        {
            try
            {
                Recalc();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "OnSafetyViolation", ex);
            }
        }

        public override void Dispose()
        {
            try
            {
                // The handler is removed before the base class releases the pen and brush, so
                // later violations no longer reach this object.
                if(_driveModuleMgr != null)
                    _driveModuleMgr.SafetyViolation -= OnSafetyViolation;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Dispose", ex);
            }
            base.Dispose();
        }

        public override void Draw(Graphics g)
        {
            try
            {
                // Uses the flange origin as the visibility test for the whole flange.
                if (!IsVisible(_vtxMidLine[0]))
                    return;
                double dblDrawableFlangeRadius = _dblRadius*Transform.ScaleFactor;
                // The radius is converted to pixels. Example: R = 25 at scale 0.2 gives 5 pixels,
                // which is drawn, but without axis lines, which need at least 10.
                if (dblDrawableFlangeRadius < 4) //Not worth drawing it.
                    return;

                Point[] ptrFlangeFront = Transform.GetScreenPoints(_vtxFlangeFront);
                Point[] ptrFlangeBack = Transform.GetScreenPoints(_vtxFlangeBack);
                Point[] ptrMidLine = Transform.GetScreenPoints(_vtxMidLine);
                Point[] ptrArea = new Point[4];
                // Starts the search at the screen height, so that if no back vertex is higher on
                // screen, the walk starts at index 0.
                int yMin = Transform.ScreenSize.Height;
                int yIndex = 0;
                int i;
                // Finds the back vertex highest on screen, meaning the smallest Y, so the side
                // faces are painted starting from there.
                for (i = 0; i < ptrFlangeFront.Length; ++i)
                    if (ptrFlangeBack[i].Y < yMin)
                    {
                        yMin = ptrFlangeBack[i].Y;
                        yIndex = i;
                    }

                _pen.Width = 1;
                _pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                _pen.Color = Color.Black;
                _brush.Color = Color.Gray;
                // Paints all 20 side quads once each, walking round the ring from yIndex. Each
                // quad joins front k, front k+1, back k+1 and back k.
                for (i = 0; i < ptrFlangeFront.Length; ++i)
                {
                    if (yIndex < ptrFlangeFront.Length - 1)
                    {
                        ptrArea[0] = ptrFlangeFront[yIndex];
                        ptrArea[1] = ptrFlangeFront[yIndex + 1];
                        ptrArea[2] = ptrFlangeBack[yIndex + 1];
                        ptrArea[3] = ptrFlangeBack[yIndex];
                    }
                    else
                    {
                        // The last quad closes the ring by joining vertex 19 back to vertex 0.
                        ptrArea[0] = ptrFlangeFront[ptrFlangeFront.Length - 1];
                        ptrArea[1] = ptrFlangeFront[0];
                        ptrArea[2] = ptrFlangeBack[0];
                        ptrArea[3] = ptrFlangeBack[ptrFlangeFront.Length - 1];
                    }
                    g.FillPolygon(_brush, ptrArea);
                    g.DrawPolygon(_pen, ptrArea);
                    // Wraps the index to 0 after 19, so a walk that starts mid-ring still covers
                    // every face.
                    ++yIndex;
                    if (yIndex > ptrFlangeFront.Length - 1)
                        yIndex = 0;
                }

                // Width 2 for the end-face outline; the pen state set here carries into the axis
                // lines below unless changed.
                _pen.Width = 2;
                bool bTopFlangeIsVisible;
                // Each plane compares the origin with the point behind the flange along the depth
                // axis that plane looks down, so it can decide whether the front face is towards
                // the viewer.
                switch (Transform.Plane)
                {
                    case DrawingPlane.XY:
                        // In the XY view, the front face counts as visible when the origin is at
                        // least as high in Z as the point behind it.
                        bTopFlangeIsVisible = _vtxMidLine[0].Z >= _vtxMidLine[5].Z;
                        break;
                    case DrawingPlane.XZ:
                        bTopFlangeIsVisible = _vtxMidLine[0].Y < _vtxMidLine[5].Y;
                        break;
                    case DrawingPlane.XZR:
                        bTopFlangeIsVisible = _vtxMidLine[0].Y > _vtxMidLine[5].Y;
                        break;
                    case DrawingPlane.YZ:
                        bTopFlangeIsVisible = _vtxMidLine[0].X > _vtxMidLine[5].X;
                        break;
                    case DrawingPlane.YZR:
                        bTopFlangeIsVisible = _vtxMidLine[0].X < _vtxMidLine[5].X;
                        break;
                    // Planes not listed always show the front face.
                    default: //Rotated Crd Systems:
                        bTopFlangeIsVisible = true;
                        break;
                }
                if (bTopFlangeIsVisible)
                {
                    _brush.Color = Color.DarkGray; //Visible
                    g.DrawPolygon(_pen, ptrFlangeFront);
                    g.FillPolygon(_brush, ptrFlangeFront);

                    // The lines run from the origin: red to +X, green to +Y and blue to +Z.
                    if (dblDrawableFlangeRadius >= 10)  //Only draw the lines if radius is at least 10 pixels.
                    {
                        _pen.Width = 3;
                        _pen.Color = Color.Red;
                        DrawLine(g, _pen, ptrMidLine[0], ptrMidLine[2]);
                        _pen.Color = Color.LimeGreen;
                        DrawLine(g, _pen, ptrMidLine[0], ptrMidLine[4]);
                        _pen.Color = Color.Blue;
                        DrawLine(g, _pen, ptrMidLine[0], ptrMidLine[6]);
                    }
                }
                else
                {
                    // When the front face is hidden, only the back face is filled, and no axis
                    // lines are drawn.
                    _brush.Color = Color.Gray; //not visible
                    g.DrawPolygon(_pen, ptrFlangeBack);
                    g.FillPolygon(_brush, ptrFlangeBack);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "Draw", ex);
            }
        }

        /// <summary>
        /// Registers two opposite corners of a cube with half-side _dblRadius, centred on the scene
        /// origin whatever the current flange pose.
        /// </summary>
        public override void SetLimits()
        {
            try
            {
                Transform.SetViewLimits(new Vector(-_dblRadius, -_dblRadius, -_dblRadius));
                Transform.SetViewLimits(new Vector(_dblRadius, _dblRadius, _dblRadius));
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "SetLimits", ex);
            }
        }

        /// <summary>
        /// Transforms every local point by the flange frame and keeps the translation part of the
        /// result as the scene position.
        /// </summary>
        public void Recalc()
        {
            try
            {
                // Without a supported violation, the previous scene vertices are left unchanged.
                if (!_driveModuleMgr.HasSupportedLastViolation()) //this is invalid state to update the matrix, use default
                    return;
                for (int i = 0; i < _pntMidLine.Length; ++i)
                {
                    // The frame is built from the last violated status's flange position and
                    // orientation; the same frame applies to every point.
                    Frame frFlange = new Frame(_driveModuleMgr.LastViolatedSupervisionStatus.GetFlangePosition(), _driveModuleMgr.LastViolatedSupervisionStatus.GetFlangeOrientation());
                    _vtxMidLine[i] = (frFlange * _pntMidLine[i]).Trans;
                }
                for (int i = 0; i < _pntFlangeFront.Length; ++i)
                {
                    Frame frFlange = new Frame(_driveModuleMgr.LastViolatedSupervisionStatus.GetFlangePosition(), _driveModuleMgr.LastViolatedSupervisionStatus.GetFlangeOrientation());
                    _vtxFlangeFront[i] = (frFlange * _pntFlangeFront[i]).Trans;
                    _vtxFlangeBack[i] = (frFlange * _pntFlangeBack[i]).Trans;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "Recalc", ex);
            }
        }

        #region members
        private readonly TpsViewSafeMovePro.DriveModuleManager _driveModuleMgr;
        /// <summary>
        /// These points are in the flange's own frame and are set only in the constructor.
        /// </summary>
        private readonly Vector[] _pntFlangeFront;
        private readonly Vector[] _pntFlangeBack;
        private readonly Vector[] _pntMidLine;

        /// <summary>
        /// Scene positions, rewritten by Recalc and read by Draw.
        /// </summary>
        private readonly Vector[] _vtxFlangeFront;
        private readonly Vector[] _vtxFlangeBack;
        private readonly Vector[] _vtxMidLine;

        private readonly double _dblHeight;
        private readonly double _dblRadius;
        #endregion members
    }
}
