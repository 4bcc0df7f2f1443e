using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace LanraRen
{
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.Outlook.OutlookAddInBase
    {
        internal Outlook.Application Application;

        // De gegevens uit het register, gemaakt bij het opstarten
        public GarnoZo AM_Data
        {
            get;
            private set;
        }

        public ThisAddIn(Microsoft.Office.Tools.Outlook.Factory factory, IServiceProvider serviceProvider)
            : base(factory, serviceProvider, "AddIn", "ThisAddIn")
        {
            Globals.Factory = factory;
        }

        protected override void Initialize()
        {
            base.Initialize();
            this.Application = this.GetHostItem<Outlook.Application>(typeof(Outlook.Application), "Application");
            Globals.ThisAddIn = this;
        }

        protected override void FinishInitialization()
        {
            this.InternalStartup();
            this.OnStartup();
        }

        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
        }

        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            AM_Data = new GarnoZo();
            LogWriter.Log("Add-in started");
            Application.ItemSend += new Outlook.ApplicationEvents_11_ItemSendEventHandler(Application_ItemSend);
        }

        /// <summary>
        /// The per-message options of a registered mail become its mail headers at send time, and
        /// the large-file ids of any mail do. A filled-in 2FA number that does not validate stops
        /// the send of a registered mail.
        /// </summary>
        private void Application_ItemSend(object Item, ref bool Cancel)
        {
            var mailItem = Item as Outlook.MailItem;
            if (mailItem == null)
            {
                return;
            }
            if (!AM_Data.GetAmActive(mailItem))
            {
                // A mail without registered mail still refers to the large files taken off it.
                LogWriter.Log("Adding large file ids header before send");
                AM_Data.SetHeaders(mailItem, new List<string> { GarnoZo.PROP_LARGEFILEIDS });
                return;
            }
            var phoneNumber = AM_Data.Get2FA(mailItem);
            if (!PhonenumberValidator.isEmptyOrContainsPrefilledContent(phoneNumber) && !PhonenumberValidator.validatePhonenumber(phoneNumber))
            {
                LogWriter.Log("Send cancelled, invalid 2FA number " + phoneNumber);
                MessageBox.Show("Het 2FA telefoonnummer " + phoneNumber + " is ongeldig. De mail is niet verzonden.", Properties.Resources.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Cancel = true;
                return;
            }
            LogWriter.Log("Adding headers before send");
            AM_Data.SetHeaders(mailItem, GarnoZo.ALL_PROPS);
        }

        public void ShowSetup()
        {
            using (var setupForm = new SetupForm())
            {
                setupForm.ShowDialog();
            }
        }

        public void CreateMailItem(bool eidas)
        {
            var mailItem = (Outlook.MailItem)Application.CreateItem(Outlook.OlItemType.olMailItem);
            AM_Data.SetAmActive(mailItem, true);
            if (eidas)
            {
                AM_Data.SetEidasActive(mailItem, true);
            }
            LogWriter.Log("Created new mail, eidas: " + eidas);
            mailItem.Display();
        }
    }

    internal sealed partial class Globals
    {
        private Globals()
        {
        }

        internal static ThisAddIn ThisAddIn
        {
            get;
            set;
        }

        internal static Microsoft.Office.Tools.Outlook.Factory Factory
        {
            get;
            set;
        }
    }
}
