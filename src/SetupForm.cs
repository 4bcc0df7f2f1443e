/*
 * Shows the add-in settings held in Globals.ThisAddIn.AM_Data in a dialog and writes them back
 * when it closes. The constructor copies the stored values into the controls, fills every choice
 * box through the Setup methods and replaces the label texts with resource strings. OK closes the
 * form, and FormClosing then runs StoreOptions, which saves everything unless the server name is
 * blank. Cancel unhooks StoreOptions before closing, so nothing is saved. Picking a different
 * language shows a warning that Outlook must be restarted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace LanraRen
{
	public partial class SetupForm : Form
	{
		/// <summary>
		/// Static, so every instance shares it; the constructor sets it before StoreOptions, which
		/// reads it, can run.
		/// </summary>
		private static string outlookRestartMessage = string.Empty;

		/// <summary>
		/// Pairs a shown text with the value that StoreOptions reads back by casting SelectedItem
		/// to this type and unboxing Value. ToString returns Text, so the box shows Text even
		/// without DisplayMember.
		/// </summary>
		public class ComboBoxItem
		{
			public ComboBoxItem(string text, object value)
			{
				Text = text;
				Value = value;
			}

			public string Text { get; set; }

			public object Value { get; set; }

			public override string ToString()
			{
				return Text;
			}
		}

		public SetupForm()
		{
			InitializeComponent();
			// BtnCancel_Click closes the dialog itself, after taking StoreOptions off FormClosing.
			// A DialogResult on the button would let Mono close the dialog before that handler runs.
			btnCancel.DialogResult = DialogResult.None;

			// If reading these stored values throws, the stack trace is shown and the rest of the
			// setup still runs, leaving the controls at their designer defaults.
			try
			{
				txtName.Text = Globals.ThisAddIn.AM_Data.PrimaryServerName;
				txtSecondaryServer.Text = Globals.ThisAddIn.AM_Data.SecondaryServerName;
				// A stored value outside 0 to 10000 shows, and is saved, as the nearest end of that range.
				nudLargeFileThreshhold.Value = Math.Min(Math.Max(Globals.ThisAddIn.AM_Data.MaxSizeOfAttachmentsInMb, (long)nudLargeFileThreshhold.Minimum), (long)nudLargeFileThreshhold.Maximum);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.StackTrace);
			}

			SetupDefaultLanguageVisibleComboBox();

			SetupSignatureComboBox();
			SetupDefaultSignatureVisibleComboBox();

			SetupAvailableMailTypesComboBox();

			// Setting cbx2FA's selection raises its SelectedIndexChanged, which is already wired,
			// so the country box's Enabled state follows the stored 2FA flag from the start.
			Setup2FAComboBox();

			SetupLanguageComboBox();

			SetupDefaultSenderComboBox();
			SetupAdditionalRecipientsComboBox();
			// Setting the selected country here raises
			// cbx2FAStandardCountryCode_SelectedIndexChanged, which fills txt2FACallingCode. If no
			// country matches, the calling-code box stays empty.
			Setup2FADefaultCallingCodeComboBox();

			SetupDefaultMandateComboBox();
			SetupDefaultMandateVisibleComboBox();

			SetupDefaultUploadVisibleComboBox();

			outlookRestartMessage = Properties.Resources.SetupChangedMsg;

			// The title becomes the Title resource followed by " v." and the four-part assembly
			// version.
			string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
			Text = Properties.Resources.Title + " v." + version;
			lblName.Text = Properties.Resources.LabelCustomer;
			lblSecondaryServer.Text = Properties.Resources.LabelSecondaryServer;
			lblLanguage.Text = Properties.Resources.Language;
			lblDefaultLanguageVisible.Text = Properties.Resources.LabelDefaultLanguageVisible;
			lblDefaultSender.Text = Properties.Resources.LabelDefaultSender;
			lblDefaultSignature.Text = Properties.Resources.LabelDefaultSignature;
			lblDefaultSignatureVisible.Text = Properties.Resources.LabelDefaultSignatureVisible;
			lblDefaultMandate.Text = Properties.Resources.LabelDefaultMandate;
			lblDefaultMandateVisible.Text = Properties.Resources.LabelDefaultMandateVisible;
			lblMailTypes.Text = Properties.Resources.LabelMailTypes;
			lbl2FA.Text = Properties.Resources.Label2FA;
			lblAdditionalRecipients.Text = Properties.Resources.LabelAdditionalRecipients;
			lbl2FAStandardCountry.Text = Properties.Resources.Label2FAStandardCountry;
			picLogo.Image = Properties.Resources.header;
			lblDefaultUploadVisible.Text = Properties.Resources.LabelDefaultUploadVisible;
			lblLargeFileThreshhold.Text = Properties.Resources.LabelLargeFileThreshhold;
			SetTooltipForEidas();
			btnOK.Text = Properties.Resources.Ok;
			btnCancel.Text = Properties.Resources.Cancel;

			txtName.SelectAll();
		}

		private void SetTooltipForEidas()
		{
			ToolTip toolTip = new ToolTip();
			// Delays are in milliseconds: the tip appears after 1 s, stays 6 s, and takes 0.5 s
			// between labels. ShowAlways shows it even when the form is inactive.
			toolTip.AutoPopDelay = 6000;
			toolTip.InitialDelay = 1000;
			toolTip.ReshowDelay = 500;
			toolTip.ShowAlways = true;
			toolTip.SetToolTip(this.lblMailTypes, Properties.Resources.TooltipButtonEIDAS);
		}

		/// <summary>
		/// Clears the box first, so a repeated call does not add items twice. Each item's Value is
		/// a boxed bool, which StoreOptions turns back with Convert.ToBoolean. For example, true
		/// selects the Yes item.
		/// </summary>
		private void FillYesNoComboBox(ComboBox cb, bool selectedValue)
		{
			cb.Items.Clear();
			var yesItem = new ComboBoxItem(Properties.Resources.Yes, true);
			var noItem = new ComboBoxItem(Properties.Resources.No, false);
			cb.Items.Add(yesItem);
			cb.Items.Add(noItem);
			cb.DisplayMember = "Text";
			cb.ValueMember = "Value";
			cb.SelectedItem = selectedValue ? yesItem : noItem;
		}

		private void SetupDefaultLanguageVisibleComboBox()
		{
			FillYesNoComboBox(cbxDefaultLanguageVisible, Globals.ThisAddIn.AM_Data.DefaultLanguageVisible);
		}

		private void SetupSignatureComboBox()
		{
			FillYesNoComboBox(cbxSignature, Globals.ThisAddIn.AM_Data.DigitalSignature);
		}

		private void SetupDefaultSignatureVisibleComboBox()
		{
			FillYesNoComboBox(cbxDefaultSignatureVisible, Globals.ThisAddIn.AM_Data.DefaultSignatureVisible);
		}

		private void SetupDefaultMandateComboBox()
		{
			FillYesNoComboBox(cbxDefaultMandate, Globals.ThisAddIn.AM_Data.DefaultMandate);
		}

		private void SetupDefaultMandateVisibleComboBox()
		{
			FillYesNoComboBox(cbxDefaultMandateVisible, Globals.ThisAddIn.AM_Data.DefaultMandateVisible);
		}

		private void Setup2FAComboBox()
		{
			FillYesNoComboBox(cbx2FA, Globals.ThisAddIn.AM_Data.TwoFactorAuth);
		}

		private void Setup2FADefaultCallingCodeComboBox()
		{
			cbx2FAStandardCountryCode.Items.Clear();
			ComboBoxItem selectedItem = null;
			foreach (var countryCode in CountryCallingCode.GetCountryCodes())
			{
				// Text and Value are the same country code string. A stored code that is not in
				// the list leaves nothing selected.
				var item = new ComboBoxItem(countryCode, countryCode);
				cbx2FAStandardCountryCode.Items.Add(item);
				if (Globals.ThisAddIn.AM_Data.TwoFactorAuthStandardCountryCode == countryCode)
				{
					selectedItem = item;
				}
			}
			if (selectedItem != null)
			{
				cbx2FAStandardCountryCode.SelectedItem = selectedItem;
			}
		}

		private void SetupAdditionalRecipientsComboBox()
		{
			cbxAdditionalRecipients.Items.Clear();
			var allItem = new ComboBoxItem(Properties.Resources.RecipientOptionAll, RecipientOption.ALL);
			var ccItem = new ComboBoxItem(Properties.Resources.RecipientOptionCc, RecipientOption.CC);
			var bccItem = new ComboBoxItem(Properties.Resources.RecipientOptionBcc, RecipientOption.BCC);
			var noneItem = new ComboBoxItem(Properties.Resources.RecipientOptionNone, RecipientOption.NONE);
			cbxAdditionalRecipients.Items.Add(allItem);
			cbxAdditionalRecipients.Items.Add(ccItem);
			cbxAdditionalRecipients.Items.Add(bccItem);
			cbxAdditionalRecipients.Items.Add(noneItem);
			cbxAdditionalRecipients.DisplayMember = "Text";
			cbxAdditionalRecipients.ValueMember = "Value";
			// A stored value that matches no case falls back to the None item.
			ComboBoxItem item = noneItem;
			switch (Globals.ThisAddIn.AM_Data.AdditionalRecipient)
			{
				case RecipientOption.ALL:
					item = allItem;
					break;
				case RecipientOption.CC:
					item = ccItem;
					break;
				case RecipientOption.BCC:
					item = bccItem;
					break;
				case RecipientOption.NONE:
					item = noneItem;
					break;
			}
			cbxAdditionalRecipients.SelectedItem = item;
		}

		private void SetupAvailableMailTypesComboBox()
		{
			cbxMailTypes.Items.Clear();
			var amItem = new ComboBoxItem(Properties.Resources.MailTypeOptionAm, MailType.AM);
			var eidasItem = new ComboBoxItem(Properties.Resources.MailTypeOptionEidas, MailType.EIDAS);
			var allItem = new ComboBoxItem(Properties.Resources.MailTypeOptionAll, MailType.ALL);
			cbxMailTypes.Items.Add(amItem);
			cbxMailTypes.Items.Add(eidasItem);
			cbxMailTypes.Items.Add(allItem);
			cbxMailTypes.DisplayMember = "Text";
			cbxMailTypes.ValueMember = "Value";
			// A stored value that matches no case falls back to the AM-only item.
			ComboBoxItem item = amItem;
			switch (Globals.ThisAddIn.AM_Data.AvailableMailTypes)
			{
				case MailType.AM:
					item = amItem;
					break;
				case MailType.EIDAS:
					item = eidasItem;
					break;
				case MailType.ALL:
					item = allItem;
					break;
			}

			cbxMailTypes.SelectedItem = item;
		}

		private void SetupLanguageComboBox()
		{
			var source = Globals.ThisAddIn.AM_Data.AvailableCultures.Select(c =>
			{
				// The shown text is the culture's native name in title case, for example
				// "nederlands" becomes "Nederlands". The same transform is applied to
				// PluginCulture below, so the lookup can match.
				var displayName = c.TextInfo.ToTitleCase(c.NativeName);
				return new Tuple<string, CultureInfo>(displayName, c);
			}).ToArray();

			cbxLanguage.DataSource = source;
			cbxLanguage.DisplayMember = "Item1";
			cbxLanguage.ValueMember = "Item2";
			// FindString matches the first item whose text starts with the given string, ignoring
			// case, and returns -1 if none does.
			cbxLanguage.SelectedIndex = cbxLanguage.FindString(Globals.ThisAddIn.AM_Data.PluginCulture.TextInfo.ToTitleCase(Globals.ThisAddIn.AM_Data.PluginCulture.NativeName));
		}

		private void SetupDefaultSenderComboBox()
		{
			var source = new System.Collections.Generic.List<Tuple<string, Microsoft.Office.Interop.Outlook.Account>>();
			// A blank first entry with a null account lets the user choose no default sender;
			// StoreOptions then saves null as DefaultSendAddress.
			source.Add(new Tuple<string, Microsoft.Office.Interop.Outlook.Account>(string.Empty, null));
			foreach (Microsoft.Office.Interop.Outlook.Account account in Globals.ThisAddIn.Application.Session.Accounts)
			{
				source.Add(new Tuple<string, Microsoft.Office.Interop.Outlook.Account>(account.SmtpAddress, account));
			}
			cbxSender.DataSource = source;
			cbxSender.DisplayMember = "Item1";
			cbxSender.ValueMember = "Item2";
			if (Globals.ThisAddIn.AM_Data.DefaultSendAddress != null)
			{
				// Matches by prefix of the SMTP address, so the first account whose address starts
				// with the stored one is selected.
				cbxSender.SelectedIndex = cbxSender.FindString(Globals.ThisAddIn.AM_Data.DefaultSendAddress.SmtpAddress);
			}
		}

		private void SetupDefaultUploadVisibleComboBox()
		{
			FillYesNoComboBox(cbxDefaultUploadVisible, Globals.ThisAddIn.AM_Data.DefaultUploadVisible);
		}

		private void BtnOK_Click(object sender, EventArgs e)
		{
			// Validation is turned on only for OK. The save itself happens in StoreOptions through
			// FormClosing, which cancels the close while the server name is blank.
			txtName.CausesValidation = true;

			Close();
		}

		private void BtnCancel_Click(object sender, EventArgs e)
		{
			// With the handler removed, Close neither checks the server name nor writes any option
			// back.
			FormClosing -= StoreOptions;

			Close();
		}

		/// <summary>
		/// This handler is wired to both the form's FormClosing and txtName's Validating, so it can
		/// run more than once per dialog; only FormClosing writes the options back.
		/// </summary>
		private void StoreOptions(object sender, CancelEventArgs e)
		{
			string errMsg = Properties.Resources.ErrorMissingServer;
			// The culture is read before anything is overwritten, so the comparison at the end can
			// detect a language change.
			CultureInfo pluginCulture = Globals.ThisAddIn.AM_Data.PluginCulture;
			// A null, empty or whitespace-only name cancels both the Validating event and the
			// close, and the error icon stays until Name_Validated clears it.
			if (string.IsNullOrWhiteSpace(txtName.Text))
			{
				e.Cancel = true;
				txtName.SelectAll();
				errorProviderName.SetError(txtName, errMsg);
			}
			else if (e is FormClosingEventArgs)
			{
				Globals.ThisAddIn.AM_Data.PrimaryServerName = txtName.Text;
				Globals.ThisAddIn.AM_Data.SecondaryServerName = txtSecondaryServer.Text;
				// SelectedValue is Item2 of the chosen tuple, the CultureInfo itself.
				Globals.ThisAddIn.AM_Data.PluginCulture = (CultureInfo)cbxLanguage.SelectedValue;
				Globals.ThisAddIn.AM_Data.AvailableMailTypes = (MailType)((ComboBoxItem)cbxMailTypes.SelectedItem).Value;
				Globals.ThisAddIn.AM_Data.DefaultSendAddress = (Microsoft.Office.Interop.Outlook.Account)cbxSender.SelectedValue;
				// Runs after PluginCulture and DefaultSendAddress have been assigned from the
				// dialog.
				Globals.ThisAddIn.AM_Data.SetupLanguage();
				Globals.ThisAddIn.AM_Data.DefaultLanguageVisible = Convert.ToBoolean(((ComboBoxItem)cbxDefaultLanguageVisible.SelectedItem).Value);
				Globals.ThisAddIn.AM_Data.AdditionalRecipient = (RecipientOption)((ComboBoxItem)cbxAdditionalRecipients.SelectedItem).Value;
				Globals.ThisAddIn.AM_Data.DigitalSignature = Convert.ToBoolean(((ComboBoxItem)cbxSignature.SelectedItem).Value);
				Globals.ThisAddIn.AM_Data.DefaultSignatureVisible = Convert.ToBoolean(((ComboBoxItem)cbxDefaultSignatureVisible.SelectedItem).Value);
				Globals.ThisAddIn.AM_Data.DefaultMandate = Convert.ToBoolean(((ComboBoxItem)cbxDefaultMandate.SelectedItem).Value);
				Globals.ThisAddIn.AM_Data.DefaultMandateVisible = Convert.ToBoolean(((ComboBoxItem)cbxDefaultMandateVisible.SelectedItem).Value);
				Globals.ThisAddIn.AM_Data.TwoFactorAuth = Convert.ToBoolean(((ComboBoxItem)cbx2FA.SelectedItem).Value);
				// The country code is stored only when 2FA is Yes and a country is selected. If
				// 2FA is No, the previously stored code is kept unchanged.
				if (Globals.ThisAddIn.AM_Data.TwoFactorAuth)
				{
					if (cbx2FAStandardCountryCode.SelectedItem != null)
					{
						Globals.ThisAddIn.AM_Data.TwoFactorAuthStandardCountryCode = (string)((ComboBoxItem)cbx2FAStandardCountryCode.SelectedItem).Value;
					}
				}
				Globals.ThisAddIn.AM_Data.DefaultUploadVisible = Convert.ToBoolean(((ComboBoxItem)cbxDefaultUploadVisible.SelectedItem).Value);
				// The control holds whole values from 0 to 10000, so the decimal converts to long
				// without loss, for example 10 becomes 10.
				Globals.ThisAddIn.AM_Data.MaxSizeOfAttachmentsInMb = (long)nudLargeFileThreshhold.Value;

				Globals.ThisAddIn.AM_Data.MailWithExchangeRules = Globals.ThisAddIn.AM_Data.MailWithExchangeRules;

				//Inform user that Outlook must be restarted to use the newly selected language
				bool alertUser = pluginCulture == null || !pluginCulture.Equals(Globals.ThisAddIn.AM_Data.PluginCulture);
				// The warning appears when the culture was null before or now differs. For
				// example, switching from Dutch to English warns, but saving with Dutch unchanged
				// does not.
				if (alertUser)
				{
					MessageBox.Show(outlookRestartMessage, Properties.Resources.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		private void Name_Validated(object sender, EventArgs e)
		{
			// Runs only after Validating finished without Cancel, so it removes the error set by
			// StoreOptions.
			errorProviderName.SetError(txtName, string.Empty);
		}

		private void cbx2FAStandardCountryCode_SelectedIndexChanged(object sender, EventArgs e)
		{
			var selectedItem = (ComboBoxItem)cbx2FAStandardCountryCode.SelectedItem;
			// Looks up the calling code for the selected country code and shows it next to the
			// box.
			txt2FACallingCode.Text = CountryCallingCode.GetCallingCodeOfCountry(selectedItem.Value.ToString());
		}

		private void cbx2FA_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Value is a boxed bool from FillYesNoComboBox, so Yes enables the country box and No
			// disables it.
			var selectedItem = (ComboBoxItem)cbx2FA.SelectedItem;
			//Is 2FA selected?
			cbx2FAStandardCountryCode.Enabled = (bool)(selectedItem.Value);
		}
	}
}
