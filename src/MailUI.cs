/*
 * Adds a ribbon group to Outlook's mail compose window that switches the add-in's handling on or
 * off for the mail being written, and lets the user set language, signature, 2FA number, mandate
 * and route for that mail. Each choice is stored on the mail item through the shared data object
 * in Globals.ThisAddIn.AM_Data. MailUI_Load captures the inspector and mail item, fills the
 * dropdowns and then calls UpdateButtonStatus, which sets control visibility from the settings and
 * writes or clears the per-mail values. The mailItem and outlookInspector fields are shared by
 * every handler and are cleared when the inspector closes. Large attachments go to a file-storage
 * server: if no upload token is held yet, a verify token is fetched, a VERIFY mail is sent, and
 * the server is polled until it returns the upload token.
 */
using Microsoft.Office.Tools.Ribbon;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LanraRen.forms;
using LanraRen.ui;
using System;
using System.Globalization;
using Office = Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Net.Http;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Threading;

namespace LanraRen
{
    public partial class MailUI : RibbonBase
    {
        /// <summary>
        /// Static, so it is shared by every MailUI instance in the process: once the over-limit
        /// message has been shown in any compose window, it is not shown again until the add-in
        /// restarts.
        /// </summary>
        private static bool maxSizeOfAttachmentsMessageShowed;

        /// <summary>
        /// Created and wired to their event handlers in InitializeComponent.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonTab tabAMNewMail;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpAMNewMail;
        internal Microsoft.Office.Tools.Ribbon.RibbonDropDown ddnLanguage;
        internal Microsoft.Office.Tools.Ribbon.RibbonDropDown ddnSignature;
        internal Microsoft.Office.Tools.Ribbon.RibbonEditBox txtTwoFA;
        internal Microsoft.Office.Tools.Ribbon.RibbonDropDown ddnMandate;
        internal Microsoft.Office.Tools.Ribbon.RibbonDropDown ddnRoute;
        internal Microsoft.Office.Tools.Ribbon.RibbonToggleButton btnAMActive;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnLargeFile;

        /// <summary>
        /// Gives the toggle's current state on the ribbon, not the value stored on the mail item.
        /// </summary>
        public bool AM_ToggleChecked
        {
            get
            {
                return btnAMActive.Checked;
            }
        }

        // De taal van de mail uit de ribbon controle lezen
        public System.Globalization.CultureInfo AM_Taal
        {
            // The tag holds the CultureInfo set in LoadLanguageDropdownItems. That method always
            // selects an item, so SelectedItem is not null after load. The 'as' cast gives null
            // for a tag of any other type.
            get
            {
                return this.ddnLanguage.SelectedItem.Tag as System.Globalization.CultureInfo;
            }
        }

        public bool AM_Handtekening
        {
            // The tag is the boxed bool from LoadSignatureDropdownItems, Yes true and No false.
            // The unboxing cast needs an item to be selected and its tag to be a bool.
            get
            {
                return (bool)this.ddnSignature.SelectedItem.Tag;
            }
        }

        public bool AM_Mandate
        {
            // Reads the same Yes/No bool tags as the signature dropdown, set up in
            // LoadMandateDropdownItems.
            get
            {
                return (bool)this.ddnMandate.SelectedItem.Tag;
            }
        }

        public string AM_2FA
        {
            // Returns the raw text of the box with no checks. On load it is prefilled with the
            // calling code of the standard country.
            get
            {
                return this.txtTwoFA.Text;
            }
        }

        public string AM_Route
        {
            // The route dropdown may have nothing selected, because LoadRouteDropdownItems leaves
            // it empty when the default route is not among the visible ones. Null means no route
            // was chosen. A tag is a route key such as "flow-sign".
            get
            {
                if (this.ddnRoute.SelectedItem != null)
                {
                    return (string)this.ddnRoute.SelectedItem.Tag;
                }

                return null;
            }
        }

        // Verkrijg er de data 
        private GarnoZo AM_Data
        {
            // Shortcut to the add-in-wide data object. Every per-mail read and write in this class
            // goes through it.
            get
            {
                return Globals.ThisAddIn.AM_Data;
            }
        }

        /// <summary>
        /// Order matters here. The toggle is first set from what is stored on the mail. Visibility
        /// and enabled state follow from it, the eIDAS case then overrides some of them, and only
        /// after that are the control values written to the mail or removed from it. Callers rely
        /// on this to bring the ribbon and the mail back in line after any change.
        /// </summary>
        private void UpdateButtonStatus()
        {
            LogWriter.Log("Updating Button Status step 1");

            this.btnAMActive.Enabled = true;
            LogWriter.Log("Updating Button Status step 2");

            // Checked comes from the mail item, not from the last click, and is false when there
            // is no mail item. AM_Toggle_Click stores the clicked state before calling here, so
            // this line reads that value back.
            btnAMActive.Checked = this.btnAMActive.Enabled && mailItem != null && AM_Data.GetAmActive(mailItem);
            
            LogWriter.Log("Updating Button Status step 3");

            // Each option control is enabled only when the toggle is on and its own setting allows
            // it. The large-file button depends only on DefaultUploadVisible, whatever the toggle
            // state.
            this.ddnLanguage.Enabled = btnAMActive.Checked && Globals.ThisAddIn.AM_Data.DefaultLanguageVisible;
            this.ddnSignature.Enabled = btnAMActive.Checked && Globals.ThisAddIn.AM_Data.DefaultSignatureVisible;
            this.txtTwoFA.Enabled = btnAMActive.Checked && Globals.ThisAddIn.AM_Data.TwoFactorAuth;
            this.ddnMandate.Enabled = btnAMActive.Checked && Globals.ThisAddIn.AM_Data.DefaultMandateVisible;
            this.ddnRoute.Enabled = btnAMActive.Checked && Globals.ThisAddIn.AM_Data.DefaultRouteVisible;
            this.btnLargeFile.Enabled = Globals.ThisAddIn.AM_Data.DefaultUploadVisible;

            // Visible uses the same expression as Enabled, so an option hidden by its setting is
            // also disabled.
            this.ddnLanguage.Visible = btnAMActive.Checked && Globals.ThisAddIn.AM_Data.DefaultLanguageVisible;
            this.ddnSignature.Visible = btnAMActive.Checked && Globals.ThisAddIn.AM_Data.DefaultSignatureVisible;
            this.txtTwoFA.Visible = btnAMActive.Checked && Globals.ThisAddIn.AM_Data.TwoFactorAuth;
            this.ddnMandate.Visible = btnAMActive.Checked && Globals.ThisAddIn.AM_Data.DefaultMandateVisible;
            this.ddnRoute.Visible = btnAMActive.Checked && Globals.ThisAddIn.AM_Data.DefaultRouteVisible;
            this.btnLargeFile.Visible = Globals.ThisAddIn.AM_Data.DefaultUploadVisible;

            LogWriter.Log("Updating Button Status step 4");
            
            LogWriter.Log("Updating Button Status step 5");

            string tooltip, title;
            // eIDAS mode applies when eIDAS is the only available mail type or when this mail is
            // marked eIDAS. It then hides signature, mandate, route and large-file controls after
            // they were made visible above. Language and 2FA keep the state set earlier.
            if (this.AM_Data.AvailableMailTypes == MailType.EIDAS || (mailItem != null && AM_Data.GetEidasActive(mailItem)))
            {
                LogWriter.Log("Updating Button Status step 6.10");
                
                title = Properties.Resources.Title + " Plus";
                tooltip = Properties.Resources.TooltipButtonEIDAS; 
                this.btnAMActive.Image = Properties.Resources.button_eidas;
                this.ddnSignature.Visible = false;
                this.ddnMandate.Visible = false;
                this.ddnRoute.Visible = false;
                this.btnLargeFile.Visible = false;
                LogWriter.Log("Updating Button Status step 6.11");
            }
            else
            {
                LogWriter.Log("Updating Button Status step 6.20");

                title = Properties.Resources.Title;
                tooltip = Properties.Resources.TooltipButtonAM;
                this.btnAMActive.Image = Properties.Resources.button_am;
                LogWriter.Log("Updating Button Status step 6.21");
            }

            // Label and ScreenTip share the title, and the longer tooltip text goes into SuperTip.
            this.btnAMActive.Label = title;
            this.btnAMActive.ScreenTip = title;
            this.btnAMActive.SuperTip = tooltip;
            this.btnAMActive.ShowImage = true;
            
              
            LogWriter.Log("Updating Button Status step 7");
            // When on, the mail gets the current value of every option. A hidden or disabled
            // control writes a neutral value instead, false or an empty string, so no earlier
            // choice stays on the mail. For example, with DefaultMandateVisible false,
            // SetMandateActive gets false whatever the dropdown shows.
            if (btnAMActive.Checked)
            {
                LogWriter.Log("AM is active");
                // The signature branch tests only Visible. In eIDAS mode the signature control is
                // hidden even while enabled, so signature is written as false.
                if (this.ddnSignature.Visible)
                {
                    AM_Data.SetSignatureActive(mailItem, AM_Handtekening);
                }
                else
                {
                    AM_Data.SetSignatureActive(mailItem, false);
                }
                LogWriter.Log("Updating Button Status step 8");
                // Language is always written while active, even in eIDAS mode, because the eIDAS
                // branch never hides the language dropdown. AM_Taal must not be null here.
                AM_Data.SetLanguage(mailItem, AM_Taal.TwoLetterISOLanguageName);
                LogWriter.Log("Updating Button Status step 9");
                if (this.txtTwoFA.Visible && this.txtTwoFA.Enabled)
                {
                    AM_Data.Set2FA(mailItem, AM_2FA);
                }
                else
                {
                    AM_Data.Set2FA(mailItem, "");
                }
                LogWriter.Log("Updating Button Status step 10");
                if (this.ddnMandate.Visible && this.ddnMandate.Enabled)
                {
                    AM_Data.SetMandateActive(mailItem, AM_Mandate);
                }
                else
                {
                    AM_Data.SetMandateActive(mailItem, false);
                }
                LogWriter.Log("Updating Button Status step 11");
                // AM_Route is null when nothing is selected, and in that case an empty route is
                // written.
                if (this.ddnRoute.Visible && this.ddnRoute.Enabled && AM_Route != null)
                {
                    AM_Data.SetRoute(mailItem, AM_Route);
                }
                else
                {
                    AM_Data.SetRoute(mailItem, "");
                }
                LogWriter.Log("Updating Button Status step 12");
            }
            else
            {
                // When off, the large-file ids are read before the add-in's properties are removed
                // and written back afterwards. Turning the toggle off therefore keeps the list of
                // already uploaded files on the mail. The list is written back only when it is not
                // empty.
                LogWriter.Log("AM is not active");
                //The user properties THAT ARE SET IN THE ADDIN must be removed!

                var attachmentIds = AM_Data.GetLargeFileIds(mailItem);

                LogWriter.Log("Start removing user properties");
                AM_Data.RemoveUserProperties(mailItem);
                LogWriter.Log("Finished removing user properties");

                if (attachmentIds.Count > 0)
                {
                    AM_Data.SetLargeFileIds(mailItem, attachmentIds);
                }
            }
            LogWriter.Log("Updating Button Status step 13");
        }

        #region Event handlers 
        /// <summary>
        /// Context is the inspector only when the ribbon loads in an inspector. If it is not one,
        /// or the current item is not a MailItem, mailItem stays null and no events are attached.
        /// The close handler is kept in a field so the same delegate can be detached in
        /// OutlookInspector_Close.
        /// </summary>
        private void MailUI_Load(object sender, RibbonUIEventArgs e)
        {
            LogWriter.Log("Loading MailUI");
            outlookInspector = this.Context as Outlook.Inspector;
            if (outlookInspector != null)
            {
                mailItem = outlookInspector.CurrentItem as Outlook.MailItem;
                inspectorCloseEventHandler = new Outlook.InspectorEvents_10_CloseEventHandler(OutlookInspector_Close);
                ((Outlook.InspectorEvents_10_Event)outlookInspector).Close += inspectorCloseEventHandler;
            }
            if (mailItem != null)
            {
                // Attachments added from now on go through MailItem_AttachmentAdd, and the button
                // label shows how many large files the mail already refers to.
                mailItem.AttachmentAdd += new Outlook.ItemEvents_10_AttachmentAddEventHandler(MailItem_AttachmentAdd);
                ShowLargeFileCount(AM_Data.GetLargeFileIds(mailItem));
            }
            // The dropdowns must be filled before UpdateButtonStatus, which reads their selected
            // items through AM_Taal, AM_Handtekening and the other properties.
            LoadLanguageDropdownItems();
            LoadSignatureDropdownItems();
            LoadMandateDropdownItems();
            LoadRouteDropdownItems();
            // The prefilled content that PhonenumberValidator recognises: the calling code of the
            // standard country.
            txtTwoFA.Text = CountryCallingCode.GetCallingCodeOfCountry(AM_Data.TwoFactorAuthStandardCountryCode);
            // The sender account is switched on load only when the mail is already marked active.
            UpdateButtonStatus();
            if (btnAMActive.Checked)
            {
                ResetSender();
            }
        }

        private void OutlookInspector_Close()
        {
            // Detaches both handlers and then nulls the shared fields, so later calls on this
            // ribbon see no mail item.
            LogWriter.Log("Inspector closed");
            if (mailItem != null)
            {
                mailItem.AttachmentAdd -= new Outlook.ItemEvents_10_AttachmentAddEventHandler(MailItem_AttachmentAdd);
            }
            ((Outlook.InspectorEvents_10_Event)outlookInspector).Close -= inspectorCloseEventHandler;
            mailItem = null;
            outlookInspector = null;
        }

        private void AM_Toggle_Click(object sender, RibbonControlEventArgs e)
        {
            // Click fires after the toggle has flipped, so btnAMActive.Checked already holds the
            // new state. If setup was never completed, the setup dialog opens first. The clicked
            // state is still stored afterwards, then the sender is reset, and UpdateButtonStatus
            // reads the stored state back.
            if (!AM_Data.SetupCompleted)
            {
                Globals.ThisAddIn.ShowSetup();
            }
            AM_Data.SetAmActive(mailItem, btnAMActive.Checked);
            ResetSender();
            UpdateButtonStatus();
        }

        private void AM_Tab_DialogLauncherClick(object sender, RibbonControlEventArgs e)
        {
            // After the setup dialog closes, the controls are refreshed, because
            // UpdateButtonStatus reads the visibility and default settings again.
            Globals.ThisAddIn.ShowSetup();
            UpdateButtonStatus();
        }

        private void LoadLanguageDropdownItems()
        {
            // Adds one item per available culture, labelled through CreateLabelForCulture and
            // tagged with the culture. It then selects the item equal to PluginCulture. First()
            // throws when PluginCulture is not among AvailableCultures, so that is a precondition.
            ddnLanguage.Items.Clear();

            var items = from c in AM_Data.AvailableCultures select CreateNewDropDownItem(CreateLabelForCulture(c), c);
            foreach (var item in items)
            {
                ddnLanguage.Items.Add(item);
            }

            //Select the item corrersponding to this plugin's culture

            var selectedLanguage = (from taal in ddnLanguage.Items
                where AM_Data.PluginCulture.Equals(taal.Tag)
                select taal).First();
            this.ddnLanguage.SelectedItem = selectedLanguage;
        }

        private void LoadSignatureDropdownItems()
        {
            // Two items, Yes tagged true and No tagged false. The item whose tag Equals the
            // DigitalSignature setting is selected, so a true setting selects Yes. First() throws
            // if neither tag matches.
            ddnSignature.Items.Clear();
            var ddnja = CreateNewDropDownItem(Properties.Resources.Yes, true);
            var ddnnee = CreateNewDropDownItem(Properties.Resources.No, false);

            ddnSignature.Items.Add(ddnja);
            ddnSignature.Items.Add(ddnnee);

            var selectedSignature = (from digitalehandtekening in this.ddnSignature.Items
                               where this.AM_Data.DigitalSignature.Equals(digitalehandtekening.Tag)
                               select digitalehandtekening).First();
            this.ddnSignature.SelectedItem = selectedSignature;
        }

        private void LoadMandateDropdownItems()
        {
            // Same Yes/No pair as the signature dropdown, preselected from DefaultMandate through
            // Equals on the tag.
            ddnMandate.Items.Clear();
            var ddnja = CreateNewDropDownItem(Properties.Resources.Yes, true);
            var ddnnee = CreateNewDropDownItem(Properties.Resources.No, false);

            ddnMandate.Items.Add(ddnja);
            ddnMandate.Items.Add(ddnnee);

            var selectedMandate = (from mandate in this.ddnMandate.Items
                               where this.AM_Data.DefaultMandate.Equals(mandate.Tag)
                               select mandate).First();
            this.ddnMandate.SelectedItem = selectedMandate;
        }

        private void LoadRouteDropdownItems()
        {
            // Items keep the order of VisibleRoutes. Only the four known route keys become items,
            // with a localized label and the key as tag, and any other key is logged and skipped.
            // For example, VisibleRoutes of "flow-sign" and "x" gives one item and one log line.
            ddnRoute.Items.Clear();
            var routes = AM_Data.VisibleRoutes;

            foreach (String route in routes)
            {
                if (route.Equals("flow-announcement"))
                {
                    var anRoute = CreateNewDropDownItem(Properties.Resources.Announcement, "flow-announcement");
                    ddnRoute.Items.Add(anRoute);
                }
                else if (route.Equals("flow-sign"))
                {
                    var signReqRoute = CreateNewDropDownItem(Properties.Resources.Sign, "flow-sign");
                    ddnRoute.Items.Add(signReqRoute);
                }
                else if (route.Equals("flow-announcement-sign"))
                {
                    var anSignReqRoute = CreateNewDropDownItem(Properties.Resources.AnnouncementSign, "flow-announcement-sign");
                    ddnRoute.Items.Add(anSignReqRoute);
                }
                else if (route.Equals("flow-secure"))
                {
                    var secDeliveryRoute = CreateNewDropDownItem(Properties.Resources.Secure, "flow-secure");
                    ddnRoute.Items.Add(secDeliveryRoute);
                }
                else
                {
                    LogWriter.Log("Invalid route " + route);
                }
            }
            // A default is selected only when DefaultRoute matches a tag. Otherwise the dropdown
            // is left without a selection and AM_Route returns null.
            if (ddnRoute.Items.Count > 0)
            {
                var defaultRoute =  from r in ddnRoute.Items where r.Tag.Equals(AM_Data.DefaultRoute) select r;
                if (defaultRoute.Count() > 0)
                {
                    this.ddnRoute.SelectedItem = defaultRoute.First();   
                }
                else {}//Nothing is selected      
            }
        }

        /// <summary>
        /// Create a human-readble label for the language name
        /// </summary>
        private string CreateLabelForCulture(CultureInfo culture)
        {
            // The resource key is "Lang" plus the upper-case two-letter code, so a culture with
            // code "nl" looks up "LangNL" in the resources' current culture.
            string result = null;
            try
            {
                result = Properties.Resources.ResourceManager.GetString("Lang" + culture.TwoLetterISOLanguageName.ToUpperInvariant(), Properties.Resources.Culture);
            }
            catch { }
            // A missing or blank resource, or an exception from the lookup, falls back to the
            // culture's English name.
            if (string.IsNullOrWhiteSpace(result))
            {
                result = culture.EnglishName;
            }
            return result;
        }

        /// <summary>
        /// Create a new drop down item with given label and tag.
        /// </summary>
        private RibbonDropDownItem CreateNewDropDownItem(string label, object tag)
        {
            // Items come from the ribbon Factory. The tag carries the value that the AM_
            // properties read back later.
            var itm = Factory.CreateRibbonDropDownItem();
            itm.Label = label;
            itm.Tag = tag;
            return itm;
        }

        /// <summary>
        /// Does nothing without a mail item or without a configured DefaultSendAddress. When
        /// active, the mail is sent from the configured account. Otherwise it goes back to
        /// Accounts[1], the first account in the session, since that Outlook collection starts at
        /// 1.
        /// </summary>
        private void ResetSender()
        {
            //Verstuur via de account die in de instellingen is ingevoerd
            if (mailItem != null && Globals.ThisAddIn.AM_Data.DefaultSendAddress != null)
            {
                if (btnAMActive.Checked)
                {
                    mailItem.SendUsingAccount = Globals.ThisAddIn.AM_Data.DefaultSendAddress;
                }
                else
                {
                    mailItem.SendUsingAccount = Globals.ThisAddIn.Application.Session.Accounts[1];
                }
            }
        }

        ////////////////////////////////////////////////////////////////////////// 
        // De dropdown ddnLanguage is veranderd                                 // 
        ////////////////////////////////////////////////////////////////////////// 
        private void ddnLanguage_SelectionChanged(object sender, RibbonControlEventArgs e)
        {
            // Each SelectionChanged or TextChanged handler below writes one value straight to the
            // mail item, without checking whether the toggle is on.
            AM_Data.SetLanguage(mailItem, AM_Taal.TwoLetterISOLanguageName);
        }
        
        ////////////////////////////////////////////////////////////////////////// 
        // De dropdown ddnSignature is veranderd                            // 
        ////////////////////////////////////////////////////////////////////////// 
        private void ddnSignature_SelectionChanged(object sender, RibbonControlEventArgs e)
        {
            AM_Data.SetSignatureActive(mailItem, AM_Handtekening);
        }

        ////////////////////////////////////////////////////////////////////////// 
        // De dropdown ddnMandate is veranderd                                  // 
        ////////////////////////////////////////////////////////////////////////// 
        private void ddnMandate_SelectionChanged(object sender, RibbonControlEventArgs e)
        {
            AM_Data.SetMandateActive(mailItem, AM_Mandate);
        }

        ////////////////////////////////////////////////////////////////////////// 
        // Het tekstveld txtTwoFA is veranderd                                  // 
        ////////////////////////////////////////////////////////////////////////// 
        private void txtTwoFA_TextChanged(object sender, RibbonControlEventArgs e)
        {
            AM_Data.Set2FA(mailItem, AM_2FA);
        }

        ////////////////////////////////////////////////////////////////////////// 
        // De dropdown ddnRoute is veranderd                                    // 
        ////////////////////////////////////////////////////////////////////////// 
        private void ddnRoute_SelectionChanged(object sender, RibbonControlEventArgs e)
        {
            AM_Data.SetRoute(mailItem, AM_Route.ToString());
        }

        ////////////////////////////////////////////////////////////////////////// 
        // Method to show the large file upload form.                           // 
        ////////////////////////////////////////////////////////////////////////// 
        private void btnLargeFile_Click(object sender, RibbonControlEventArgs e)
        {
            // Without a mail item, for example after the inspector closed, the user only gets a
            // message.
            if (mailItem == null)
            {
                var message = "Het uploaden van grote bestanden is nu niet mogelijk";
                MessageBox.Show(message, Properties.Resources.Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                return;
            }

            string uploadToken = Globals.ThisAddIn.AM_Data.LargeFileUploadToken;

            // With no upload token yet, authorisation starts without waiting. The polling runs in
            // the background, so the upload form is not opened on this click. Once a token is
            // stored, a later click opens the form modally with the mail's current large-file ids.
            if (string.IsNullOrEmpty(uploadToken))
            {
                CheckAuthorisationForLargeFileUpload();
            }
            else
            {
                var largeFileForm = new LargeFileForm(this);
                largeFileForm.setLargeFileIds(AM_Data.GetLargeFileIds(mailItem));
                largeFileForm.ShowDialog();
            }
        }

        public void CheckAuthorisationForLargeFileUpload()
        {
            // The button path does not wait for the upload token.
            CheckAuthorisationForLargeFileUpload(false);
        }

        public void CheckAuthorisationForLargeFileUpload(bool waitForUploadToken)
        {
            // Asks the server for a verify token for the sender's address, and a blank answer
            // means the account is not authorised. With a token, the user confirms in an OK/Cancel
            // form. A verification mail is then sent and a background task polls for the upload
            // token. With waitForUploadToken true, the caller blocks until polling ends, about 22
            // seconds at most, which MailItem_AttachmentAdd needs because it re-reads the token
            // right after.
            string emailAddress = getEmailAddress();
            string verifyToken = getVerifyToken(emailAddress);
            if (!string.IsNullOrWhiteSpace(verifyToken))
            {
                var okCancelForm = new OkCancelForm();
                var downloadVerificationMessage = Properties.Resources.ActivateUpload;
                downloadVerificationMessage += Environment.NewLine;
                downloadVerificationMessage += Environment.NewLine;
                downloadVerificationMessage += Properties.Resources.ClickOk;
                okCancelForm.SetMessage(downloadVerificationMessage);
                okCancelForm.TopMost = true;
                okCancelForm.ShowDialog();
                // Any result other than Cancel goes on to send the verification mail and poll
                // for the token; Cancel shows the "not possible" message.
                var buttonCancelClicked = okCancelForm.DialogResult == DialogResult.Cancel;

                if (!buttonCancelClicked)
                {
                    sendVerificationMail(emailAddress, verifyToken);

                    Task task = new Task(() =>
                    {
                        checkUploadToken(emailAddress, verifyToken);
                    });
                    task.Start();
                    if (waitForUploadToken)
                    {
                        task.Wait();
                    }
                }
                else
                {
                    var message = "Het uploaden van grote bestanden is nu niet mogelijk";
                    MessageBox.Show(message, Properties.Resources.Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                }
            }
            else
            {
                var message = "Mail account " + emailAddress + " is niet geautoriseerd om grote bestanden te uploaden.";
                MessageBox.Show(message, Properties.Resources.Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }
        }

        /// <summary>
        /// count runs from 0 to 10 inclusive, so there are up to 11 requests, each after a 2 second
        /// sleep, about 22 seconds in all. The loop stops on any non-null answer. An empty string
        /// also stops it and is then treated as failure below.
        /// </summary>
        private void checkUploadToken(string emailAddress, string verifyToken)
        {
            string uploadToken = null;
            int count = 0;
            while (uploadToken == null && count <= 10)
            {
                count++;
                Thread.Sleep(2000);
                uploadToken = getUploadToken(emailAddress, verifyToken);
            }
            if (string.IsNullOrEmpty(uploadToken))
            {
                var message = "Het is niet gelukt om een upload token voor het Mail account " + emailAddress + " op te halen";
                MessageBox.Show(message, Properties.Resources.Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                return;
            }
            // Storing the token in the shared data object lets every later upload in any compose
            // window skip authorisation.
            Globals.ThisAddIn.AM_Data.LargeFileUploadToken = uploadToken;
            string message2 = Properties.Resources.AuthorizationSucceeded;
            MessageBox.Show(message2, Properties.Resources.Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        }

        /// <summary>
        /// Uses the SMTP address of the mail's sending account, or of the first session account
        /// when none is set. mailItem must not be null.
        /// </summary>
        private string getEmailAddress()
        {
            string result;
            var account = mailItem.SendUsingAccount;
            if (account != null)
            {
                result = account.SmtpAddress;
                LogWriter.Log("emailAddress from account Send: " + result);
            }
            else
            {
                var account2 = Globals.ThisAddIn.Application.Session.Accounts[1];
                result = account2.SmtpAddress;
                LogWriter.Log("emailAddress from account[1]: " + result);
            }
            return result;
        }

        /// <summary>
        /// Both token requests are relative paths joined to getBaseAddress() in getToken. Values
        /// are URL-escaped, and null is sent as empty.
        /// </summary>
        private string getVerifyToken(string emailAddress)
        {
            LogWriter.Log("Verifying emailAddress: " + emailAddress);
            var request = "/filestorage/verify?emailAddress=" + Uri.EscapeDataString(emailAddress ?? "");
            return getToken(request);
        }

        private string getUploadToken(string emailAddress, string verifyToken)
        {
            LogWriter.Log("Verifying emailAddress: " + emailAddress);
            var request = "/filestorage/getUploadToken?emailAddress=" + Uri.EscapeDataString(emailAddress ?? "") + "&verifyToken=" + Uri.EscapeDataString(verifyToken ?? "");
            return getToken(request);
        }

        /// <summary>
        /// Shape of the JSON answer. Only verify_token is read, for the verify call and for the
        /// upload-token call alike.
        /// </summary>
        private class VerifyToken
        {
            public string verify_token { get; set; }
            public string message { get; set; }
        }

        /// <summary>
        /// Uses a new HttpClient per call, disposed in finally, and blocks on .Result for the
        /// response and the body. The |= adds TLS 1.2 to the process-wide allowed protocols and
        /// keeps the ones already set. It returns null on a non-success status or any exception,
        /// and also returns a null verify_token when the JSON lacks that field.
        /// </summary>
        private string getToken(string request)
        {
            HttpClient client = new HttpClient();
            try
            {
                client.BaseAddress = new Uri(getBaseAddress());
                System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;

                var task = client.GetAsync(request);
                using (var response = task.Result)
                {
                    if (response.IsSuccessStatusCode)
                    {
                        using (var readTask = response.Content.ReadAsStringAsync())
                        {
                            var json = readTask.Result;

                            var verifyToken = JsonConvert.DeserializeObject<VerifyToken>(json);
                            var verify_token = verifyToken.verify_token;
                            LogWriter.Log("Token received");
                            return verify_token;
                        }
                    }
                    else
                    {
                        LogWriter.Log("Failed getting token with request " + request);
                        return null;
                    }
                }
            }
            catch (Exception e)
            {
                LogWriter.Log("Failed checking authorization: " + e.Message + e.StackTrace);
                return null;
            }
            finally
            {
                client.Dispose();
            }
        }

        public static string getBaseAddress()
        {
            // The server name "localhost" maps to plain HTTP on port 8080. Any other name is used
            // as the host of an HTTPS address with the default port.
            var serverName = Globals.ThisAddIn.AM_Data.PrimaryServerName;
            if (serverName.Equals("localhost"))
            {
                return "http://localhost:8080";
            }
            return "https://" + serverName;
        }

        private void sendVerificationMail(string emailAddress, string verifyToken)
        {
            // The verification mail goes to the email address with "." and the server name
            // appended, with subject VERIFY, a body of "-" and low importance. It is sent from the
            // default account of the new item.
            var app = mailItem.Application;
            var newMailItem = (Outlook.MailItem)app.CreateItem(Outlook.OlItemType.olMailItem);
            newMailItem.Subject = "VERIFY";
            var serverName = Globals.ThisAddIn.AM_Data.PrimaryServerName;
            newMailItem.To = emailAddress + "." + serverName;
            newMailItem.Body = "-";
            newMailItem.Importance = Outlook.OlImportance.olImportanceLow;

            // The token is attached as a named MAPI string property called Verification-Token
            // under this prefix, not in the body.
            var messageHeaderPrefix = "http://schemas.microsoft.com/mapi/string/{00020386-0000-0000-C000-000000000046}";

            newMailItem.PropertyAccessor.SetProperty(messageHeaderPrefix + "/Verification-Token", verifyToken);
            newMailItem.Send();
        }

        public void refreshLargeFileIds(ListView lstLargeFiles)
        {
            // Each list row becomes an id of the form "second column text/row text". For example,
            // a row "abc" with second column "report.pdf" gives "report.pdf/abc". Every row must
            // have at least two columns. The ids replace those on the mail, and the button label
            // is updated.
            var attachmentIds = new List<string>();
            foreach (ListViewItem item in lstLargeFiles.Items)
            {
                var subItem = item.SubItems[1];
                var filename = subItem.Text;
                attachmentIds.Add(filename + "/" + item.Text);
            }
            AM_Data.SetLargeFileIds(mailItem, attachmentIds);
            ShowLargeFileCount(attachmentIds);
        }

        private void ShowLargeFileCount(List<string> attachmentIds)
        {
            // One id gives the singular label with the count, more than one gives the plural label
            // with the count, and none gives the plain upload label.
            if (attachmentIds.Count == 1)
            {
                btnLargeFile.Label = attachmentIds.Count.ToString() + " " + Properties.Resources.UploadedLargeFile;
            }
            else if (attachmentIds.Count > 1)
            {
                btnLargeFile.Label = attachmentIds.Count.ToString() + " " + Properties.Resources.UploadedLargeFiles;
            }
            else
            {
                btnLargeFile.Label = Properties.Resources.UploadLargeFiles;
            }
        }

        private void MailItem_AttachmentAdd(Outlook.Attachment attachment)
        {
            // Decides whether a new attachment stays a normal attachment or starts a large-file
            // upload of all attachments. Once the mail already has large-file ids, the size check
            // is skipped and every new attachment goes straight to the upload path.
            LogWriter.Log("Start adding attachment " + attachment.FileName);
            if (!Globals.ThisAddIn.AM_Data.DefaultUploadVisible)
            {
                LogWriter.Log(attachment.FileName + " is added as regular attachment, because upload large files button is not visible.");
                return;
            }
            var attachmentIds = AM_Data.GetLargeFileIds(mailItem);
            if (attachmentIds.Count() == 0)
            {
                // Sums the sizes of all attachments on the mail. The limit is in decimal
                // megabytes, so a limit of 20 means 20,000,000 bytes, and a total below it keeps
                // the attachment as a normal one.
                var totalSize = 0;
                foreach (Outlook.Attachment a in mailItem.Attachments)
                {
                    LogWriter.Log("Attachment " + a.FileName + " has size: " + a.Size);
                    totalSize += a.Size;
                }
                LogWriter.Log("Total size of attachments: " + totalSize);
                if (totalSize < Globals.ThisAddIn.AM_Data.MaxSizeOfAttachmentsInMb * 1000000L)
                {
                    LogWriter.Log(attachment.FileName + " is added as regular attachment.");
                    return;
                }
                // Going over the limit needs an upload token. Authorisation runs and waits for
                // polling to end. If the token is still missing afterwards, the attachment stays
                // normal.
                string uploadToken = Globals.ThisAddIn.AM_Data.LargeFileUploadToken;
                if (string.IsNullOrEmpty(uploadToken))
                {
                    CheckAuthorisationForLargeFileUpload(true);
                    uploadToken = Globals.ThisAddIn.AM_Data.LargeFileUploadToken;
                    if (string.IsNullOrEmpty(uploadToken))
                    {
                        LogWriter.Log(attachment.FileName + " is added as regular attachment.");
                        return;
                    }
                }
                var message = "De totale omvang van de bijlagen overschrijdt de limiet van " + Globals.ThisAddIn.AM_Data.MaxSizeOfAttachmentsInMb + " Mb. Elke bijlage wordt nu als groot bestand toegevoegd.";
                LogWriter.Log(message);
                // The over-limit notice is logged every time but shown only once per process,
                // because of the static flag.
                if (!maxSizeOfAttachmentsMessageShowed)
                {
                    MessageBox.Show(message, Properties.Resources.Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    maxSizeOfAttachmentsMessageShowed = true;
                }
            }
            try
            {
                // Only one upload form may run at a time. It is recognised by the "LargeFileForm"
                // prefix of the form name set below, and another attachment arriving meanwhile
                // starts no second form.
                var openForms = Application.OpenForms;
                foreach (Form f in openForms)
                {
                    LogWriter.Log("Found open form " + f.Name);
                    if (f.Name.StartsWith("LargeFileForm"))
                    {
                        LogWriter.Log("There is already a large file form busy");
                        return;
                    }
                }

                // The form shows at once, without being modal, gets the existing ids and uploads
                // every attachment on the mail, not only the one just added. Any exception is
                // logged with its stack trace and reported in a message box.
                var form = new LargeFileForm(this);
                form.Name = "LargeFileForm_" + attachment.DisplayName;
                form.setLargeFileIds(attachmentIds);
                form.Visible = true;
                form.Activate();
                form.TopMost = true;
                LogWriter.Log("Created form " + form.Name);
                form.doUpload(mailItem.Attachments);
            }
            catch (Exception e)
            {
                var errorMessage = "Failed uploading attachments as large files";
                LogWriter.Log(errorMessage + ": " + e.StackTrace);
                MessageBox.Show(errorMessage, Properties.Resources.Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }
        }

        /// <summary>
        /// Shared state for all handlers, set in MailUI_Load and cleared in OutlookInspector_Close.
        /// </summary>
        Outlook.Inspector outlookInspector = null;
        Outlook.MailItem mailItem = null;
        public delegate void InspectorCloseEventHandler();
        Outlook.InspectorEvents_10_CloseEventHandler inspectorCloseEventHandler = null;

        #endregion

        /// <summary>
        /// Container for designer components, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The base class needs the ribbon factory from Globals, and InitializeComponent then
        /// builds the controls with it.
        /// </summary>
        public MailUI()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components only when called from Dispose(), not from a
            // finalizer, then defers to the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the group in the built-in TabNewMailMessage tab, before the Clipboard group, with
        /// a dialog launcher that opens setup. RibbonType limits this ribbon to mail compose
        /// windows. Each SizeString sets a control's width from the length of that sample text. The
        /// order of the Items.Add calls fixes the order of the controls in the group.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MailUI));
            Microsoft.Office.Tools.Ribbon.RibbonDialogLauncher dialogLauncherImpl1 = this.Factory.CreateRibbonDialogLauncher();
            this.tabAMNewMail = this.Factory.CreateRibbonTab();
            this.grpAMNewMail = this.Factory.CreateRibbonGroup();
            this.ddnLanguage = this.Factory.CreateRibbonDropDown();
            this.ddnSignature = this.Factory.CreateRibbonDropDown();
            this.txtTwoFA = this.Factory.CreateRibbonEditBox();
            this.ddnMandate = this.Factory.CreateRibbonDropDown();
            this.ddnRoute = this.Factory.CreateRibbonDropDown();
            this.btnAMActive = this.Factory.CreateRibbonToggleButton();
            this.btnLargeFile = this.Factory.CreateRibbonButton();
            this.tabAMNewMail.SuspendLayout();
            this.grpAMNewMail.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabAMNewMail
            // 
            this.tabAMNewMail.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.tabAMNewMail.ControlId.OfficeId = "TabNewMailMessage";
            this.tabAMNewMail.Groups.Add(this.grpAMNewMail);
            this.tabAMNewMail.Label = "TabNewMailMessage";
            this.tabAMNewMail.Name = "tabAMNewMail";
            // 
            // grpAMNewMail
            // 
            this.grpAMNewMail.DialogLauncher = dialogLauncherImpl1;
            this.grpAMNewMail.Items.Add(this.btnAMActive);
            this.grpAMNewMail.Items.Add(this.ddnLanguage);
            this.grpAMNewMail.Items.Add(this.ddnSignature);
            this.grpAMNewMail.Items.Add(this.ddnRoute);
            this.grpAMNewMail.Items.Add(this.txtTwoFA);
            this.grpAMNewMail.Items.Add(this.ddnMandate);
            this.grpAMNewMail.Items.Add(this.btnLargeFile);
            this.grpAMNewMail.Label = Properties.Resources.Title;
            this.grpAMNewMail.Name = "grpAMNewMail";
            this.grpAMNewMail.Position = this.Factory.RibbonPosition.BeforeOfficeId("GroupClipboard");
            this.grpAMNewMail.DialogLauncherClick += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.AM_Tab_DialogLauncherClick);
            // 
            // ddnLanguage
            // 
            this.ddnLanguage.Label = Properties.Resources.Language;
            this.ddnLanguage.Name = "ddnLanguage";
            this.ddnLanguage.SizeString = "60000000000.";
            this.ddnLanguage.SelectionChanged += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ddnLanguage_SelectionChanged);
            // 
            // ddnSignature
            // 
            this.ddnSignature.Label = Properties.Resources.Signature;
            this.ddnSignature.Name = "ddnSignature";
            this.ddnSignature.SizeString = "60000000000.";
            this.ddnSignature.SelectionChanged += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ddnSignature_SelectionChanged);
            // 
            // txtTwoFA
            // 
            this.txtTwoFA.Label = "2FA";
            this.txtTwoFA.Name = "txtTwoFA";
            this.txtTwoFA.SizeString = "60000000000000";
            this.txtTwoFA.Text = null;
            this.txtTwoFA.TextChanged += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.txtTwoFA_TextChanged);
            // 
            // ddnMandate
            // 
            this.ddnMandate.Label = Properties.Resources.Mandate;
            this.ddnMandate.Name = "ddnMandate";
            this.ddnMandate.SizeString = "60000000000.";
            this.ddnMandate.SelectionChanged += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ddnMandate_SelectionChanged);
            // 
            // ddnRoute
            // 
            this.ddnRoute.Label = Properties.Resources.Route;
            this.ddnRoute.Name = "ddnRoute";
            this.ddnRoute.SizeString = "600000000000000000000000000000.";
            this.ddnRoute.SelectionChanged += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ddnRoute_SelectionChanged);
            // 
            // btnAMActive
            // 
            this.btnAMActive.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnAMActive.Label = "";
            this.btnAMActive.Name = "btnAMActive";
            this.btnAMActive.ShowImage = true;
            this.btnAMActive.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.AM_Toggle_Click);
            // 
            // btnLargeFile
            // 
            this.btnLargeFile.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnLargeFile.Image = ((System.Drawing.Image)(resources.GetObject("btnLargeFile.Image")));
            this.btnLargeFile.Label = Properties.Resources.UploadLargeFiles;
            this.btnLargeFile.Name = "btnLargeFile";
            this.btnLargeFile.ShowImage = true;
            this.btnLargeFile.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnLargeFile_Click);
            // 
            // MailUI
            // 
            this.Name = "MailUI";
            this.RibbonType = "Microsoft.Outlook.Mail.Compose";
            this.Tabs.Add(this.tabAMNewMail);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.MailUI_Load);
            this.tabAMNewMail.ResumeLayout(false);
            this.tabAMNewMail.PerformLayout();
            this.grpAMNewMail.ResumeLayout(false);
            this.grpAMNewMail.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
