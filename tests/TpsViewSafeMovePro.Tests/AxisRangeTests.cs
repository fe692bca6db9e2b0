/*
 * Opens the axis range screen through the main view's SAR button on the sample controller folder
 * and checks it through private fields read by reflection. The checks cover the range name and
 * activation LED, the converted limits and live values of each bar row, tracking of extremes with
 * its reset dialog, and the last-violation mode that freezes the bars. Each test runs in
 * Pendant.Run on its own STA thread and disposes the Pendant, which closes the host and deletes
 * the temp folder. Live changes come from rewriting controller.xml and then pumping the message
 * loop until a label or property catches up.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;
using static TpsViewSafeMovePro.Tests.Pendant;
using MenuItem = DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem;
using PictureBox = DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox;

namespace TpsViewSafeMovePro.Tests
{
    public class AxisRangeTests
    {
        /// <summary>
        /// The click creates the screen, and the field read afterwards is the instance the view
        /// stored, so the click has to come first.
        /// </summary>
        private static ViewAxisRange Open(Pendant p)
        {
            Click(p.View, "_btnSAR");
            return Get<ViewAxisRange>(p.View, "_frmAxisRange");
        }

        /// <summary>
        /// Rows are indexed in the bar list inside the ranges control; the tests use 0 for the
        /// first joint and 6 for the track axis.
        /// </summary>
        private static TpsCtrlAxisRangeCtrl Row(ViewAxisRange view, int index)
        {
            return Get<List<TpsCtrlAxisRangeCtrl>>(Get<TpsCtrlAxesRanges>(view, "_tpsAxesRangeBars"), "_tpsAxisRanges")[index];
        }

        /// <summary>
        /// Reads the stored double of a row rather than its label text, so limits can be compared
        /// to a chosen number of decimals.
        /// </summary>
        private static double Field(TpsCtrlAxisRangeCtrl row, string name) { return Get<double>(row, name); }

        [Fact]
        public void AxisRangeShowsConvertedLimitsAndTheLiveJointValues()
        {
            Run(() =>
            {
                using (Pendant p = OnSample())
                {
                    ViewAxisRange view = Open(p);
                    Assert.Equal("SAR 1", Get<TpsLabel>(view, "_lblAxisRangeName").Text);
                    Assert.Equal(0, Get<PictureBox>(view, "_picLEDActivation").SelectedStateIndex);   // active
                    TpsCtrlAxisRangeCtrl j1 = Row(view, 0), track = Row(view, 6);
                    // Limits are compared to one decimal and the track values to six, because they
                    // pass through a unit conversion before being stored.
                    Assert.Equal(-90.0, Field(j1, "_dblMinLimitValue"), 1);
                    Assert.Equal(90.0, Field(j1, "_dblMaxLimitValue"), 1);
                    Assert.Equal(3000.0, Field(track, "_dblMaxValue"), 6);
                    Assert.Equal("10.00", Get<TpsLabel>(j1, "lblValue").Text);
                    Assert.Equal(2500.0, Field(track, "_dblMaxLimitValue"), 6);
                    Assert.Equal("1200.00", Get<TpsLabel>(track, "lblValue").Text);

                    // Motors on: the values follow the controller.
                    p.WriteController(SampleController.Replace("joints=\"10 20", "joints=\"35 20"));
                    // Pump gives up after its default 3000 ms, so this fails if the screen's
                    // update never reads the rewritten file.
                    Assert.True(Pump(() => Get<TpsLabel>(j1, "lblValue").Text == "35.00"));

                    // Once SAR 2, the last range in the sample, is shown, the Next item is
                    // disabled.
                    Click(view, "_mnuNextRange");
                    Assert.Equal("SAR 2", Get<TpsLabel>(view, "_lblAxisRangeName").Text);
                    Assert.Equal(1, Get<PictureBox>(view, "_picLEDActivation").SelectedStateIndex);   // inactive
                    Assert.False(Get<MenuItem>(view, "_mnuNextRange").Enabled);
                }
            });
        }

        [Fact]
        public void TrackingRecordsTheExtremesAndResetsThemOnYes()
        {
            Run(() =>
            {
                using (Pendant p = OnSample())
                {
                    ViewAxisRange view = Open(p);
                    TpsCtrlAxisRangeCtrl j1 = Row(view, 0);
                    // Tracking is switched on first; the two writes then drive joint 1 to 40 and
                    // to -20, and the maximum stays at 40 while the minimum follows.
                    Click(view, "_mnuTrackingActive");
                    p.WriteController(SampleController.Replace("joints=\"10 20", "joints=\"40 20"));
                    Assert.True(Pump(() => j1.TrackingMaxValue == 40));
                    p.WriteController(SampleController.Replace("joints=\"10 20", "joints=\"-20 20"));
                    Assert.True(Pump(() => j1.TrackingMinValue == -20));
                    Assert.Equal(40, j1.TrackingMaxValue);

                    // The dialog closer answers the modal box with Yes; after the reset both
                    // extremes start again from the current value, -20.
                    p.Answer = DialogResult.Yes;
                    Click(view, "_mnuTrackingReset");
                    Assert.Contains("Reset values", p.Dialogs);
                    Assert.True(Pump(() => j1.TrackingMaxValue == -20 && j1.TrackingMinValue == -20));
                }
            });
        }

        [Fact]
        public void LastViolationFreezesTheBarsAtTheRecordedAxisPositions()
        {
            Run(() =>
            {
                using (Pendant p = OnSample())
                {
                    ViewAxisRange view = Open(p);
                    // In last-violation mode the menu item stays pressed, the name reads "SAR -"
                    // and the poll timer stops, so the bars show recorded positions.
                    Click(view, "_mnuLastViolation");
                    Assert.True(Get<MenuItem>(view, "_mnuLastViolation").Pressed);
                    Assert.Equal("SAR -", Get<TpsLabel>(view, "_lblAxisRangeName").Text);
                    Assert.Equal("Tool position violation", Get<TpsLabel>(view, "_lblLastViolation").Text);
                    TpsCtrlAxisRangeCtrl j1 = Row(view, 0);
                    Assert.Equal("11.46", Get<TpsLabel>(j1, "lblValue").Text);     // 0.2 rad
                    Assert.False(Get<Timer>(view, "_timUpdateJointRange").Enabled);

                    p.WriteController(SampleController.Replace("joints=\"10 20", "joints=\"35 20"));
                    // A condition that is never true makes Pump run the loop for the full 1000 ms,
                    // giving a stopped timer the chance to prove it stays stopped.
                    Pump(() => false, 1000);
                    Assert.Equal("11.46", Get<TpsLabel>(j1, "lblValue").Text);

                    // A second click toggles back to live mode: SAR 1 returns and the label
                    // follows the 35 written earlier.
                    Click(view, "_mnuLastViolation");
                    Assert.Equal("SAR 1", Get<TpsLabel>(view, "_lblAxisRangeName").Text);
                    Assert.True(Pump(() => Get<TpsLabel>(j1, "lblValue").Text == "35.00"));
                }
            });
        }
    }
}
