/*
 * Checks the main view that the host installs: one tab per drive module with a status image, its
 * buttons, how a violation written to the controller folder reaches it, the config menu's message
 * to the shell, suspend and resume of an open screen, and warnings for a missing or empty
 * configuration. By the tests' names and comments, image index 0 is green, 1 yellow, 2 red and 3
 * gray. Every test runs on its own STA thread through Pendant.Run. A test that selects a tab pumps
 * the loop before it checks, because the view reacts to the change through messages.
 */
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.WinCore.TPAppFwkRuntime;
using Xunit;
using static TpsViewSafeMovePro.Tests.Pendant;

namespace TpsViewSafeMovePro.Tests
{
    public class MainViewTests
    {
        /// <summary>
        /// The tab control is private in the view, so it is read by reflection like the buttons.
        /// </summary>
        private static TabControl Tabs(Pendant p) { return Get<TabControl>(p.View, "_tabControl"); }

        [Fact]
        public void InstallShowsATabPerDriveModuleWithItsStatusIconAndButtons()
        {
            Run(() =>
            {
                using (Pendant p = OnSample())
                {
                    TabControl tabs = Tabs(p);
                    Assert.Equal(2, tabs.TabPages.Count);
                    Assert.Equal("Drive module 1", tabs.TabPages[0].Text);
                    Assert.Equal(1, tabs.TabPages[0].ImageIndex);   // yellow: a supervision is active
                    Assert.Equal(0, tabs.TabPages[1].ImageIndex);   // green
                    Assert.True(Get<Button>(p.View, "_btnLastViolation").Enabled);
                    Assert.True(Get<Button>(p.View, "_btnSZConfig").Enabled);
                    Assert.True(Get<Button>(p.View, "_btnSAR").Enabled);

                    // The last-violation button follows the selected module, and on the sample it
                    // goes disabled for module 2.
                    tabs.SelectedIndex = 1;
                    Assert.True(Pump(() => !Get<Button>(p.View, "_btnLastViolation").Enabled));
                }
            });
        }

        [Fact]
        public void AViolationWrittenToTheControllerReachesTheMainView()
        {
            Run(() =>
            {
                using (Pendant p = OnSample())
                {
                    // Starting on module 2 lets the test watch its button go from disabled to
                    // enabled.
                    Tabs(p).SelectedIndex = 1;
                    Assert.True(Pump(() => !Get<Button>(p.View, "_btnLastViolation").Enabled));

                    // Module 2's supervision 1 is violated; the robot stops and the motors come on again.
                    string violated = SampleController.Replace(
                        "toolPositionActive=\"0\" toolPositionViolated=\"0\" axisRangeActive=\"0\" axisRangeViolated=\"0\"/>",
                        "toolPositionActive=\"1\" toolPositionViolated=\"1\" axisRangeActive=\"0\" axisRangeViolated=\"0\"/>" +
                        "<LastViolation type=\"ToolPosition\" supervisionId=\"1\" toolId=\"1\" ssv=\"0\" tcp=\"4000 0 500\" " +
                        "flange=\"4000 0 620\" flangeOrientation=\"0 1 0 0\" axes=\"0 0 0 0 0 0 0 0 0\"/>");
                    // The motors-off copy is written first and the motors-on copy only after the
                    // wait, which outlasts the three-second status cache, so the next read sees
                    // fresh data.
                    p.WriteController(violated.Replace("state=\"MotorsOn\"", "state=\"MotorsOff\""));
                    Pump(() => false, 3200);   // past the status cache
                    p.WriteController(violated);
                    // The longer 5000 ms limit leaves room for the cache expiry and the poll that
                    // follow.
                    Assert.True(Pump(() => Get<Button>(p.View, "_btnLastViolation").Enabled, 5000));
                    Assert.True(Pump(() => Tabs(p).TabPages[1].ImageIndex == 2, 5000));   // red
                }
            });
        }

        [Fact]
        public void ConfigMenuAsksTheShellForTheSafetyControllerPanel()
        {
            Run(() =>
            {
                using (Pendant p = OnSample())
                {
                    // The listener is attached only around the click so no other message
                    // overwrites it; if nothing is sent, sent stays null and reading Receiver
                    // throws.
                    TafReflectionMessage sent = null;
                    System.Action<TafReflectionMessage> listen = m => sent = m;
                    TafReflector.MessageSent += listen;
                    Click(p.View, "_mnuConfig");
                    TafReflector.MessageSent -= listen;
                    Assert.Equal("CONTROL_PANEL", sent.Receiver);
                    Assert.Equal("SHOW_SCCP", sent.Command);
                    Assert.Equal("SSC_TAB", sent.Data);
                }
            });
        }

        [Fact]
        public void HostDeactivationSuspendsOpenScreensAndBackClosesThem()
        {
            Run(() =>
            {
                using (Pendant p = OnSample())
                {
                    // Opening the axis range screen starts its poll timer, which should follow the
                    // host's activation state.
                    Click(p.View, "_btnSAR");
                    ViewAxisRange range = Get<ViewAxisRange>(p.View, "_frmAxisRange");
                    System.Windows.Forms.Timer poll = Get<System.Windows.Forms.Timer>(range, "_timUpdateJointRange");
                    Assert.True(poll.Enabled);
                    ((ITpsViewActivation)p.View).Deactivate();
                    Assert.False(poll.Enabled);
                    ((ITpsViewActivation)p.View).Activate();
                    Assert.True(poll.Enabled);

                    // Back disposes the screen, clears the view's field and removes it from the
                    // host's controls.
                    Click(range, "_mnuBack");
                    Assert.Null(Get<ViewAxisRange>(p.View, "_frmAxisRange"));
                    Assert.True(range.IsDisposed);
                    Assert.False(p.Host.Controls.Contains(range));
                }
            });
        }

        [Fact]
        public void CurrentViolationTurnsTheTabRedOverActive()
        {
            Run(() =>
            {
                // Marking an axis range violated on the first module turns its tab red, although a
                // supervision is also active there, which alone gives yellow.
                using (Pendant p = new Pendant(SampleConfig, SampleController.Replace("axisRangeViolated=\"0 0\"", "axisRangeViolated=\"0 1\"")))
                {
                    Assert.Equal(2, Tabs(p).TabPages[0].ImageIndex);
                }
            });
        }

        [Fact]
        public void MissingConfigurationWarnsAndShowsNoModules()
        {
            Run(() =>
            {
                // A null config leaves the config file unwritten; the view shows a single
                // "Warning" box, builds no tabs and disables the safe zone button.
                using (Pendant p = new Pendant(null, SampleController))
                {
                    Assert.Equal(new[] { "Warning" }, p.Dialogs.ToArray());
                    Assert.Empty(Tabs(p).TabPages);
                    Assert.False(Get<Button>(p.View, "_btnSZConfig").Enabled);
                }
            });
        }

        [Fact]
        public void ConfigurationWithoutDriveModulesWarns()
        {
            Run(() =>
            {
                // An empty SafetyConfiguration element gives the same warning as a missing file.
                using (Pendant p = new Pendant("<SafetyConfiguration/>", SampleController))
                {
                    Assert.Equal(new[] { "Warning" }, p.Dialogs.ToArray());
                    Assert.Empty(Tabs(p).TabPages);
                }
            });
        }

        [Fact]
        public void ModuleTheControllerHasNoStatusForStaysGray()
        {
            Run(() =>
            {
                // Cuts the controller file before the second module and closes the root element;
                // if the marker text were missing, IndexOf would return -1 and Substring would
                // throw.
                string controller = SampleController.Substring(0, SampleController.IndexOf("  <DriveModule id=\"2\">")) + "</Controller>";
                using (Pendant p = new Pendant(SampleConfig, controller))
                {
                    Assert.Equal(2, Tabs(p).TabPages.Count);
                    Assert.Equal(3, Tabs(p).TabPages[1].ImageIndex);
                    Assert.Equal(1, Tabs(p).TabPages[0].ImageIndex);
                }
            });
        }
    }
}
