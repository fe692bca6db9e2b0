/*
 * Tests the model and drawing classes directly, without the host. DriveModuleManager is built from
 * the first drive module of a written configuration and checked for supervision-to-zone lookups,
 * the status cache, joint conversion and the axis map. The static Transform is checked for
 * projection, rotation snapping and fitting, DrawZone for clipping in side views, and the axis bar
 * control for its handling of values. Transform is shared static state, so each test that uses it
 * starts with ResetGraphic, and the clipping test puts Plane back to XY. Tests that pump messages
 * or create controls go through Run.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Calc;
using DRAVEVIO.Robotics.Drawing2D;
using DRAVEVIO.Robotics.Safety;
using Xunit;
using static TpsViewSafeMovePro.Tests.Pendant;

namespace TpsViewSafeMovePro.Tests
{
    public class RuleTests
    {
        /// <summary>The sample's first module with tool position supervisions 1 and 3 swapped between zones 1 and 3.</summary>
        private static readonly string SwappedConfig = SampleConfig
            .Replace("<ToolPositionSupervision id=\"1\" safeZoneId=\"1\"/>", "<ToolPositionSupervision id=\"1\" safeZoneId=\"3\"/>")
            .Replace("<ToolPositionSupervision id=\"3\" safeZoneId=\"3\"/>", "<ToolPositionSupervision id=\"3\" safeZoneId=\"1\"/>");

        /// <summary>
        /// The config is passed by path, while the controller file is found through the variable
        /// WriteSystem sets, which the status cache test relies on when it rewrites the file.
        /// </summary>
        private static DriveModuleManager Module(string config, string controller)
        {
            string path = WriteSystem(config, controller);
            return new DriveModuleManager(new SafetyConfiguration(Path.Combine(path, "internal/options/sc/sc_cfg.xml")).DriveModules[0]);
        }

        [Fact]
        public void ZoneAndRangeLookupsGoThroughTheSupervisionIds()
        {
            DriveModuleManager module = Module(SwappedConfig, SampleController);
            Assert.True(module.IsZoneViolated(3));           // supervision 1 is violated, and it watches zone 3
            Assert.False(module.IsZoneViolated(1));
            Assert.True(module.HasActiveSupervision(3));     // status index 0 is supervision 1
            Assert.False(module.HasActiveSupervision(1));
            Assert.True(module.HasActiveRangeSupervision(1));
            Assert.False(module.HasActiveRangeSupervision(2));
            // The sample's last violation is a tool position one, so it maps to no range and gives
            // -1.
            Assert.Equal(-1, module.GetViolatedRangeId(module.LastViolatedSupervisionStatus.LastSafetyViolation));
            Assert.True(module.HasToolPositionSupervision(3));
            Assert.False(module.HasToolPositionSupervision(4));

            // Turning the last violation into an axis position one on supervision 2 gives range id
            // 2 and clears the violation of zone 1.
            module = Module(SampleConfig, SampleController.Replace("type=\"ToolPosition\" supervisionId=\"1\"", "type=\"AxisPosition\" supervisionId=\"2\""));
            Assert.Equal(2, module.GetViolatedRangeId(module.LastViolatedSupervisionStatus.LastSafetyViolation));
            Assert.False(module.IsZoneViolated(1));

            // A safety stop is not a supported last violation, so no violated tool is found.
            module = Module(SampleConfig, SampleController.Replace("type=\"ToolPosition\"", "type=\"SafetyStop\""));
            Assert.False(module.HasSupportedLastViolation());
            Assert.Null(module.ViolatedTool);
        }

        [Fact]
        public void CurrentStatusIsKeptForThreeSeconds()
        {
            Run(() =>
            {
                DriveModuleManager module = Module(SampleConfig, SampleController);
                Assert.True(module.GetCurrentSupervisionStatus().ToolPositionActiveStatus[0]);
                Assert.Equal(1, module.ActiveTool.Id);
                File.WriteAllText(Path.Combine(Environment.GetEnvironmentVariable("CONTROLLER_SYSTEM_PATH"), "controller.xml"),
                    SampleController.Replace("toolPositionActive=\"1 0 0\"", "toolPositionActive=\"0 0 0\""));
                // Worked timing: the read at 1000 ms still returns the cached status, and the read
                // at 1000 + 2200 = 3200 ms, past three seconds, returns the rewritten one.
                Pump(() => false, 1000);
                Assert.True(module.GetCurrentSupervisionStatus().ToolPositionActiveStatus[0]);
                Pump(() => false, 2200);
                Assert.False(module.GetCurrentSupervisionStatus().ToolPositionActiveStatus[0]);
            });
        }

        [Fact]
        public void JointValuesConvertByTransmissionAndMapRobotJointsBeforeExternalAxes()
        {
            // Adds joint 0 before joint 1 and a rotating external axis 8 ahead of axis 7.
            string config = SampleConfig
                .Replace("<Joint id=\"1\"/>", "<Joint id=\"0\"/><Joint id=\"1\"/>")
                .Replace("<ExternalAxis jointId=\"7\"", "<ExternalAxis jointId=\"8\" rotating=\"true\" lower=\"-3\" upper=\"3\" allowInside=\"true\"/><ExternalAxis jointId=\"7\"");
            DriveModuleManager module = Module(config, SampleController);
            // Joint 1 goes from radians to degrees, so pi/2 gives 90; linear axis 7 scales 0.25 to
            // 250; rotating axis 8 turns pi into 180; joint 9 returns 0.5 unchanged.
            Assert.Equal(90.0, module.ConvertJointValue(1, Math.PI / 2), 9);
            Assert.Equal(250.0, module.ConvertJointValue(7, 0.25), 9);
            Assert.Equal(180.0, module.ConvertJointValue(8, Math.PI), 9);
            Assert.Equal(0.5, module.ConvertJointValue(9, 0.5), 9);
            // Limits use the same scale as axis 7, 0.5 and 2.5 become 500 and 2500, and
            // AllowInside is kept.
            AxisLimit limit = module.ConvertJointValue(7, new AxisLimit(7, 0.5, 2.5, false));
            Assert.Equal(new[] { 500.0, 2500.0 }, new[] { limit.LowerLimit, limit.UpperLimit });
            Assert.False(limit.AllowInside);
            // The map lists robot joints 1 to 6, then the external axes in configuration order, 8
            // before 7, and joint 0 last.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 8, 7, 0 }, module.GetAxesMap());
        }

        [Fact]
        public void TransformProjectsRotatesAndFitsEachPlane()
        {
            Transform.ResetGraphic();
            Transform.ScreenSize = new Size(640, 390);
            Transform.Plane = DrawingPlane.XY;
            Transform.ViewXYRotation = 0;
            Transform.ScaleFactor = 0.5;
            Transform.Offset = new PointD(0, 0);
            Vector point = new Vector(100, 200, 300);
            // Worked point at scale 0.5 with zero offset: x is 100 * 0.5 = 50 and y is 390 - 200 *
            // 0.5 = 290, since screen y grows downward.
            Assert.Equal(new Point(50, 290), Transform.GetScreenPoint(point));
            Transform.ViewXYRotation = 135;                  // snaps to 90 and refits: world Y runs left on screen
            Assert.Equal(90, Transform.ViewXYRotation);
            // The scale is set again because the rotation refit it; then x is -200 * 0.5 = -100
            // and y is 390 - 100 * 0.5 = 340.
            Transform.ScaleFactor = 0.5;
            Assert.Equal(new Point(-100, 340), Transform.GetScreenPoint(point));
            Transform.Plane = DrawingPlane.XZR;             // mirrored front view, refit to scale 1
            // At scale 1, x mirrors to 640 - 100 = 540, and z gives y = 390 - 300 = 90.
            Assert.Equal(new Point(540, 90), Transform.GetScreenPoint(point));

            Transform.Plane = DrawingPlane.XY;
            Transform.ViewXYRotation = 0;
            Transform.SetViewLimits(new Vector(-1000, -500, 0));
            // The first call sets the minimum and the second the maximum, and the range grows by
            // 20 % on each side.
            Transform.SetViewLimits(new Vector(1000, 500, 1000));   // grown by 20 %: -1200..1200 x -600..600
            Transform.CalculateMaxZoom();
            // Worked fit: 0.8 * min(640 / 2400, 390 / 1200) = 0.8 * 0.2667, about 0.213, and the
            // world origin lands at the screen centre (320, 195).
            Assert.Equal(0.8 * Math.Min(640 / 2400.0, 390 / 1200.0), Transform.ScaleFactor, 9);
            Assert.Equal(new Point(320, 195), Transform.GetScreenPoint(Vector.Empty));
        }

        [Fact]
        public void SideViewsClipZonesAtTheDepthPlane()
        {
            DriveModuleManager module = Module(SampleConfig, SampleController);
            DrawZone door = new DrawZone(module, module.DriveModule.SafeZones[0], false);
            Transform.ResetGraphic();
            Transform.Plane = DrawingPlane.XZ;
            // A depth of y = 0 makes the XZ view keep only the part of the zone with y >= 0; in
            // the sample the upper polygon sits at z 2000 and runs from x 800 to 1600.
            Transform.Depth3D = new Vector(0, 0, 0);
            using (Bitmap bitmap = new Bitmap(640, 390))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                door.Draw(g);
                var upper = Get<System.Collections.Generic.List<Vector>>(door, "_vtxPolygonUpper");
                Assert.True(door.PolygonVisible);
                Assert.All(upper, v => Assert.True(v.Y >= 0 && v.Z == 2000));
                Assert.Equal(new[] { 800.0, 1600.0 }, new[] { upper[0].X, upper[upper.Count - 1].X });

                Transform.Plane = DrawingPlane.XZR;             // the reversed view keeps the other half
                door.Draw(g);
                Assert.All(upper, v => Assert.True(v.Y <= 0));
                // Moving the depth plane to y = -700 leaves nothing of this zone to draw.
                Transform.Depth3D = new Vector(0, -700, 0);
                door.Draw(g);
                Assert.False(door.PolygonVisible);
            }
            // Restores the plane because Transform is static and other tests read it.
            Transform.Plane = DrawingPlane.XY;
        }

        [Fact]
        public void AxisBarIgnoresValuesOutsideItsBoundsAndPlacesThemFromTheMinimum()
        {
            Run(() =>
            {
                using (TpsCtrlAxisRangeCtrl bar = new TpsCtrlAxisRangeCtrl("J2") { Enabled = true })
                {
                    // Bounds 10 to 170 and limits 50 to 100; a value of 200 lies outside the
                    // bounds, so it is ignored and the label keeps 60.00.
                    bar.JointBound = new AxisLimit(2, 10, 170, true);
                    bar.AxisLimit = new AxisLimit(2, 50, 100, true);
                    bar.Value = 60;
                    Assert.Equal("60.00", Get<Label>(bar, "lblValue").Text);
                    bar.Value = 200;
                    Assert.Equal("60.00", Get<Label>(bar, "lblValue").Text);

                    Panel frame = Get<Panel>(bar, "panRangeFrame"), marker = Get<Panel>(bar, "panPosition");
                    double scale = Get<double>(bar, "_dblScaleFactor");
                    // Worked place: the value 60 minus the bound minimum 10 is 50, so the marker
                    // centre sits 50 * scale right of the frame, within 1.5 pixels of rounding.
                    Assert.InRange(marker.Left + marker.Width / 2 - (frame.Left + 50 * scale), -1.5, 1.5);

                    // Unlike 200, this value disables the bar.
                    bar.Value = 9.5e9;
                    Assert.False(bar.Enabled);
                }
            });
        }
    }
}
