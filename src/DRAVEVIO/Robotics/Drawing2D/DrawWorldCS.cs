using System;
using System.Drawing;
using DRAVEVIO.Robotics.Safety;
using DRAVEVIO.Robotics.Tps.Resources;

namespace DRAVEVIO.Robotics.Drawing2D
{
    /// <summary>
    /// Holds the raw data for the world coordinate system
    /// </summary>
    class DrawWorldCs : DrawBaseObj 
    {
        /// <summary>
        /// Visible flag
        /// </summary>
        private bool _bVisible;

        /// <summary>
        /// Default contructor
        /// </summary>
        public DrawWorldCs()
        {
            try
            {
                //Set default properties
               _pen.Color = Color.Blue;
               // The pen is dashed, so both constructor and Draw set the dash style in case a
               // shared pen has been changed.
               _pen.Width = 1.0F;
               _pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

               Visible = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DrawWorldCs", ex);
            }
        }
        /// <summary>
        /// Gets or sets if the object visible
        /// </summary>
        public bool Visible
        {
            get { return _bVisible; }
            set { _bVisible = value; }
        }

        /// <summary>
        /// Draw the coordinate system.
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(Graphics g)
        {
            try
            {
                if (!Visible) return;

                //calculate the 0 point
                Point pnt = Transform.GetScreenPoint(new Vector(0, 0, 0));

               _pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                //x,y line
                g.DrawLine(_pen, 0, pnt.Y + 1, Transform.ScreenSize.Width, pnt.Y + 1);
                g.DrawLine(_pen, 0, pnt.Y , Transform.ScreenSize.Width, pnt.Y );
                //X,Z line
                g.DrawLine(_pen, pnt.X + 1, 0, pnt.X + 1, Transform.ScreenSize.Height);
                g.DrawLine(_pen, pnt.X, 0, pnt.X, Transform.ScreenSize.Height);
                
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "Draw", ex);
            }
        }

        /// <summary>
        /// Do nothing... 
        /// </summary>
        public override void SetLimits()
        {
            
        }
    }
}
