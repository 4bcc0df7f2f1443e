using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Tools.Outlook;
using Microsoft.Win32;
using Outlook = Microsoft.Office.Interop.Outlook;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanraRen.Tests
{
    /// <summary>Loads the add-in into the stand-in Outlook as a host would, with fresh settings.</summary>
    public static class Host
    {
        public const string Account = "jan@example.nl";

        public static void ResetSettings()
        {
            Registry.CurrentUser.CreateSubKey("Software").DeleteSubKeyTree("GarnoZo", false);
        }

        public static AddInHost Load(Action<GarnoZo> settings = null)
        {
            ResetSettings();
            if (settings != null)
            {
                var data = new GarnoZo();
                settings(data);
            }
            var outbox = Path.Combine(Path.GetTempPath(), "lanraren-tests", Guid.NewGuid().ToString("N"));
            return AddInHost.Load(typeof(GarnoZo).Assembly, new Outlook.Application(outbox, Account, "piet@example.nl"));
        }
    }
}
