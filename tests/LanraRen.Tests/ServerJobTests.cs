/*
 * Runs the large-file jobs end to end against a FileStorageServer on loopback, and checks that the
 * log file grows only while logging is on. Each test opens a compose window with the server name
 * set to "localhost", answers OK/Cancel dialogs through Host.Answer, and waits for the
 * asynchronous result with Host.WaitFor. The server stores uploads under a per-instance temp
 * folder, and Dispose stops it and resets settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LanraRen.ui;
using Server;
using Outlook = Microsoft.Office.Interop.Outlook;
using Xunit;

namespace LanraRen.Tests
{
    /// <summary>The large-file jobs against the server stand-in on loopback, and the log.</summary>
    public class ServerJobTests : IDisposable
    {
        /// <summary>
        /// The GUID makes a new folder for each test instance, so uploads from different tests
        /// never collide.
        /// </summary>
        private readonly string files = Path.Combine(Path.GetTempPath(), "lanraren-tests", Guid.NewGuid().ToString("N"));
        private FileStorageServer server;

        private static GarnoZo Data
        {
            get { return Globals.ThisAddIn.AM_Data; }
        }

        /// <summary>
        /// Settings are changed and the server is started before the mail opens. The server accepts
        /// only Host.Account.
        /// </summary>
        private MailUI OpenMailWithServer(bool uploadVisible)
        {
            var host = Host.Load();
            Data.PrimaryServerName = "localhost";
            Data.DefaultUploadVisible = uploadVisible;
            server = new FileStorageServer(host.Application.OutboxFolder, files, new[] { Host.Account });
            server.Start();
            return Host.OpenMail(host, false);
        }

        /// <summary>
        /// Only OkCancelForm dialogs are confirmed, through their AcceptButton; other forms are
        /// left as they are.
        /// </summary>
        private static void ClickOk(Form form)
        {
            if (form is OkCancelForm)
            {
                ((Button)form.AcceptButton).PerformClick();
            }
        }

        public void Dispose()
        {
            // The server is null when a test never opened a mail with it.
            server?.Stop();
            Host.ResetSettings();
        }

        [Fact]
        public void AuthorisationStoresTheUploadTokenAndARefusedAddressStoresNone()
        {
            Host.OnUiThread(() =>
            {
                var compose = OpenMailWithServer(true);
                using (Host.Answer(ClickOk))
                {
                    compose.btnLargeFile.PerformClick();
                    // The dialog answer stays in effect until the authorisation message has
                    // arrived.
                    Host.WaitFor(() => Host.Messages.Count > 0);
                }
                Assert.Equal(Properties.Resources.AuthorizationSucceeded, Host.Messages.Single());
                Assert.NotEmpty(Data.LargeFileUploadToken);

                Data.LargeFileUploadToken = "";
                // Outlook collections start at 1; the second account is not in the server's list,
                // so authorisation is refused and no token is stored.
                Host.MailOf(compose).SendUsingAccount = Globals.ThisAddIn.Application.Session.Accounts[2];
                using (Host.Answer(ClickOk))
                {
                    compose.btnLargeFile.PerformClick();
                }
                Assert.Contains("piet@example.nl is niet geautoriseerd", Host.Messages.Single());
                Assert.Empty(Data.LargeFileUploadToken);
            });
        }

        [Fact]
        public void AttachmentsOverTheLimitAreUploadedTakenOffAndSentAsIds()
        {
            Host.OnUiThread(() =>
            {
                var compose = OpenMailWithServer(true);
                // A limit of 0 MB puts any attachment over the limit.
                Data.MaxSizeOfAttachmentsInMb = 0;
                var mail = Host.MailOf(compose);
                var attachment = Path.Combine(files, "offerte.txt");
                Directory.CreateDirectory(files);
                File.WriteAllText(attachment, "offerte");
                using (Host.Answer(ClickOk))
                {
                    mail.Attachments.Add(attachment);
                    // Adding the attachment starts the upload; removing it from the mail marks the
                    // end.
                    Host.WaitFor(() => mail.Attachments.Count == 0);
                }
                var id = Data.GetLargeFileIds(mail).Single();
                Assert.StartsWith("offerte.txt/", id);
                // The id is the file name, a slash, then the server's folder for it;
                // "offerte.txt/abc" means the file is stored at files/abc/offerte.txt.
                Assert.Equal("offerte", File.ReadAllText(Path.Combine(files, id.Substring("offerte.txt/".Length), "offerte.txt")));
                Assert.Equal("1 " + Properties.Resources.UploadedLargeFile, compose.btnLargeFile.Label);

                mail.To = "klant@example.com";
                mail.Send();
                // The outbox can hold other mails, so the sent one is picked out by its recipient.
                var sent = Directory.GetFiles(mail.Application.OutboxFolder).Select(File.ReadAllText).Single(m => m.Contains("klant@"));
                Assert.Contains("X-AmLargeFileIds: " + id, sent);
            });
        }

        [Fact]
        public void LogIsWrittenOnlyWhileEnabled()
        {
            // The log file name carries the day's date, so earlier runs on the same day may
            // already have written to it; the test compares lengths instead.
            var log = Path.Combine(Path.GetTempPath(), "am_log_" + DateTime.Now.ToString("ddMMyyyy") + ".txt");
            Func<long> length = () => File.Exists(log) ? new FileInfo(log).Length : 0;
            var host = Host.Load();
            var before = length();
            Host.OpenMail(host, true);
            Assert.Equal(before, length());

            Data.LoggingIsEnabled = true;
            Host.OpenMail(host, true);
            using (var reader = new StreamReader(log))
            {
                // Reading starts at the old length, so only lines written by this test are
                // checked.
                reader.BaseStream.Seek(before, SeekOrigin.Begin);
                Assert.Contains("Loading MailUI", reader.ReadToEnd());
            }
        }
    }
}
