/*
 * Draws the robot base as a filled body outline, with dashed centre lines and red, green and blue
 * base-frame axes on top; DrawPolygons fills the body. The constructor builds every shape in the
 * base's own coordinates from the drive module's dimensions. Recalc moves these shapes into world
 * coordinates through DrawBaseObj.RobotBaseFrame and must run again after that frame changes. Draw
 * lets the base class fill the body first and then adds the lines only when the base is large
 * enough on screen, while SetLimits sizes the view from the working-range corners.
 */
namespace DRAVEVIO.Robotics.Drawing2D
{
    using System;
    using System.Drawing.Drawing2D;
    using TpsViewSafeMovePro;


    internal sealed class DrawRobotBase : DrawPolygons
    {
        /// <summary>
        /// Brush colours for GetColorIndex results 0, 1 and 2, in that order; entry 0 is also the
        /// flat XY colour.
        /// </summary>
        readonly System.Drawing.Color[] _colorRobotBase =
            {System.Drawing.Color.FromArgb(255, 128, 0), 
            System.Drawing.Color.FromArgb(234, 117, 0), 
            System.Drawing.Color.FromArgb(255, 140, 26)};
        
        #region STRUCTURE
        /// <summary>
        /// Local shape points, fixed after construction; each matching _vtx array of the same
        /// length holds the world positions set by Recalc.
        /// </summary>
        private readonly DRAVEVIO.Robotics.Safety.Vector[] _pntRobotBase;
        private readonly DRAVEVIO.Robotics.Safety.Vector[] _pntMidLines;
        private readonly DRAVEVIO.Robotics.Safety.Vector[] _pntLimits;
        private readonly DRAVEVIO.Robotics.Safety.Vector[] _vtxLimits;
        private readonly DRAVEVIO.Robotics.Safety.Vector[] _vtxMidLines;
        private readonly DRAVEVIO.Robotics.Safety.Vector[] _pntBaseFrame;
        private readonly DRAVEVIO.Robotics.Safety.Vector[] _vtxBaseFrame;
        /// <summary>
        /// Base diameter, scaled in Draw to choose how much detail to draw.
        /// </summary>
        private readonly double _dblLength;
        #endregion
        public DrawRobotBase(DriveModuleManager driveModuleMgr)
        {
          try
          { 
            // Sets the shared frame on DrawBaseObj that Recalc applies to every shape.
            DrawBaseObj.RobotBaseFrame = driveModuleMgr.RobotBaseFrame;
            double dblRadius = driveModuleMgr.Dimension.RobotBaseRadius;
            double dblHeight = driveModuleMgr.Dimension.RobotBaseHeight;
            _dblLength = 2 * dblRadius;
            double angle = (Math.PI * 3.0) / 2.0;

            _pntRobotBase = new DRAVEVIO.Robotics.Safety.Vector[17];
            _vtxWorldPoints=new System.Collections.Generic.List<Robotics.Safety.Vector>(17);
            // Points 1 to 15 lie on the base circle at the top height, starting at angle 3π/2,
            // which is (0, -r). Points 0 and 16 are square corners at (-r, -r) and (-r, r), so the
            // outline closes through the -X side.
            for (int n = 1; n < 16; n++)
            {
                _pntRobotBase[n].X = Math.Cos(angle) * dblRadius;
                _pntRobotBase[n].Y = Math.Sin(angle) * dblRadius;
                _pntRobotBase[n].Z = dblHeight;
                angle += 0.2243994752564138;
            }
            _pntRobotBase[0] = new DRAVEVIO.Robotics.Safety.Vector(-dblRadius, -dblRadius, dblHeight);
            _pntRobotBase[16] = new DRAVEVIO.Robotics.Safety.Vector(-dblRadius, dblRadius, dblHeight);
            // Fills the list with the local points so Recalc can replace them by index; the list
            // indexer would throw on an empty list.
            for (int i = 0; i < _pntRobotBase.Length;i++ )
            {
                _vtxWorldPoints.Add(_pntRobotBase[i]);
            }

            _pntMidLines = new DRAVEVIO.Robotics.Safety.Vector[6];
            _vtxMidLines = new DRAVEVIO.Robotics.Safety.Vector[6];
            _pntMidLines[0] = new DRAVEVIO.Robotics.Safety.Vector(-dblRadius * 1.2, 0.0, 0.0);
            _pntMidLines[1] = new DRAVEVIO.Robotics.Safety.Vector(dblRadius * 1.2, 0.0, 0.0);
            _pntMidLines[2] = new DRAVEVIO.Robotics.Safety.Vector(0.0, dblRadius * 1.2, 0.0);
            _pntMidLines[3] = new DRAVEVIO.Robotics.Safety.Vector(0.0, -dblRadius * 1.2, 0.0);
            _pntMidLines[4] = new DRAVEVIO.Robotics.Safety.Vector(0.0, 0.0, -0.2 * dblHeight);
            _pntMidLines[5] = new DRAVEVIO.Robotics.Safety.Vector(0.0, 0.0, 1.2 * dblHeight);

            _pntBaseFrame = new DRAVEVIO.Robotics.Safety.Vector[4];
            _vtxBaseFrame = new DRAVEVIO.Robotics.Safety.Vector[4];
            // Axes from the origin: X and Y reach 1.4 radii, Z reaches 1.6 heights.
            _pntBaseFrame[0] = new DRAVEVIO.Robotics.Safety.Vector(0.0, 0.0, 0.0);
            _pntBaseFrame[1] = new DRAVEVIO.Robotics.Safety.Vector(dblRadius * 1.4, 0.0, 0.0);
            _pntBaseFrame[2] = new DRAVEVIO.Robotics.Safety.Vector(0.0, dblRadius * 1.4, 0.0);
            _pntBaseFrame[3] = new DRAVEVIO.Robotics.Safety.Vector(0.0, 0.0, 1.6 * dblHeight);

            // Side faces run from the top height down to Z = 0.
            this._dblPolygonLowerHeight = 0.0;

            double dblWorkingRangeRadius = driveModuleMgr.Dimension.WorkingRangeRadius;
            double dblWorkingRangeHeight = driveModuleMgr.Dimension.WorkingRangeHeight;
            _pntLimits = new DRAVEVIO.Robotics.Safety.Vector[4];
            _vtxLimits = new DRAVEVIO.Robotics.Safety.Vector[4];
            // Working-range corners, read only by SetLimits to size the view.
            _pntLimits[0] = new DRAVEVIO.Robotics.Safety.Vector(-dblWorkingRangeRadius, dblWorkingRangeRadius, 0.0);
            _pntLimits[1] = new DRAVEVIO.Robotics.Safety.Vector(dblWorkingRangeRadius, dblWorkingRangeRadius, 0.0);
            _pntLimits[2] = new DRAVEVIO.Robotics.Safety.Vector(dblWorkingRangeRadius, -dblWorkingRangeRadius, dblWorkingRangeHeight);
            _pntLimits[3] = new DRAVEVIO.Robotics.Safety.Vector(-dblWorkingRangeRadius, -dblWorkingRangeRadius, dblWorkingRangeHeight);

            Recalc();
          }
          catch (Exception exc)
          {
              Tps.Resources.ExceptionHandler.ReThrowException(this, "DrawRobotBase", exc);
          }
        }

      
      #region CONSTRUCTION
        /// <summary>
        /// Maps each local point through RobotBaseFrame and keeps the translation part. Rewriting
        /// _vtxWorldPoints[0] gives DrawPolygons a new first point, so the next side-view Draw
        /// clips again. Errors go to HandleException instead of being rethrown.
        /// </summary>
        public void Recalc()
        {
            try
            {
                for (int i = 0; i < _pntRobotBase.Length; i++)
                {
                    _vtxWorldPoints[i] = (RobotBaseFrame * _pntRobotBase[i]).Trans;
                }

                for (int i = 0; i < _pntMidLines.Length; i++)
                {
                    _vtxMidLines[i] = (RobotBaseFrame * _pntMidLines[i]).Trans;
                }

                for (int i = 0; i < _pntBaseFrame.Length; i++)
                {
                    _vtxBaseFrame[i] = (RobotBaseFrame * _pntBaseFrame[i]).Trans;
                }

                for (int i = 0; i < _pntLimits.Length; i++)
                {
                    _vtxLimits[i] = (RobotBaseFrame * _pntLimits[i]).Trans;
                }
            }
            catch (Exception arg)
            {
                Tps.Resources.ExceptionHandler.HandleException(this, "Recalc", arg);
            }
        }
      #endregion

      #region DRAW
        public override void Draw(System.Drawing.Graphics g)
        {
          try
          {
              // Outline pen for the body drawn by base.Draw; the overlays below change the pen
              // afterwards.
              _pen.Color = System.Drawing.Color.Black;
              base.Draw(g);
            if (this.Visible)
            {
              // Base diameter in pixels. Example: radius 0.3 at scale 50 gives 30 px, enough for
              // centre lines and axes. At scale 20 it gives 12 px, enough for centre lines only,
              // and below 8 px only the body is drawn.
              double dblPx = _dblLength * Transform.ScaleFactor;
              if (dblPx < 8.0)
              {
                return;
              }

              if (Transform.Plane == DrawingPlane.XY)
              {
                  _pen.Color = System.Drawing.Color.Black;
                  _pen.DashStyle = DashStyle.Dash;
                  _pen.Width = 1f;
                DrawLine(g, _pen, Transform.GetScreenPoint(_vtxMidLines[0]), Transform.GetScreenPoint(_vtxMidLines[1]));
                DrawLine(g, _pen, Transform.GetScreenPoint(_vtxMidLines[2]), Transform.GetScreenPoint(_vtxMidLines[3]));
              }
              else
              {
                // PolygonVisible reflects the clip base.Draw has just made, so no overlays are
                // drawn when no face is visible.
                if (!this.PolygonVisible)
                {
                  return;
                }
                _pen.Color = System.Drawing.Color.Black;
                _pen.DashStyle = DashStyle.Dash;
                _pen.Width = 2f;
                DrawLine(g, _pen, Transform.GetScreenPoint(_vtxMidLines[4]), Transform.GetScreenPoint(_vtxMidLines[5]));
              }
              System.Drawing.Point[] axes = Transform.GetScreenPoints(this._vtxBaseFrame);
              // Axes need more than 25 px of base diameter; axes[0] is the frame origin.
              if (dblPx > 25.0)
              {
                _pen.Width = 3f;
                _pen.DashStyle = DashStyle.Solid;
                _pen.Color = System.Drawing.Color.Red;
                DrawLine(g, _pen, axes[0], axes[1]);
                _pen.Color = System.Drawing.Color.LimeGreen;
                DrawLine(g, _pen, axes[0], axes[2]);
                _pen.Color = System.Drawing.Color.Blue;
                DrawLine(g, _pen, axes[0], axes[3]);
              }
            }
          }
          catch (Exception exc)
          {
              Tps.Resources.ExceptionHandler.ReThrowException(this, "Draw", exc);
          }
        }

        /// <summary>
        /// An index outside the three colours throws inside the try, and the brush falls back to
        /// DarkOrange.
        /// </summary>
        protected override void SetBrushColor(int colorIndex)
        {
          try
          {
              _brush.Color = _colorRobotBase[colorIndex];
          }
          catch (Exception exc)
          {
              this._brush.Color =System.Drawing.Color.DarkOrange;
              Tps.Resources.ExceptionHandler.HandleException(this, "SetBrushColor", exc);
          }
        }
      #endregion
       
      #region SET VIEW LIMITS
        /// <summary>
        /// SetLimits: 
        /// Set limits for the graph 
        /// </summary>
        public override void SetLimits()
        {
          // Only the working-range corners are used, not the body points, so the view fits the
          // whole working range; base SetLimits is not called.
          try
          {
            for (int n = 0; n < _vtxLimits.Length; n++)
            {
              Transform.SetViewLimits(_vtxLimits[n]);
            }
          }
          catch (Exception exc)
          {
              Tps.Resources.ExceptionHandler.ReThrowException(this, "SetLimits", exc);
          }
        }
      #endregion
    }
}
