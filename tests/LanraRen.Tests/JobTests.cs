using Xunit;

namespace LanraRen.Tests
{
    public class JobTests
    {
        [Fact]
        public void LoadShowsButtonsAsSettingsSay()
        {
            var host = Host.Load(d => d.AvailableMailTypes = MailType.ALL);
            var ribbon = (MainUI)host.ExplorerRibbon;
            Assert.True(ribbon.btnAM.Visible);
            Assert.True(ribbon.btnEidas.Visible);
            Assert.False(ribbon.btnAM.Enabled);
        }
    }
}
