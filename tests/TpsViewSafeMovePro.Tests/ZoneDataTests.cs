/*
 * Drives the safety zone data screen through the pendant harness and checks what it shows against
 * the sample controller. Each test opens the screen from the main view's details menu, reads
 * controls out of it by name and asserts their text, state index or enabled flag. The first test
 * steps through the zones and then opens the same screen from the zone plan. The second rewrites
 * the controller data and waits for the status LEDs to catch up. The third reads the tool tab.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DRAVEVIO.Robotics.Dcl.Alg;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;
using static TpsViewSafeMovePro.Tests.Pendant;

namespace TpsViewSafeMovePro.Tests
{
    public class ZoneDataTests
    {
        /// <summary>
        /// Clicks the details menu on the main view, then fetches the zone data form that the click
        /// stored under that name.
        /// </summary>
        private static ViewSafetyZoneData Open(Pendant p)
        {
            Click(p.View, "_mnuDetails");
            return Get<ViewSafetyZoneData>(p.View, "_frmSafetyZoneData");
        }

        [Fact]
        public void ZoneDataShowsEachZonesPointsAndHeights()
        {
            Run(() =>
            {
                using (Pendant p = OnSample())
                {
                    ViewSafetyZoneData view = Open(p);
                    ListView points = Get<ListView>(view, "_lsvToolPositions");
                    // The first zone has 4 points and the second has 5, so the same list control
                    // is refilled on each zone change rather than replaced.
                    Assert.Equal(4, points.Items.Count);
                    Assert.Equal("1600.00", points.Items[1].SubItems[1].Text);
                    Assert.Equal("2000.00", Get<TpsLabel>(view, "_txtZoneUpperZ").Text);
                    Assert.Equal("Cell door", Get<ListView>(view, "_lsvZoneData").Items[0].SubItems[1].Text);
                    // Previous is disabled on the first zone, and next is disabled after two
                    // steps, so the sample has three zones.
                    Assert.False(Get<MenuItem>(view, "_mnuPreviousZone").Enabled);

                    Click(view, "_mnuNextZone");
                    Assert.Equal(5, points.Items.Count);
                    Assert.Equal("900.00", Get<TpsLabel>(view, "_txtZoneHeight").Text);
                    Click(view, "_mnuNextZone");
                    Assert.False(Get<MenuItem>(view, "_mnuNextZone").Enabled);

                    Click(view, "_mnuBack");
                    // Back must clear the form reference as well as close the screen, or the next
                    // open would find a stale form.
                    Assert.Null(Get<ViewSafetyZoneData>(p.View, "_frmSafetyZoneData"));

                    // From the zone plan the screen opens in config mode, without the tool tab,
                    // and steps through the zones with no error reported.
                    Click(p.View, "_btnSZConfig");
                    ViewSafetyZonesGraphic plan = Get<ViewSafetyZonesGraphic>(p.View, "_frmZoneViewer");
                    // Console.Error is redirected so the test can see any error the screen prints
                    // while it steps zones in config mode.
                    StringWriter errors = new StringWriter();
                    TextWriter stderr = Console.Error;
                    Console.SetError(errors);
                    try
                    {
                        Click(plan, "_mnuDetails");
                        Click(Get<ViewSafetyZoneData>(plan, "_frmSafetyZoneData"), "_mnuNextZone");
                    }
                    finally { Console.SetError(stderr); }
                    Assert.Equal("", errors.ToString());
                }
            });
        }

        [Fact]
        public void StatusLedsShowEachSupervisionsState()
        {
            Run(() =>
            {
                using (Pendant p = OnSample())
                {
                    ViewSafetyZoneData view = Open(p);
                    List<PictureBox> tool = Get<List<PictureBox>>(view, "_lstLEDTPSV");
                    List<PictureBox> axis = Get<List<PictureBox>>(view, "_lstLEDAPSV");
                    // There are 32 tool LEDs, one per index. In the sample, index 0 is active, 1
                    // is not violated and 3 is undefined.
                    Assert.Equal(32, tool.Count);
                    Assert.Equal((int)StateTypes.Active, tool[0].SelectedStateIndex);
                    Assert.Equal((int)StateTypes.NotViolated, tool[1].SelectedStateIndex);
                    Assert.Equal((int)StateTypes.Undefined, tool[3].SelectedStateIndex);
                    Assert.Equal((int)StateTypes.Active, axis[0].SelectedStateIndex);
                    Assert.Equal((int)StateTypes.Active, Get<PictureBox>(view, "_picLEDZoneStatus").SelectedStateIndex);

                    // The screen polls: a violation written to the controller turns its LED red.
                    p.WriteController(SampleController.Replace("toolPositionViolated=\"0 0 0\"", "toolPositionViolated=\"0 1 0\""));
                    // Pump is given the condition and an 8000 limit. The assertion needs it to
                    // report true before that limit, which lets the screen's poll pick up the
                    // change.
                    Assert.True(Pump(() => tool[1].SelectedStateIndex == (int)StateTypes.Violated, 8000));
                    // One violated supervision also turns the overall zone status LED to violated.
                    Assert.Equal((int)StateTypes.Violated, Get<PictureBox>(view, "_picLEDZoneStatus").SelectedStateIndex);
                }
            });
        }

        [Fact]
        public void ToolTabShowsTheViolatedToolsFrameAndGeometries()
        {
            Run(() =>
            {
                using (Pendant p = OnSample())
                {
                    ViewSafetyZoneData view = Open(p);
                    // The tab title names the violated tool instead of a fixed caption.
                    Assert.Equal("Violated tool 1", Get<TabPage>(view, "_tabActiveTool").Text);
                    TpsCtrlToolData tool = Get<TpsCtrlToolData>(view, "_panToolData");
                    Assert.Equal("200.00", Get<TpsLabel>(tool, "_txtTrans_Z").Text);
                    Assert.Equal("1.00000", Get<TpsLabel>(tool, "_txtQuaternion1").Text);
                    ListView geometries = Get<ListView>(tool, "_lsvToolGeometries");
                    // The three geometry kinds are listed in controller order in the second
                    // column. Their dimensions are formatted with two decimals in the third
                    // column.
                    Assert.Equal(new[] { "Sphere", "Capsule", "Lozenge" },
                        new[] { geometries.Items[0].SubItems[1].Text, geometries.Items[1].SubItems[1].Text, geometries.Items[2].SubItems[1].Text });
                    Assert.Equal("Radius: 80.00, Center: [0.00, 0.00, 150.00]", geometries.Items[0].SubItems[2].Text);
                }
            });
        }
    }
}
