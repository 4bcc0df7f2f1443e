using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LanraRen.Tests
{
    /// <summary>One test a job, through the add-in as the stand-in Outlook loads it.</summary>
    public class JobTests : System.IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so settings a test
        /// writes to the registry after Host.Load's own reset don't leak into the next test.
        /// </summary>
        public void Dispose()
        {
            Host.ResetSettings();
        }

        private static GarnoZo Data
        {
            // Read on every use rather than cached, so it follows whatever Globals.ThisAddIn holds
            // after the latest Host.Load.
            get { return Globals.ThisAddIn.AM_Data; }
        }

        [Fact]
        public void LoadShowsTheMailTypesOfTheSettingsEnabledOnceSetupIsComplete()
        {
            var ribbon = (MainUI)Host.Load().ExplorerRibbon;
            Assert.True(ribbon.btnAM.Visible);
            Assert.False(ribbon.btnAM.Enabled);
            Assert.False(ribbon.btnEidas.Visible);

            // The action runs on a new GarnoZo after the reset and before AddInHost.Load, so these
            // values are already stored when the add-in starts; the second load also replaces the
            // ribbon read through ExplorerRibbon.
            ribbon = (MainUI)Host.Load(d => { d.AvailableMailTypes = MailType.EIDAS; d.PrimaryServerName = "localhost"; }).ExplorerRibbon;
            Assert.False(ribbon.btnAM.Visible);
            Assert.True(ribbon.btnEidas.Visible && ribbon.btnEidas.Enabled);
            Assert.Equal("Garnozo Plus", ribbon.btnEidas.Label);
        }

        [Fact]
        public void MainButtonsOpenARegisteredAndAnEidasMail()
        {
            var host = Host.Load(d => { d.AvailableMailTypes = MailType.ALL; d.PrimaryServerName = "localhost"; });
            var main = (MainUI)host.ExplorerRibbon;

            main.btnAM.PerformClick();
            // host.Ribbons keeps every ribbon opened so far, so Last picks the window this click
            // opened; the lookup after the eIDAS click likewise skips the first window.
            var compose = host.Ribbons.OfType<MailUI>().Last();
            Assert.True(compose.AM_ToggleChecked);
            Assert.False(Data.GetEidasActive(Host.MailOf(compose)));

            main.btnEidas.PerformClick();
            compose = host.Ribbons.OfType<MailUI>().Last();
            Assert.True(compose.AM_ToggleChecked);
            Assert.True(Data.GetEidasActive(Host.MailOf(compose)));
            Assert.Equal("Garnozo Plus", compose.btnAMActive.Label);
        }

        [Fact]
        public void SetupDialogStoresOnOkRefusesAnEmptyServerAndCancelStoresNothing()
        {
            // OnUiThread catches an exception thrown in the body and rethrows it on the test
            // thread, so a failed assert in here still fails the test.
            Host.OnUiThread(() =>
            {
                var host = Host.Load();
                bool stayedOpen = false, countryListEnabled = false;
                string callingCode = null;
                using (Host.Answer(form =>
                {
                    var ok = (Button)Host.Find(form, "btnOK");
                    // A single space checks that a whitespace-only server name is refused as well.
                    Host.Find(form, "txtName").Text = " ";
                    ok.PerformClick();
                    stayedOpen = form.Visible;
                    Host.Find(form, "txtName").Text = "localhost";
                    ((ComboBox)Host.Find(form, "cbx2FA")).SelectedIndex = 0;
                    countryListEnabled = Host.Find(form, "cbx2FAStandardCountryCode").Enabled;
                    ((ComboBox)Host.Find(form, "cbx2FAStandardCountryCode")).SelectedIndex = CountryCallingCode.GetCountryCodes().IndexOf("BE");
                    // The country is picked by its index in CountryCallingCode.GetCountryCodes,
                    // which relies on the combo listing codes in that order; BE should then show
                    // +32 here.
                    callingCode = Host.Find(form, "txt2FACallingCode").Text;
                    ok.PerformClick();
                }))
                {
                    ((MainUI)host.ExplorerRibbon).grpAM.PerformDialogLauncherClick();
                }
                // Disposing the Answer block stops and joins the watcher before these checks read
                // the locals the answer set.
                Assert.True(stayedOpen);
                Assert.True(countryListEnabled);
                Assert.Equal("+32", callingCode);
                Assert.Equal("localhost", Data.PrimaryServerName);
                Assert.True(Data.TwoFactorAuth);
                Assert.Equal("BE", Data.TwoFactorAuthStandardCountryCode);
                Assert.True(((MainUI)host.ExplorerRibbon).btnAM.Enabled);

                // A second form is opened from the compose window, edited after another refused
                // OK, then cancelled, so the settings stored by the first dialog must stay as they
                // were.
                var compose = Host.OpenMail(host, false);
                bool opened = false;
                using (Host.Answer(form =>
                {
                    opened = true;
                    var name = Host.Find(form, "txtName");
                    name.Text = " ";
                    ((Button)Host.Find(form, "btnOK")).PerformClick();
                    name.Text = "elders";
                    ((ComboBox)Host.Find(form, "cbxDefaultUploadVisible")).SelectedIndex = 0;
                    Host.Find(form, "cbxLanguage").Focus();
                    ((Button)Host.Find(form, "btnCancel")).PerformClick();
                }))
                {
                    compose.grpAMNewMail.PerformDialogLauncherClick();
                }
                Assert.True(opened);
                Assert.Equal("localhost", Data.PrimaryServerName);
                Assert.False(Data.DefaultUploadVisible);
            });
        }

        [Fact]
        public void ComposeToggleStoresTheOptionsOnTheMailAndRemovesThemWhenOff()
        {
            var host = Host.Load();
            Data.PrimaryServerName = "localhost";
            Data.DefaultRouteVisible = true;
            Data.VisibleRoutes = new List<string> { "flow-sign", "flow-announcement" };
            Data.TwoFactorAuth = true;
            Data.DefaultSendAddress = host.Application.Session.Accounts[2];
            var compose = Host.OpenMail(host, false);
            var mail = Host.MailOf(compose);
            Assert.False(compose.ddnRoute.Visible);

            compose.btnAMActive.PerformClick();
            Assert.True(Data.GetAmActive(mail));
            Assert.True(compose.ddnRoute.Visible && compose.txtTwoFA.Visible);
            Assert.False(compose.ddnMandate.Visible);
            // flow-announcement is stored although flow-sign comes first in VisibleRoutes, so the
            // default route does not follow the list's order.
            Assert.Equal("flow-announcement", Data.GetRoute(mail));
            Assert.NotNull(mail.UserProperties.Find(GarnoZo.PROP_LANG));
            Assert.Equal("piet@example.nl", mail.SendUsingAccount.SmtpAddress);

            compose.btnAMActive.PerformClick();
            Assert.False(Data.GetAmActive(mail));
            Assert.False(compose.ddnRoute.Visible);
            // Switching off must remove every property named in GarnoZo.ALL_PROPS from the mail,
            // not merely clear it.
            Assert.All(GarnoZo.ALL_PROPS, p => Assert.Null(mail.UserProperties.Find(p)));
            Assert.Equal(Host.Account, mail.SendUsingAccount.SmtpAddress);
        }

        [Fact]
        public void PerMessageChoicesAreStoredOnTheMail()
        {
            var host = Host.Load();
            Data.PrimaryServerName = "localhost";
            Data.DefaultRouteVisible = true;
            Data.VisibleRoutes = new List<string> { "flow-announcement", "flow-sign" };
            Data.TwoFactorAuth = true;
            Data.DefaultMandateVisible = true;
            var compose = Host.OpenMail(host, true);
            var mail = Host.MailOf(compose);
            Assert.Equal("+31", compose.txtTwoFA.Text);

            // Drop-down items carry their value in Tag: a route name for ddnRoute, a bool for
            // ddnMandate, where true turns the mandate on.
            compose.ddnRoute.PerformSelect(compose.ddnRoute.Items.First(i => (string)i.Tag == "flow-sign"));
            compose.ddnMandate.PerformSelect(compose.ddnMandate.Items.First(i => (bool)i.Tag));
            compose.txtTwoFA.PerformTextChange("+31612345678");
            Assert.Equal("flow-sign", Data.GetRoute(mail));
            Assert.True(Data.GetMandateActive(mail));
            Assert.Equal("+31612345678", Data.Get2FA(mail));

            // A text that is only the calling-code prefix counts as no number and is stored as an
            // empty string.
            compose.txtTwoFA.PerformTextChange("+31");
            Assert.Equal("", Data.Get2FA(mail));
        }

        [Fact]
        public void SendPutsTheOptionsInHeadersAndAnInvalid2FANumberStopsIt()
        {
            Host.OnUiThread(() =>
            {
                var host = Host.Load(d => d.PrimaryServerName = "localhost");
                Data.DefaultRouteVisible = true;
                Data.VisibleRoutes = new List<string> { "flow-sign" };
                Data.TwoFactorAuth = true;
                Data.DefaultSendAddress = host.Application.Session.Accounts["piet@example.nl"];
                ((MainUI)host.ExplorerRibbon).btnAM.PerformClick();
                var compose = host.Ribbons.OfType<MailUI>().Last();
                var mail = Host.MailOf(compose);
                mail.To = "klant@example.com";
                compose.ddnRoute.PerformSelect(compose.ddnRoute.Items.Single());
                // This number is the invalid one: Send must leave the mail unsent and show one
                // message box naming it, which Answer without an action records in Messages and
                // closes.
                compose.txtTwoFA.PerformTextChange("+3161234");
                using (Host.Answer())
                {
                    mail.Send();
                }
                Assert.False(mail.Sent);
                Assert.Contains("+3161234", Host.Messages.Single());

                compose.txtTwoFA.PerformTextChange("+31612345678");
                mail.Send();
                var plain = Host.MailOf(Host.OpenMail(host, false));
                plain.To = "klant@example.com";
                plain.Send();
                // Each Host.Load gets a new temp outbox, so only this test's two mails are there;
                // the registered one is told apart by its X-Am headers, which the plain mail must
                // lack.
                var sent = System.IO.Directory.GetFiles(host.Application.OutboxFolder).Select(System.IO.File.ReadAllText).ToList();
                var registered = sent.Single(m => m.Contains("X-Am"));
                Assert.Contains("X-AmRoute: flow-sign", registered);
                Assert.Contains("X-Am2FA: +31612345678", registered);
                Assert.Contains("X-AmLanguage: " + Data.PluginCulture.TwoLetterISOLanguageName, registered);
                Assert.Contains("X-AmSignature: False", registered);
                Assert.DoesNotContain("X-AmActive", registered);
                Assert.Contains("From: piet@example.nl", registered);
                Assert.Equal(2, sent.Count);
            });
        }
    }
}
