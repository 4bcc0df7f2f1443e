/*
 * Checks the rules the add-in's jobs depend on: phone number validation per calling code, what
 * counts as prefilled, setting defaults and registry fallbacks, and how mail options become string
 * properties on a mail item. Each test reads settings through Globals.ThisAddIn.AM_Data after
 * Host.Load, and Dispose resets settings so no registry value or option leaks into the next test.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using Outlook = Microsoft.Office.Interop.Outlook;
using Xunit;

namespace LanraRen.Tests
{
    /// <summary>The rules that the jobs rest on.</summary>
    public class RuleTests : System.IDisposable
    {
        /// <summary>
        /// xUnit builds a fresh instance for each test and disposes it afterwards, so this reset
        /// runs after every test, including the one that writes under the GarnoZo registry key.
        /// </summary>
        public void Dispose()
        {
            Host.ResetSettings();
        }

        /// <summary>
        /// Each row pairs a number with its expected result; numbers can start with "+" or "00",
        /// and a bare calling code with no digits after it must fail.
        /// </summary>
        [Theory]
        [InlineData("+31612345678", true)]
        [InlineData("0031612345678", true)]
        [InlineData("+31512345678", false)]
        [InlineData("0612345678", false)]
        [InlineData("+32470123456", true)]
        [InlineData("+33712345678", true)]
        [InlineData("+34712345678", true)]
        [InlineData("+34702345678", false)]
        [InlineData("+447624123456", true)]
        [InlineData("+4916091234567", true)]
        [InlineData("+491609123456", false)]
        [InlineData("+99123", true)]
        [InlineData("+3", false)]
        [InlineData("003", false)]
        public void PhonenumbersAreValidatedPerCountry(string number, bool valid)
        {
            Assert.Equal(valid, PhonenumberValidator.validatePhonenumber(number));
        }

        [Fact]
        public void OnlyACallingCodeCountsAsPrefilledAndUnknownCountriesFallBackToNL()
        {
            // A blank string and a number holding nothing but a calling code both count as
            // prefilled, while any digits after the code make it real content.
            Assert.True(PhonenumberValidator.isEmptyOrContainsPrefilledContent(" "));
            Assert.True(PhonenumberValidator.isEmptyOrContainsPrefilledContent("+49"));
            Assert.False(PhonenumberValidator.isEmptyOrContainsPrefilledContent("+4915"));
            // An unknown country code does not throw; it returns the "+31" calling code.
            Assert.Equal("+32", CountryCallingCode.GetCallingCodeOfCountry("BE"));
            Assert.Equal("+31", CountryCallingCode.GetCallingCodeOfCountry("XX"));
        }

        [Fact]
        public void SettingsHaveDefaultsAndFallBacks()
        {
            // Before any registry value exists, the getters return their defaults, and setup
            // counts as incomplete.
            Host.Load();
            var data = Globals.ThisAddIn.AM_Data;
            Assert.False(data.SetupCompleted);
            Assert.Equal(MailType.AM, data.AvailableMailTypes);
            Assert.True(data.AmAvailable && !data.EidasAvailable);
            Assert.Equal(5, data.MaxSizeOfAttachmentsInMb);
            Assert.Equal("flow-announcement", data.DefaultRoute);
            Assert.Empty(data.VisibleRoutes);
            Assert.True(data.BccRecipientOption && data.CcRecipientOption);

            // Writing the values straight into the registry shows that the getters read it live.
            // PrimaryServerName is klantnaam followed by domain, so a domain of ".example.nl"
            // yields a name ending in "example.nl".
            var key = Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("GarnoZo");
            key.SetValue("klantnaam", "acme");
            key.SetValue("domain", ".example.nl");
            // A language tag that names no known culture falls back to the current UI culture.
            key.SetValue("taal", "xx-unknown");
            key.SetValue("attachment_required", "");
            Assert.Equal("acme.example.nl", data.PrimaryServerName);
            Assert.True(data.SetupCompleted);
            Assert.Equal(System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, data.PluginCulture.TwoLetterISOLanguageName);
            Assert.False(data.CanSendMailWithAttachmentRequired);

            // Choosing CC as the additional recipient turns the BCC option off, and the visible
            // routes come back in the order they were set.
            data.AdditionalRecipient = RecipientOption.CC;
            data.VisibleRoutes = new List<string> { "flow-sign", "flow-secure" };
            Assert.False(data.BccRecipientOption);
            Assert.Equal(new List<string> { "flow-sign", "flow-secure" }, data.VisibleRoutes);
        }

        [Fact]
        public void MailOptionsRoundTripAndOnlyPresentValuesBecomeHeaders()
        {
            var host = Host.Load();
            var data = Globals.ThisAddIn.AM_Data;
            var mail = (Outlook.MailItem)host.Application.CreateItem(Outlook.OlItemType.olMailItem);
            // A mail with no stored ids and one given an empty list both read back as empty.
            Assert.Empty(data.GetLargeFileIds(mail));
            data.SetLargeFileIds(mail, new List<string>());
            Assert.Empty(data.GetLargeFileIds(mail));
            data.SetLargeFileIds(mail, new List<string> { "a.pdf/1", "b.pdf/2" });
            Assert.Equal(new List<string> { "a.pdf/1", "b.pdf/2" }, data.GetLargeFileIds(mail));

            // "+31" is only a calling code, so SetHeaders writes no 2FA property; the mandate was
            // never set and AM-active also stays absent, which is why those three reads throw.
            data.Set2FA(mail, "+31");
            data.SetSignatureActive(mail, false);
            data.SetRoute(mail, "flow-sign");
            data.SetAmActive(mail, true);
            data.SetHeaders(mail, GarnoZo.ALL_PROPS);
            // The headers are stored as named string properties under this namespace; list values
            // are joined with ";".
            const string prefix = "http://schemas.microsoft.com/mapi/string/{00020386-0000-0000-C000-000000000046}/";
            Assert.Equal("False", mail.PropertyAccessor.GetProperty(prefix + GarnoZo.PROP_SIGNATURE));
            Assert.Equal("flow-sign", mail.PropertyAccessor.GetProperty(prefix + GarnoZo.PROP_ROUTE));
            Assert.Equal("a.pdf/1;b.pdf/2", mail.PropertyAccessor.GetProperty(prefix + GarnoZo.PROP_LARGEFILEIDS));
            Assert.ThrowsAny<System.Exception>(() => mail.PropertyAccessor.GetProperty(prefix + GarnoZo.PROP_2FA));
            Assert.ThrowsAny<System.Exception>(() => mail.PropertyAccessor.GetProperty(prefix + GarnoZo.PROP_MANDATE));
            Assert.ThrowsAny<System.Exception>(() => mail.PropertyAccessor.GetProperty(prefix + GarnoZo.PROP_AMACTIVE));
        }
    }
}
