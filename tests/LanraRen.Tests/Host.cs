using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Tools.Outlook;
using Microsoft.Win32;
using Outlook = Microsoft.Office.Interop.Outlook;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanraRen.Tests
{
    /// <summary>
    /// Loads the add-in into the stand-in Outlook as a host would, with fresh settings, and plays
    /// the user at the dialogs that it opens.
    /// </summary>
    public static class Host
    {
        public const string Account = "jan@example.nl";
        public static readonly List<string> Messages = new List<string>();

        public static void ResetSettings()
        {
            Registry.CurrentUser.CreateSubKey("Software").DeleteSubKeyTree("GarnoZo", false);
        }

        public static AddInHost Load(Action<GarnoZo> settings = null)
        {
            ResetSettings();
            settings?.Invoke(new GarnoZo());
            var outbox = Path.Combine(Path.GetTempPath(), "lanraren-tests", Guid.NewGuid().ToString("N"));
            return AddInHost.Load(typeof(GarnoZo).Assembly, new Outlook.Application(outbox, Account, "piet@example.nl"));
        }

        public static MailUI OpenMail(AddInHost host, bool registered)
        {
            var mail = (Outlook.MailItem)host.Application.CreateItem(Outlook.OlItemType.olMailItem);
            if (registered)
            {
                Globals.ThisAddIn.AM_Data.SetAmActive(mail, true);
            }
            mail.Display();
            return host.Ribbons.OfType<MailUI>().Last();
        }

        public static Outlook.MailItem MailOf(MailUI ribbon)
        {
            return (Outlook.MailItem)((Outlook.Inspector)ribbon.Context).CurrentItem;
        }

        /// <summary>
        /// The one UI thread of the tests, as Outlook has one: Mono's WinForms synchronisation
        /// context posts to the thread that first made one, so it is made here, before any test.
        /// </summary>
        private static readonly Control ui;

        static Host()
        {
            Control control = null;
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                control = new Control();
                control.CreateControl();
                ready.Set();
                Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            ui = control;
        }

        /// <summary>Runs the body on the UI thread, as Outlook runs the add-in.</summary>
        public static void OnUiThread(Action body)
        {
            Exception error = null;
            ui.Invoke(new Action(() =>
            {
                try
                {
                    body();
                }
                catch (Exception e)
                {
                    error = e;
                }
            }));
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>
        /// While the result is not disposed, every form that opens is handed once to answer, on
        /// the form's own thread; message boxes are noted in Messages and closed.
        /// </summary>
        public static IDisposable Answer(Action<Form> answer = null)
        {
            Messages.Clear();
            var stop = new Watch();
            var seen = new HashSet<Form>();
            var watcher = new Thread(() =>
            {
                while (!stop.Stopped)
                {
                    Thread.Sleep(100);
                    foreach (var form in Application.OpenForms.Cast<Form>().ToList().Where(f => f.Visible && f.IsHandleCreated && seen.Add(f)))
                    {
                        form.BeginInvoke(new Action(() =>
                        {
                            var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                            if (text != null)
                            {
                                lock (Messages)
                                {
                                    Messages.Add((string)text.GetValue(form));
                                }
                                form.Close();
                            }
                            else
                            {
                                answer?.Invoke(form);
                            }
                        }));
                    }
                }
            });
            watcher.IsBackground = true;
            watcher.Start();
            stop.Thread = watcher;
            return stop;
        }

        private class Watch : IDisposable
        {
            public volatile bool Stopped;
            public Thread Thread;

            public void Dispose()
            {
                Stopped = true;
                Thread.Join();
            }
        }

        /// <summary>Pumps the UI thread's messages until the condition holds.</summary>
        public static void WaitFor(Func<bool> condition, int seconds = 40)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "condition not met in time");
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        public static Control Find(Form form, string name)
        {
            return form.Controls.Find(name, true).First();
        }
    }
}
