using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;
using static TpsViewSafeMovePro.Tests.Pendant;

namespace TpsViewSafeMovePro.Tests
{
    public class MainViewTests
    {
        [Fact]
        public void InstallShowsATabPerDriveModuleWithItsStatusIconAndButtons()
        {
            Run(() =>
            {
                using (Pendant p = OnSample())
                {
                    TabControl tabs = Get<TabControl>(p.View, "_tabControl");
                    Assert.Equal(2, tabs.TabPages.Count);
                    Assert.Equal("Drive module 1", tabs.TabPages[0].Text);
                    Assert.Equal(1, tabs.TabPages[0].ImageIndex);   // yellow: a supervision is active
                    Assert.Equal(0, tabs.TabPages[1].ImageIndex);   // green
                    Assert.True(Get<Button>(p.View, "_btnLastViolation").Enabled);
                    Assert.True(Get<Button>(p.View, "_btnSZConfig").Enabled);
                    Assert.True(Get<Button>(p.View, "_btnSAR").Enabled);

                    tabs.SelectedIndex = 1;
                    Pump(() => !Get<Button>(p.View, "_btnLastViolation").Enabled);
                    Assert.False(Get<Button>(p.View, "_btnLastViolation").Enabled);
                }
            });
        }
    }
}
