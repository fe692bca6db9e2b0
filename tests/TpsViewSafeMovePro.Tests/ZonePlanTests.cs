/*
 * Checks the zone plan screen by opening it from the main view in either config or last-violation
 * mode, then painting its canvas to a bitmap and reading canvas and menu state. Colour checks scan
 * the painted pixels for exact ARGB matches against fixed shade sets, so they depend on the exact
 * colours the canvas draws. The zoom, plane and depth values are read from the static Transform,
 * which the open screen updates. That state is shared, so every test first opens a fresh plan
 * before reading it. Overlay, zone-visibility, view-rotation and zoom-limit behaviour are each
 * driven by clicking the named menu items and buttons.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.Drawing2D;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;
using static TpsViewSafeMovePro.Tests.Pendant;

namespace TpsViewSafeMovePro.Tests
{
    public class ZonePlanTests
    {
        /// <summary>
        /// The button name picks the mode. "_btnSZConfig" opens the full zone plan and
        /// "_btnLastViolation" opens the plan at the last violation.
        /// </summary>
        private static ViewSafetyZonesGraphic Open(Pendant p, string button)
        {
            Click(p.View, button);
            return Get<ViewSafetyZonesGraphic>(p.View, "_frmZoneViewer");
        }

        /// <summary>
        /// Renders the canvas at its current size into a new bitmap. Drawing also runs the canvas's
        /// paint logic, which updates per-zone visibility.
        /// </summary>
        private static Bitmap Paint(CanvasSafetyZones canvas)
        {
            Bitmap bitmap = new Bitmap(canvas.Width, canvas.Height);
            canvas.DrawToBitmap(bitmap, new Rectangle(0, 0, canvas.Width, canvas.Height));
            return bitmap;
        }

        /// <summary>
        /// Visits every pixel and every colour and returns on the first exact ARGB match, so the
        /// cost is width × height × colours GetPixel calls when nothing matches.
        /// </summary>
        private static bool Shows(Bitmap bitmap, params Color[] colors)
        {
            for (int x = 0; x < bitmap.Width; x++)
                for (int y = 0; y < bitmap.Height; y++)
                    foreach (Color c in colors)
                        if (bitmap.GetPixel(x, y).ToArgb() == c.ToArgb()) return true;
            return false;
        }

        /// <summary>
        /// Any one of the three shades counts as green or red, so one match in either set is
        /// enough.
        /// </summary>
        private static readonly Color[] Green = { Color.FromArgb(0, 196, 0), Color.FromArgb(0, 132, 0), Color.FromArgb(0, 244, 0) };
        private static readonly Color[] Red = { Color.FromArgb(252, 92, 46), Color.FromArgb(198, 0, 0), Color.FromArgb(253, 116, 77) };

        [Fact]
        public void ZoneConfigPlanDrawsEveryZoneTheRobotBaseTheGridAndTheAxisMarker()
        {
            Run(() =>
            {
                using (Pendant p = OnSample())
                {
                    ViewSafetyZonesGraphic view = Open(p, "_btnSZConfig");
                    CanvasSafetyZones canvas = Get<CanvasSafetyZones>(view, "_picCanvas");
                    // Three zones on the XY list match the three zones stepped through on the data
                    // screen.
                    Assert.Equal(3, Get<List<DrawZone>>(canvas.SafetyZones, "_lstSafetyZonesXY").Count);
                    Assert.Equal("Safety zones - drive module 1", view.Text);

                    Bitmap plan = Paint(canvas);
                    Assert.True(Shows(plan, Green));                           // zones, all green here
                    Assert.False(Shows(plan, Red));
                    // The robot base also has three accepted shades.
                    Assert.True(Shows(plan, Color.FromArgb(255, 128, 0), Color.FromArgb(234, 117, 0), Color.FromArgb(255, 140, 26)));  // robot base
                    Assert.True(Shows(plan, Color.Gainsboro));                 // grid
                    Assert.True(Shows(plan, Color.CornflowerBlue));            // axis marker

                    // The grid is on by default. One click turns it off, and the repaint no longer
                    // has any Gainsboro pixel.
                    Click(view, "_mnuGridLines");                              // overlays
                    Assert.False(canvas.ShowGridLines);
                    Assert.False(Shows(Paint(canvas), Color.Gainsboro));
                    Click(view, "_mnuZoneText");
                    Assert.False(canvas.ShowSafetyZoneText);
                }
            });
        }

        [Fact]
        public void LastViolationPlanShowsTheViolationTcpAndTheViolatedZoneInRed()
        {
            Run(() =>
            {
                using (Pendant p = OnSample())
                {
                    ViewSafetyZonesGraphic view = Open(p, "_btnLastViolation");
                    CanvasSafetyZones canvas = Get<CanvasSafetyZones>(view, "_picCanvas");
                    Assert.Equal("Tool position violation", Get<TpsLabel>(view, "_lblLastViolation").Text);
                    Assert.Equal("1000.00", Get<TpsLabel>(view, "_txtTCP_X").Text);
                    Assert.Equal("800.00", Get<TpsLabel>(view, "_txtTCP_Z").Text);
                    // In this mode the violated zone is drawn in red, unlike the all-green config
                    // plan.
                    Assert.True(Shows(Paint(canvas), Red));

                    MenuItem showViolated = Get<MenuItem>(view, "_mnuShowViolatedZone");
                    Assert.True(showViolated.Enabled);
                    showViolated.PerformClick();
                    List<MenuItem> zones = Get<List<MenuItem>>(view, "_mnuZoneList");
                    // Showing the violated zone leaves only the first of the three zones checked
                    // in the zone menu.
                    Assert.Equal(new[] { true, false, false }, zones.ConvertAll(z => z.Checked).ToArray());
                }

                // A speed violation of a volume while no tool is active still opens the plan.
                string speed = SampleController.Replace("<Status toolId=\"1\"", "<Status toolId=\"0\"")
                    .Replace("type=\"ToolPosition\" supervisionId=\"1\" toolId=\"1\" ssv=\"0 0 0\"", "type=\"ToolSpeed\" supervisionId=\"1\" toolId=\"1\" ssv=\"1 0 0\"");
                // The rewritten data sets the active tool to 0 and changes the violation to a
                // speed type. The plan must still open, and no dialog may be raised.
                using (Pendant p = new Pendant(SampleConfig, speed))
                {
                    Assert.NotNull(Open(p, "_btnLastViolation"));
                    Assert.Empty(p.Dialogs);
                }
            });
        }

        [Fact]
        public void ZoomInOutAndAllChangeTheScaleWithinTheLimits()
        {
            Run(() =>
            {
                using (Pendant p = OnSample())
                {
                    ViewSafetyZonesGraphic view = Open(p, "_btnSZConfig");
                    // Opening the plan sets the scale to the zoom-all factor, so that is the
                    // baseline for every ratio below.
                    double all = Transform.ZoomAllScaleFactor;
                    Assert.Equal(all, Transform.ScaleFactor);
                    Click(view, "_btnZoomIn");
                    // Each zoom-in multiplies the scale by 1.5.
                    Assert.Equal(all * 1.5, Transform.ScaleFactor, 6);
                    for (int i = 0; i < 10; i++) Click(view, "_btnZoomIn");
                    // 1.5^6 ≈ 11.39 and 1.5^7 ≈ 17.09, so eleven clicks would pass 16. The scale
                    // stops at exactly 16 × the baseline and zoom-in is disabled.
                    Assert.Equal(all * 16, Transform.ScaleFactor, 6);
                    Assert.False(Get<Button>(view, "_btnZoomIn").Enabled);
                    for (int i = 0; i < 12; i++) Click(view, "_btnZoomOut");
                    // Twelve zoom-outs end at the lower limit of 0.3 × the baseline. Zoom-out is
                    // then disabled and zoom-in is enabled again.
                    Assert.Equal(all * 0.3, Transform.ScaleFactor, 6);
                    Assert.True(Get<Button>(view, "_btnZoomIn").Enabled);
                    Assert.False(Get<Button>(view, "_btnZoomOut").Enabled);
                    Click(view, "_btnZoomAll");
                    Assert.Equal(all, Transform.ScaleFactor, 6);
                }
            });
        }

        [Fact]
        public void SideViewsCutTheZonesAtTheDepthAndTheTopViewRotates()
        {
            Run(() =>
            {
                using (Pendant p = OnSample())
                {
                    ViewSafetyZonesGraphic view = Open(p, "_btnSZConfig");
                    CanvasSafetyZones canvas = Get<CanvasSafetyZones>(view, "_picCanvas");
                    Click(view, "_mnuViewXZ");
                    Assert.Equal(DrawingPlane.XZ, Transform.Plane);
                    // Switching to the XZ side view resizes the canvas to 520 × 280 and disables
                    // the XY rotation menu.
                    Assert.Equal(new Size(520, 280), canvas.Size);
                    Assert.False(Get<MenuItem>(view, "_mnuViewXYrotation").Enabled);

                    // The depth steps by 100 mm and a zone behind the plane is cut away.
                    double depth = Transform.Depth3D.Y;
                    Click(view, "_btnDepthUp");
                    // Only the size of the step is checked, not its sign.
                    Assert.Equal(100, System.Math.Abs(Transform.Depth3D.Y - depth));
                    DrawZone door = Get<List<DrawZone>>(canvas.SafetyZones, "_lstSafetyZonesXY")[0];
                    for (int i = 0; i < 5; i++) Click(view, "_btnDepthUpMax");
                    // The bitmap is discarded. The paint must run before PolygonVisible is read,
                    // because drawing is what applies the depth cut.
                    Paint(canvas);
                    Assert.False(door.PolygonVisible);

                    Click(view, "_mnuViewXY");
                    Click(view, "_mnuViewXYrotation");
                    Get<RadioButton>(view, "_radViewXYRot_90deg").Checked = true;
                    // Checking the 90 degree radio button updates both the drive module manager
                    // and the shared Transform.
                    Assert.Equal(90, Get<DriveModuleManager>(view, "_driveModuleMgr").ViewXYRotation);
                    Assert.Equal(90, Transform.ViewXYRotation);
                    // With a 90 degree rotation the XZ menu text changes to "Right XZ".
                    Assert.Equal("Right XZ", Get<MenuItem>(view, "_mnuViewXZ").Text);
                }
            });
        }

        [Fact]
        public void ZoneMenuShowsAndHidesZones()
        {
            Run(() =>
            {
                using (Pendant p = OnSample())
                {
                    ViewSafetyZonesGraphic view = Open(p, "_btnSZConfig");
                    CanvasSafetyZones canvas = Get<CanvasSafetyZones>(view, "_picCanvas");
                    List<DrawZone> zones = Get<List<DrawZone>>(canvas.SafetyZones, "_lstSafetyZonesXY");
                    MenuItem sz2 = Get<List<MenuItem>>(view, "_mnuZoneList")[1];
                    Assert.Equal("SZ 2", sz2.Text);
                    // Select-all is disabled while every zone is shown and becomes enabled once
                    // any zone is hidden.
                    Assert.False(Get<MenuItem>(view, "_mnuZoneSelectAll").Enabled);

                    // Clicking a zone's menu item unchecks it and hides the zone at the same index
                    // in the canvas list.
                    sz2.PerformClick();
                    Assert.False(sz2.Checked);
                    Assert.False(zones[1].Visible);
                    Assert.True(Get<MenuItem>(view, "_mnuZoneSelectAll").Enabled);

                    Click(view, "_mnuZoneHideAll");
                    Assert.True(zones.TrueForAll(z => !z.Visible));
                    Click(view, "_mnuZoneSelectAll");
                    Assert.True(zones.TrueForAll(z => z.Visible));
                }
            });
        }
    }
}
