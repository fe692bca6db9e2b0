using System;
using System.Drawing;

namespace DRAVEVIO.Robotics.Calc{
    /// <summary>
    /// Structure, representing a point with double precision
    /// </summary>
    public struct PointD{
        /// <summary>
        /// X coordinate
        /// </summary>
        public double X;
        /// <summary>
        /// Y coordinate
        /// </summary>
        public double Y;
        /// <summary>
        /// Initializes a new instance of the <see cref="T:DRAVEVIO.Robotics.Calc.PointD"/> struct.
        /// </summary>
        /// <param name="x">Value for <see cref="X"/>.</param>
        /// <param name="y">Value for <see cref="Y"/>.</param>
        public PointD(double x, double y)
        {
            // Both fields are assigned explicitly because a struct constructor must set every
            // field before returning.
            X = x;
            Y = y;
        }
        /// <summary>
        /// Convert the specified Point structure to PointD.
        /// </summary>
        /// <param name="value">the Point structure to convert</param>
        /// <returns>new PointD that is now equivalent to the Point structure</returns>
        public static implicit operator PointD(Point value)
        {
            // Every int fits exactly in a double, so this conversion loses nothing and can be
            // implicit.
            return new PointD(value.X, value.Y);
        }

        /// <summary>
        /// Convert the specified PointD structure to Point.
        /// </summary>
        /// <param name="value">The PointD structure to convert</param>
        /// <returns>new Point structure that is now equivalent to the PointD</returns>
        public static implicit operator Point(PointD value)
        {
            // The cast truncates toward zero instead of rounding. For example, (2.7, -2.7) becomes
            // (2, -2).
            return new System.Drawing.Point((int)value.X, (int)value.Y);
        }

        /// <summary>
        /// Gets an empty PointD, where both <see cref="X"/> and <see cref="Y"/> are equal to 0.0.
        /// </summary>
        public static PointD Empty => new PointD(0, 0);
    }
}
