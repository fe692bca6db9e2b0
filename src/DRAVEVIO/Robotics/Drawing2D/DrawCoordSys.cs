/*
 * Paints a small blue arrow-shaped axis indicator at a fixed screen position, with letters naming
 * the two axes shown in the current view. The constructor builds four 12-vertex outlines, one per
 * 90-degree orientation, through ArrowPosition. Draw picks an outline from Transform.Plane and,
 * for the XY plane, from Transform.ViewXYRotation, then places the letters with DrawText at label
 * points computed alongside the outlines. The width of "X" is measured once and reused to centre
 * every letter.
 */
using System;
using System.Drawing;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Resources;

namespace DRAVEVIO.Robotics.Drawing2D
{
    internal class DrawCoordSys : DrawBaseObj
    {
        /// <summary>
        /// The four arrays must exist before ArrowPosition fills them, so they are allocated first.
        /// </summary>
        public DrawCoordSys()
        {
            try
            {
                _fntTextFont = TpsFont.Font10b;
                _wPoint0Deg = new Point[12];
                _wPoint90Deg = new Point[12];
                _wPoint180Deg = new Point[12];
                _wPoint270Deg = new Point[12];
                // Anchors the indicator with its lower-left corner at pixel (5, 70); every shape
                // extends up and to the right of this point.
                ArrowPosition(5, 70);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DrawCoordSys", ex);
            }
        }

        /// <summary>
        /// Fills all four outlines and their label points in screen pixels, relative to the anchor
        /// (x, y). Every vertex lies within a square 7 BasicDistance wide, running from x to x + 49
        /// and from y - 49 to y. Example: with (5, 70), _wPoint0Deg[3] is (19, 21), the tip of the
        /// upward arrow, and _wPoint0Deg[9] is (54, 56), the tip of the rightward arrow. The method
        /// can be called again to move the indicator.
        /// </summary>
        public void ArrowPosition(int x, int y)
        {
            try
            {
                // Default orientation: one arrow points up, with its tip at (x + 2, y - 7) units,
                // and one points right, with its tip at (x + 7, y - 2) units. The shape is traced
                // as one closed outline, starting inside the corner where the shafts meet.
                _wPoint0Deg[0] = new Point(x + BasicDistance, y - BasicDistance);
                _wPoint0Deg[1] = new Point(x + BasicDistance, y - 5 * BasicDistance);
                _wPoint0Deg[2] = new Point(x, y - 5 * BasicDistance);
                _wPoint0Deg[3] = new Point(x + 2 * BasicDistance, y - 7 * BasicDistance);
                _wPoint0Deg[4] = new Point(x + 4 * BasicDistance, y - 5 * BasicDistance);
                _wPoint0Deg[5] = new Point(x + 3 * BasicDistance, y - 5 * BasicDistance);
                _wPoint0Deg[6] = new Point(x + 3 * BasicDistance, y - 3 * BasicDistance);
                _wPoint0Deg[7] = new Point(x + 5 * BasicDistance, y - 3 * BasicDistance);
                _wPoint0Deg[8] = new Point(x + 5 * BasicDistance, y - 4 * BasicDistance);
                _wPoint0Deg[9] = new Point(x + 7 * BasicDistance, y - 2 * BasicDistance);
                _wPoint0Deg[10] = new Point(x + 5 * BasicDistance, y);
                _wPoint0Deg[11] = new Point(x + 5 * BasicDistance, y - BasicDistance);

                // 90-degree orientation: the arrows point left, with the tip at (x, y - 2) units,
                // and up, with the tip at (x + 5, y - 7) units.
                _wPoint90Deg[0] = new Point(x, y - 2 * BasicDistance);
                _wPoint90Deg[1] = new Point(x + 2 * BasicDistance, y - 4 * BasicDistance);
                _wPoint90Deg[2] = new Point(x + 2 * BasicDistance, y - 3 * BasicDistance);
                _wPoint90Deg[3] = new Point(x + 4 * BasicDistance, y - 3 * BasicDistance);
                _wPoint90Deg[4] = new Point(x + 4 * BasicDistance, y - 5 * BasicDistance);
                _wPoint90Deg[5] = new Point(x + 3 * BasicDistance, y - 5 * BasicDistance);
                _wPoint90Deg[6] = new Point(x + 5 * BasicDistance, y - 7 * BasicDistance);
                _wPoint90Deg[7] = new Point(x + 7 * BasicDistance, y - 5 * BasicDistance);
                _wPoint90Deg[8] = new Point(x + 6 * BasicDistance, y - 5 * BasicDistance);
                _wPoint90Deg[9] = new Point(x + 6 * BasicDistance, y - BasicDistance);
                _wPoint90Deg[10] = new Point(x + 2 * BasicDistance, y - BasicDistance);
                _wPoint90Deg[11] = new Point(x + 2 * BasicDistance, y);

                // 180-degree outline; its letters go to (x + 5, y - 2) and (x + 2, y - 5) units.
                _wPoint180Deg[0] = new Point(x, y - 5 * BasicDistance);
                _wPoint180Deg[1] = new Point(x + 2 * BasicDistance, y - 7 * BasicDistance);
                _wPoint180Deg[2] = new Point(x + 2 * BasicDistance, y - 6 * BasicDistance);
                _wPoint180Deg[3] = new Point(x + 6 * BasicDistance, y - 6 * BasicDistance);
                _wPoint180Deg[4] = new Point(x + 6 * BasicDistance, y - 2 * BasicDistance);
                _wPoint180Deg[5] = new Point(x + 7 * BasicDistance, y - 2 * BasicDistance);
                _wPoint180Deg[6] = new Point(x + 5 * BasicDistance, y);
                _wPoint180Deg[7] = new Point(x + 3 * BasicDistance, y - 2 * BasicDistance);
                _wPoint180Deg[8] = new Point(x + 4 * BasicDistance, y - 2 * BasicDistance);
                _wPoint180Deg[9] = new Point(x + 4 * BasicDistance, y - 4 * BasicDistance);
                _wPoint180Deg[10] = new Point(x + 2 * BasicDistance, y - 4 * BasicDistance);
                _wPoint180Deg[11] = new Point(x + 2 * BasicDistance, y - 3 * BasicDistance);

                // 270-degree outline, also used by Draw for every plane it does not name.
                _wPoint270Deg[0] = new Point(x + BasicDistance, y - 6 * BasicDistance);
                _wPoint270Deg[1] = new Point(x + 5 * BasicDistance, y - 6 * BasicDistance);
                _wPoint270Deg[2] = new Point(x + 5 * BasicDistance, y - 7 * BasicDistance);
                _wPoint270Deg[3] = new Point(x + 7 * BasicDistance, y - 5 * BasicDistance);
                _wPoint270Deg[4] = new Point(x + 5 * BasicDistance, y - 3 * BasicDistance);
                _wPoint270Deg[5] = new Point(x + 5 * BasicDistance, y - 4 * BasicDistance);
                _wPoint270Deg[6] = new Point(x + 3 * BasicDistance, y - 4 * BasicDistance);
                _wPoint270Deg[7] = new Point(x + 3 * BasicDistance, y - 2 * BasicDistance);
                _wPoint270Deg[8] = new Point(x + 4 * BasicDistance, y - 2 * BasicDistance);
                _wPoint270Deg[9] = new Point(x + 2 * BasicDistance, y);
                _wPoint270Deg[10] = new Point(x, y - 2 * BasicDistance);
                _wPoint270Deg[11] = new Point(x + BasicDistance, y - 2 * BasicDistance);

                // A negative height tells Draw to measure the font again, so moving the indicator
                // also refreshes the letter size on the next paint.
                _sizeText = new Size(-1, -1);
                // Each label point sits on the shaft of one arrow in its matching outline;
                // DrawText centres the letter on it.
                _pntTextVertical0Deg = new Point(x + 2 * BasicDistance, y - 5 * BasicDistance);
                _pntTextHorizontal0Deg = new Point(x + 5 * BasicDistance, y - 2 * BasicDistance);
                _pntTextVertical90Deg = new Point(x + 5 * BasicDistance, y - 5 * BasicDistance);
                _pntTextHorizontal90Deg = new Point(x + 2 * BasicDistance, y - 2 * BasicDistance);
                _pntTextVertical180Deg = new Point(x + 5 * BasicDistance, y - 2 * BasicDistance);
                _pntTextHorizontal180Deg = new Point(x + 2 * BasicDistance, y - 5 * BasicDistance);
                _pntTextVertical270Deg = new Point(x + 2 * BasicDistance, y - 2 * BasicDistance);
                _pntTextHorizontal270Deg = new Point(x + 5 * BasicDistance, y - 5 * BasicDistance);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "ArrowPosition", ex);
            }
        }

        /// <summary>
        /// Paints the outline and fill first, then the letters. This order matters because DrawText
        /// turns the shared brush black.
        /// </summary>
        public override void Draw(Graphics g)
        {
            try
            {
                // Resets the fill colour on each call, because the previous call's DrawText left
                // the brush black.
                _brush.Color = Color.CornflowerBlue;
                // The size is measured only when it is still unset, so a Graphics object is needed
                // for the first measurement.
                if (_sizeText.Height <= 0)
                    _sizeText = g.MeasureString("X", _fntTextFont);

                switch (Transform.Plane)
                {
                    case DrawingPlane.XY:
                        // Any rotation value other than 90, 180 or 270 falls to the 0-degree
                        // shape, including values such as 45.
                        switch (Transform.ViewXYRotation)
                        {
                            case 90:
                                g.DrawPolygon(_pen, _wPoint90Deg);
                                g.FillPolygon(_brush, _wPoint90Deg);
                                DrawText(g, "Y", _pntTextHorizontal90Deg);
                                DrawText(g, "X", _pntTextVertical90Deg);
                                break;
                            case 180:
                                g.DrawPolygon(_pen, _wPoint180Deg);
                                g.FillPolygon(_brush, _wPoint180Deg);
                                DrawText(g, "X", _pntTextHorizontal180Deg);
                                DrawText(g, "Y", _pntTextVertical180Deg);
                                break;
                            case 270:
                                g.DrawPolygon(_pen, _wPoint270Deg);
                                g.FillPolygon(_brush, _wPoint270Deg);
                                DrawText(g, "Y", _pntTextHorizontal270Deg);
                                DrawText(g, "X", _pntTextVertical270Deg);
                                break;
                            // For 0 degrees X is the horizontal arrow and Y the vertical one; each
                            // rotation swaps or moves these labels to match its outline.
                            default:
                                g.DrawPolygon(_pen, _wPoint0Deg);
                                g.FillPolygon(_brush, _wPoint0Deg);
                                DrawText(g, "X", _pntTextHorizontal0Deg);
                                DrawText(g, "Y", _pntTextVertical0Deg);
                                break;
                        }
                        // XY letters are drawn here; the second switch has no XY case, so they are
                        // not drawn twice.
                        break;
                    case DrawingPlane.XZ:
                    case DrawingPlane.YZ:
                        g.DrawPolygon(_pen, _wPoint0Deg);
                        g.FillPolygon(_brush, _wPoint0Deg);
                        break;
                    case DrawingPlane.XZR:
                    case DrawingPlane.YZR:
                        g.DrawPolygon(_pen, _wPoint90Deg);
                        g.FillPolygon(_brush, _wPoint90Deg);
                        break;
                    // Any plane not named above, including XYT, XZT and YZT, uses the 270-degree
                    // outline.
                    default: //Rotated Crd Systems:
                        g.DrawPolygon(_pen, _wPoint270Deg);
                        g.FillPolygon(_brush, _wPoint270Deg);
                        break;
                }

                // Labels for every plane except XY. An unlisted plane gets the outline from the
                // first switch but no letters.
                switch (Transform.Plane)
                {
                    case DrawingPlane.XZ:
                        DrawText(g, "X", _pntTextHorizontal0Deg);
                        DrawText(g, "Z", _pntTextVertical0Deg);
                        break;
                    case DrawingPlane.YZ:
                        DrawText(g, "Y", _pntTextHorizontal0Deg);
                        DrawText(g, "Z", _pntTextVertical0Deg);
                        break;
                    case DrawingPlane.XZR:
                        DrawText(g, "X", _pntTextHorizontal90Deg);
                        DrawText(g, "Z", _pntTextVertical90Deg);
                        break;
                    case DrawingPlane.YZR:
                        DrawText(g, "Y", _pntTextHorizontal90Deg);
                        DrawText(g, "Z", _pntTextVertical90Deg);
                        break;
                    // The three rotated planes share the 270-degree label points but name
                    // different axis pairs.
                    case DrawingPlane.XYT:
                        DrawText(g, "Y", _pntTextHorizontal270Deg);
                        DrawText(g, "X", _pntTextVertical270Deg);
                        break;
                    case DrawingPlane.XZT:
                        DrawText(g, "Z", _pntTextHorizontal270Deg);
                        DrawText(g, "X", _pntTextVertical270Deg);
                        break;
                    case DrawingPlane.YZT:
                        DrawText(g, "Y", _pntTextHorizontal270Deg);
                        DrawText(g, "Z", _pntTextVertical270Deg);
                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "Draw", ex);
            }
        }

        /// <summary>
        /// Adds nothing to the view limits, because the indicator's points are fixed screen pixels
        /// rather than scene coordinates.
        /// </summary>
        public override void SetLimits()
        {
        }

        /// <summary>
        /// Draws a single letter centred on the given point, in black with the shared brush.
        /// </summary>
        private void DrawText(Graphics g, string text, Point point)
        {
            try
            {
                _brush.Color = Color.Black;
                // Example: a measured size of 8 x 14 with the point at (19, 35) places the text
                // origin at (15, 28).
                g.DrawString(text, _fntTextFont, _brush, point.X - _sizeText.Width / 2, point.Y - _sizeText.Height / 2);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DrawText", ex);
            }
        }

        /// <summary>
        /// The unit in pixels for all shape coordinates, so the whole indicator is 49 pixels
        /// square.
        /// </summary>
        private const int BasicDistance = 7;
        /// <summary>
        /// The reference stays fixed, but ArrowPosition overwrites the elements each time it is
        /// called.
        /// </summary>
        private readonly Point[] _wPoint0Deg;
        private readonly Point[] _wPoint90Deg;
        private readonly Point[] _wPoint180Deg;
        private readonly Point[] _wPoint270Deg;

        private readonly Font _fntTextFont;
        /// <summary>
        /// Holds (-1, -1) until Draw measures it; this serves as the "not yet measured" marker.
        /// </summary>
        private SizeF _sizeText;

        /// <summary>
        /// Each orientation has a horizontal-arrow and a vertical-arrow label point; which axis
        /// letter goes on each depends on the plane.
        /// </summary>
        private Point _pntTextHorizontal0Deg;
        private Point _pntTextVertical0Deg;
        private Point _pntTextHorizontal90Deg;
        private Point _pntTextVertical90Deg;
        private Point _pntTextHorizontal180Deg;
        private Point _pntTextVertical180Deg;
        private Point _pntTextHorizontal270Deg;
        private Point _pntTextVertical270Deg;

    }
}
