/*
 * Base class for objects drawn on a 2D canvas of a 3D robot scene. Each instance owns a black pen
 * and brush that subclasses recolour before drawing, a text string and a parent canvas, while the
 * robot base frame and joint list are static and shared by all instances. Subclasses implement
 * Draw to paint and SetLimits to report their extent. IsVisible tests a 3D point against the
 * current drawing plane's depth, and Dispose releases the pen and brush.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Safety;
using DRAVEVIO.Robotics.Tps.Resources;

namespace DRAVEVIO.Robotics.Drawing2D
{
    public abstract class DrawBaseObj : IDisposable
    {
        public string Text { get; set; }
        /// <summary>
        /// Created black in the constructor; subclasses change colour, width and dash style before
        /// each use, so no setting carries over reliably between objects.
        /// </summary>
        protected Pen _pen;
        protected SolidBrush _brush;
        public DrawCanvas Parent { get; set; }
        /// <summary>
        /// Base of the robot joint
        /// </summary>
        public static Frame RobotBaseFrame { get; set; }
        /// <summary>
        /// List of the joints ordered from the base to the tool
        /// </summary>
        public static List<Joint> RobotJoints { get; set; }

        /// <summary>
        /// Default Constructor
        /// </summary>
        protected DrawBaseObj()
        {
            try
            {
                Text = string.Empty;
                _pen = new Pen(Color.Black);
                _brush = new SolidBrush(Color.Black);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DrawBaseObj", ex);
            }
        }

        public abstract void Draw(Graphics g);

        public abstract void SetLimits();

        public void DrawLine(Graphics g, Pen pen, Point pStart, Point pEnd)
        {
            g.DrawLine(pen, pStart.X, pStart.Y, pEnd.X, pEnd.Y);
        }

        /// <summary>
        /// Only the four side planes test depth, and each compares one axis with Transform.Depth3D
        /// in its own direction. Example: plane XZ with Depth3D.Y = 100 makes a point with Y = 150
        /// visible and one with Y = 50 hidden, while XZR reverses both results.
        /// </summary>
        public bool IsVisible(Vector position)
        {
            try
            {
                switch (Transform.Plane)
                {
                    case DrawingPlane.XZ:
                        return position.Y >= Transform.Depth3D.Y;
                    case DrawingPlane.XZR:
                        return position.Y <= Transform.Depth3D.Y;
                    case DrawingPlane.YZ:
                        return position.X <= Transform.Depth3D.X;
                    case DrawingPlane.YZR:
                        return position.X >= Transform.Depth3D.X;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "IsVisible", ex);
            }
            // Any other plane, and any exception handled above, counts the point as visible.
            return true;
        }
        
        public virtual void Dispose()
        {
            try
            {
                if (_pen != null)
                    _pen.Dispose();
                // Nulling after disposal makes a second Dispose skip both objects.
                _pen = null;
                if (_brush != null)
                    _brush.Dispose();
                _brush = null;
            }
            catch (Exception ex){
                ExceptionHandler.HandleException(this, "Dispose", ex);
            }
        }
    }
}
