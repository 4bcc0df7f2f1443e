namespace LanraRen
{
	partial class SetupForm
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.errorProviderName = new System.Windows.Forms.ErrorProvider(this.components);
			this.picLogo = new System.Windows.Forms.PictureBox();
			this.cbxLanguage = new System.Windows.Forms.ComboBox();
			this.lblLanguage = new System.Windows.Forms.Label();
			this.lblDefaultSender = new System.Windows.Forms.Label();
			this.cbxSender = new System.Windows.Forms.ComboBox();
			this.lblDefaultSignature = new System.Windows.Forms.Label();
			this.cbxSignature = new System.Windows.Forms.ComboBox();
			this.lblMailTypes = new System.Windows.Forms.Label();
			this.cbxMailTypes = new System.Windows.Forms.ComboBox();
			this.cbx2FA = new System.Windows.Forms.ComboBox();
			this.lbl2FA = new System.Windows.Forms.Label();
			this.lblAdditionalRecipients = new System.Windows.Forms.Label();
			this.cbxAdditionalRecipients = new System.Windows.Forms.ComboBox();
			this.lbl2FAStandardCountry = new System.Windows.Forms.Label();
			this.cbx2FAStandardCountryCode = new System.Windows.Forms.ComboBox();
			this.txt2FACallingCode = new System.Windows.Forms.TextBox();
			this.lblDefaultMandate = new System.Windows.Forms.Label();
			this.cbxDefaultMandate = new System.Windows.Forms.ComboBox();
			this.lblDefaultMandateVisible = new System.Windows.Forms.Label();
			this.cbxDefaultMandateVisible = new System.Windows.Forms.ComboBox();
			this.txtSecondaryServer = new System.Windows.Forms.TextBox();
			this.lblSecondaryServer = new System.Windows.Forms.Label();
			this.cbxDefaultSignatureVisible = new System.Windows.Forms.ComboBox();
			this.lblDefaultSignatureVisible = new System.Windows.Forms.Label();
			this.cbxDefaultUploadVisible = new System.Windows.Forms.ComboBox();
			this.lblDefaultUploadVisible = new System.Windows.Forms.Label();
			this.lblLargeFileThreshhold = new System.Windows.Forms.Label();
			this.nudLargeFileThreshhold = new System.Windows.Forms.NumericUpDown();
			this.cbxDefaultLanguageVisible = new System.Windows.Forms.ComboBox();
			this.lblDefaultLanguageVisible = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.errorProviderName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLargeFileThreshhold)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.SystemColors.Control;
			this.btnOK.Location = new System.Drawing.Point(12, 549);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(150, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = global::LanraRen.Properties.Resources.Ok;
			this.btnOK.UseVisualStyleBackColor = false;
			this.btnOK.Click += new System.EventHandler(this.BtnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(324, 549);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(150, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = global::LanraRen.Properties.Resources.Cancel;
			this.btnCancel.UseVisualStyleBackColor = false;
			this.btnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Location = new System.Drawing.Point(12, 124);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(38, 13);
			this.lblName.TabIndex = 1;
			this.lblName.Text = "Server";
			// 
			// txtName
			// 
			this.txtName.CausesValidation = false;
			this.txtName.Location = new System.Drawing.Point(255, 121);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(216, 20);
			this.txtName.TabIndex = 3;
			this.txtName.Validating += new System.ComponentModel.CancelEventHandler(this.StoreOptions);
			this.txtName.Validated += new System.EventHandler(this.Name_Validated);
			// 
			// errorProviderName
			// 
			this.errorProviderName.ContainerControl = this;
			// 
			// picLogo
			// 
			this.picLogo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.picLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.picLogo.Image = global::LanraRen.Properties.Resources.header;
			this.picLogo.Location = new System.Drawing.Point(113, 6);
			this.picLogo.Margin = new System.Windows.Forms.Padding(0);
			this.picLogo.Name = "picLogo";
			this.picLogo.Size = new System.Drawing.Size(264, 101);
			this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picLogo.TabIndex = 4;
			this.picLogo.TabStop = false;
			// 
			// cbxLanguage
			// 
			this.cbxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxLanguage.FormattingEnabled = true;
			this.cbxLanguage.Location = new System.Drawing.Point(256, 201);
			this.cbxLanguage.Name = "cbxLanguage";
			this.cbxLanguage.Size = new System.Drawing.Size(216, 21);
			this.cbxLanguage.TabIndex = 5;
			// 
			// lblLanguage
			// 
			this.lblLanguage.AutoSize = true;
			this.lblLanguage.Location = new System.Drawing.Point(12, 206);
			this.lblLanguage.Name = "lblLanguage";
			this.lblLanguage.Size = new System.Drawing.Size(28, 13);
			this.lblLanguage.TabIndex = 6;
			this.lblLanguage.Text = "Taal";
			// 
			// lblDefaultSender
			// 
			this.lblDefaultSender.AutoSize = true;
			this.lblDefaultSender.Location = new System.Drawing.Point(12, 232);
			this.lblDefaultSender.Name = "lblDefaultSender";
			this.lblDefaultSender.Size = new System.Drawing.Size(100, 13);
			this.lblDefaultSender.TabIndex = 7;
			this.lblDefaultSender.Text = "Standaard afzender";
			// 
			// cbxSender
			// 
			this.cbxSender.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxSender.FormattingEnabled = true;
			this.cbxSender.Location = new System.Drawing.Point(256, 228);
			this.cbxSender.Name = "cbxSender";
			this.cbxSender.Size = new System.Drawing.Size(216, 21);
			this.cbxSender.TabIndex = 8;
			// 
			// lblDefaultSignature
			// 
			this.lblDefaultSignature.AutoSize = true;
			this.lblDefaultSignature.Location = new System.Drawing.Point(12, 286);
			this.lblDefaultSignature.Name = "lblDefaultSignature";
			this.lblDefaultSignature.Size = new System.Drawing.Size(124, 13);
			this.lblDefaultSignature.TabIndex = 9;
			this.lblDefaultSignature.Text = "Standaard handtekening";
			// 
			// cbxSignature
			// 
			this.cbxSignature.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxSignature.FormattingEnabled = true;
			this.cbxSignature.Location = new System.Drawing.Point(256, 283);
			this.cbxSignature.Name = "cbxSignature";
			this.cbxSignature.Size = new System.Drawing.Size(216, 21);
			this.cbxSignature.TabIndex = 10;
			// 
			// lblMailTypes
			// 
			this.lblMailTypes.AutoSize = true;
			this.lblMailTypes.Location = new System.Drawing.Point(12, 366);
			this.lblMailTypes.Name = "lblMailTypes";
			this.lblMailTypes.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblMailTypes.Size = new System.Drawing.Size(124, 13);
			this.lblMailTypes.TabIndex = 11;
			this.lblMailTypes.Text = "Beschikbare e-mail types";
			// 
			// cbxMailTypes
			// 
			this.cbxMailTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxMailTypes.FormattingEnabled = true;
			this.cbxMailTypes.Location = new System.Drawing.Point(256, 364);
			this.cbxMailTypes.Name = "cbxMailTypes";
			this.cbxMailTypes.Size = new System.Drawing.Size(216, 21);
			this.cbxMailTypes.TabIndex = 12;
			this.cbxMailTypes.Tag = "";
			// 
			// cbx2FA
			// 
			this.cbx2FA.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbx2FA.FormattingEnabled = true;
			this.cbx2FA.Location = new System.Drawing.Point(256, 391);
			this.cbx2FA.Name = "cbx2FA";
			this.cbx2FA.Size = new System.Drawing.Size(216, 21);
			this.cbx2FA.TabIndex = 13;
			this.cbx2FA.SelectedIndexChanged += new System.EventHandler(this.cbx2FA_SelectedIndexChanged);
			// 
			// lbl2FA
			// 
			this.lbl2FA.AutoSize = true;
			this.lbl2FA.Location = new System.Drawing.Point(12, 393);
			this.lbl2FA.Name = "lbl2FA";
			this.lbl2FA.Size = new System.Drawing.Size(138, 13);
			this.lbl2FA.TabIndex = 14;
			this.lbl2FA.Text = "Twee-staps verificatie (2FA)";
			// 
			// lblAdditionalRecipients
			// 
			this.lblAdditionalRecipients.AutoSize = true;
			this.lblAdditionalRecipients.Location = new System.Drawing.Point(12, 448);
			this.lblAdditionalRecipients.Name = "lblAdditionalRecipients";
			this.lblAdditionalRecipients.Size = new System.Drawing.Size(127, 13);
			this.lblAdditionalRecipients.TabIndex = 15;
			this.lblAdditionalRecipients.Text = "CC / BCC verwerking AM";
			// 
			// cbxAdditionalRecipients
			// 
			this.cbxAdditionalRecipients.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxAdditionalRecipients.FormattingEnabled = true;
			this.cbxAdditionalRecipients.Location = new System.Drawing.Point(256, 445);
			this.cbxAdditionalRecipients.Name = "cbxAdditionalRecipients";
			this.cbxAdditionalRecipients.Size = new System.Drawing.Size(216, 21);
			this.cbxAdditionalRecipients.TabIndex = 16;
			// 
			// lbl2FAStandardCountry
			// 
			this.lbl2FAStandardCountry.AutoSize = true;
			this.lbl2FAStandardCountry.Location = new System.Drawing.Point(12, 420);
			this.lbl2FAStandardCountry.Name = "lbl2FAStandardCountry";
			this.lbl2FAStandardCountry.Size = new System.Drawing.Size(124, 13);
			this.lbl2FAStandardCountry.TabIndex = 17;
			this.lbl2FAStandardCountry.Text = "Standaard nummer prefix";
			// 
			// cbx2FAStandardCountryCode
			// 
			this.cbx2FAStandardCountryCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbx2FAStandardCountryCode.Enabled = false;
			this.cbx2FAStandardCountryCode.FormattingEnabled = true;
			this.cbx2FAStandardCountryCode.Location = new System.Drawing.Point(256, 418);
			this.cbx2FAStandardCountryCode.Name = "cbx2FAStandardCountryCode";
			this.cbx2FAStandardCountryCode.Size = new System.Drawing.Size(166, 21);
			this.cbx2FAStandardCountryCode.TabIndex = 18;
			this.cbx2FAStandardCountryCode.SelectedIndexChanged += new System.EventHandler(this.cbx2FAStandardCountryCode_SelectedIndexChanged);
			// 
			// txt2FACallingCode
			// 
			this.txt2FACallingCode.Enabled = false;
			this.txt2FACallingCode.Location = new System.Drawing.Point(432, 419);
			this.txt2FACallingCode.Name = "txt2FACallingCode";
			this.txt2FACallingCode.Size = new System.Drawing.Size(40, 20);
			this.txt2FACallingCode.TabIndex = 19;
			// 
			// lblDefaultMandate
			// 
			this.lblDefaultMandate.AutoSize = true;
			this.lblDefaultMandate.Location = new System.Drawing.Point(12, 340);
			this.lblDefaultMandate.Name = "lblDefaultMandate";
			this.lblDefaultMandate.Size = new System.Drawing.Size(95, 13);
			this.lblDefaultMandate.TabIndex = 20;
			this.lblDefaultMandate.Text = "Standaard incasso";
			// 
			// cbxDefaultMandate
			// 
			this.cbxDefaultMandate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxDefaultMandate.FormattingEnabled = true;
			this.cbxDefaultMandate.Location = new System.Drawing.Point(256, 337);
			this.cbxDefaultMandate.Name = "cbxDefaultMandate";
			this.cbxDefaultMandate.Size = new System.Drawing.Size(216, 21);
			this.cbxDefaultMandate.TabIndex = 21;
			// 
			// lblDefaultMandateVisible
			// 
			this.lblDefaultMandateVisible.AutoSize = true;
			this.lblDefaultMandateVisible.Location = new System.Drawing.Point(12, 313);
			this.lblDefaultMandateVisible.Name = "lblDefaultMandateVisible";
			this.lblDefaultMandateVisible.Size = new System.Drawing.Size(141, 13);
			this.lblDefaultMandateVisible.TabIndex = 22;
			this.lblDefaultMandateVisible.Text = "Standaard incasso zichtbaar";
			// 
			// cbxDefaultMandateVisible
			// 
			this.cbxDefaultMandateVisible.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxDefaultMandateVisible.FormattingEnabled = true;
			this.cbxDefaultMandateVisible.Location = new System.Drawing.Point(256, 310);
			this.cbxDefaultMandateVisible.Name = "cbxDefaultMandateVisible";
			this.cbxDefaultMandateVisible.Size = new System.Drawing.Size(216, 21);
			this.cbxDefaultMandateVisible.TabIndex = 23;
			// 
			// txtSecondaryServer
			// 
			this.txtSecondaryServer.CausesValidation = false;
			this.txtSecondaryServer.Location = new System.Drawing.Point(255, 147);
			this.txtSecondaryServer.Name = "txtSecondaryServer";
			this.txtSecondaryServer.Size = new System.Drawing.Size(216, 20);
			this.txtSecondaryServer.TabIndex = 24;
			// 
			// lblSecondaryServer
			// 
			this.lblSecondaryServer.AutoSize = true;
			this.lblSecondaryServer.Location = new System.Drawing.Point(12, 150);
			this.lblSecondaryServer.Name = "lblSecondaryServer";
			this.lblSecondaryServer.Size = new System.Drawing.Size(97, 13);
			this.lblSecondaryServer.TabIndex = 25;
			this.lblSecondaryServer.Text = "Alternatieve Server";
			// 
			// cbxDefaultSignatureVisible
			// 
			this.cbxDefaultSignatureVisible.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxDefaultSignatureVisible.FormattingEnabled = true;
			this.cbxDefaultSignatureVisible.Location = new System.Drawing.Point(256, 256);
			this.cbxDefaultSignatureVisible.Name = "cbxDefaultSignatureVisible";
			this.cbxDefaultSignatureVisible.Size = new System.Drawing.Size(216, 21);
			this.cbxDefaultSignatureVisible.TabIndex = 27;
			// 
			// lblDefaultSignatureVisible
			// 
			this.lblDefaultSignatureVisible.AutoSize = true;
			this.lblDefaultSignatureVisible.Location = new System.Drawing.Point(12, 259);
			this.lblDefaultSignatureVisible.Name = "lblDefaultSignatureVisible";
			this.lblDefaultSignatureVisible.Size = new System.Drawing.Size(170, 13);
			this.lblDefaultSignatureVisible.TabIndex = 26;
			this.lblDefaultSignatureVisible.Text = "Standaard handtekening zichtbaar";
			// 
			// cbxDefaultUploadVisible
			// 
			this.cbxDefaultUploadVisible.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxDefaultUploadVisible.FormattingEnabled = true;
			this.cbxDefaultUploadVisible.Location = new System.Drawing.Point(256, 472);
			this.cbxDefaultUploadVisible.Name = "cbxDefaultUploadVisible";
			this.cbxDefaultUploadVisible.Size = new System.Drawing.Size(216, 21);
			this.cbxDefaultUploadVisible.TabIndex = 29;
			// 
			// lblDefaultUploadVisible
			// 
			this.lblDefaultUploadVisible.AutoSize = true;
			this.lblDefaultUploadVisible.Location = new System.Drawing.Point(12, 475);
			this.lblDefaultUploadVisible.Name = "lblDefaultUploadVisible";
			this.lblDefaultUploadVisible.Size = new System.Drawing.Size(137, 13);
			this.lblDefaultUploadVisible.TabIndex = 28;
			this.lblDefaultUploadVisible.Text = "Standaard upload zichtbaar";
			// 
			// lblLargeFileThreshhold
			// 
			this.lblLargeFileThreshhold.AutoSize = true;
			this.lblLargeFileThreshhold.Location = new System.Drawing.Point(12, 502);
			this.lblLargeFileThreshhold.Name = "lblLargeFileThreshhold";
			this.lblLargeFileThreshhold.Size = new System.Drawing.Size(185, 13);
			this.lblLargeFileThreshhold.TabIndex = 30;
			this.lblLargeFileThreshhold.Text = "Drempelwaarde grote bestanden (Mb)";
			// 
			// nudLargeFileThreshhold
			// 
			this.nudLargeFileThreshhold.Location = new System.Drawing.Point(403, 499);
			this.nudLargeFileThreshhold.Maximum = new decimal(new int[] {
			10000,
			0,
			0,
			0});
			this.nudLargeFileThreshhold.Name = "nudLargeFileThreshhold";
			this.nudLargeFileThreshhold.Size = new System.Drawing.Size(69, 20);
			this.nudLargeFileThreshhold.TabIndex = 32;
			this.nudLargeFileThreshhold.Value = new decimal(new int[] {
			10,
			0,
			0,
			0});
			// 
			// cbxDefaultLanguageVisible
			// 
			this.cbxDefaultLanguageVisible.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxDefaultLanguageVisible.FormattingEnabled = true;
			this.cbxDefaultLanguageVisible.Location = new System.Drawing.Point(256, 174);
			this.cbxDefaultLanguageVisible.Name = "cbxDefaultLanguageVisible";
			this.cbxDefaultLanguageVisible.Size = new System.Drawing.Size(216, 21);
			this.cbxDefaultLanguageVisible.TabIndex = 34;
			// 
			// lblDefaultLanguageVisible
			// 
			this.lblDefaultLanguageVisible.AutoSize = true;
			this.lblDefaultLanguageVisible.Location = new System.Drawing.Point(12, 177);
			this.lblDefaultLanguageVisible.Name = "lblDefaultLanguageVisible";
			this.lblDefaultLanguageVisible.Size = new System.Drawing.Size(122, 13);
			this.lblDefaultLanguageVisible.TabIndex = 33;
			this.lblDefaultLanguageVisible.Text = "Standaard taal zichtbaar";
			// 
			// SetupForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(481, 594);
			this.ControlBox = false;
			this.Controls.Add(this.cbxDefaultLanguageVisible);
			this.Controls.Add(this.lblDefaultLanguageVisible);
			this.Controls.Add(this.nudLargeFileThreshhold);
			this.Controls.Add(this.lblLargeFileThreshhold);
			this.Controls.Add(this.cbxDefaultUploadVisible);
			this.Controls.Add(this.lblDefaultUploadVisible);
			this.Controls.Add(this.cbxDefaultSignatureVisible);
			this.Controls.Add(this.lblDefaultSignatureVisible);
			this.Controls.Add(this.lblSecondaryServer);
			this.Controls.Add(this.txtSecondaryServer);
			this.Controls.Add(this.cbxDefaultMandateVisible);
			this.Controls.Add(this.lblDefaultMandateVisible);
			this.Controls.Add(this.cbxDefaultMandate);
			this.Controls.Add(this.lblDefaultMandate);
			this.Controls.Add(this.txt2FACallingCode);
			this.Controls.Add(this.cbx2FAStandardCountryCode);
			this.Controls.Add(this.lbl2FAStandardCountry);
			this.Controls.Add(this.cbxAdditionalRecipients);
			this.Controls.Add(this.lblAdditionalRecipients);
			this.Controls.Add(this.lbl2FA);
			this.Controls.Add(this.cbx2FA);
			this.Controls.Add(this.cbxMailTypes);
			this.Controls.Add(this.lblMailTypes);
			this.Controls.Add(this.cbxSignature);
			this.Controls.Add(this.lblDefaultSignature);
			this.Controls.Add(this.cbxSender);
			this.Controls.Add(this.lblDefaultSender);
			this.Controls.Add(this.cbxLanguage);
			this.Controls.Add(this.picLogo);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblLanguage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = global::LanraRen.Properties.Resources.am_lock;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SetupForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Garnozo";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StoreOptions);
			((System.ComponentModel.ISupportInitialize)(this.errorProviderName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLargeFileThreshhold)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.ErrorProvider errorProviderName;
		private System.Windows.Forms.PictureBox picLogo;
		private System.Windows.Forms.Label lblLanguage;
		private System.Windows.Forms.ComboBox cbxLanguage;
		private System.Windows.Forms.ComboBox cbxSender;
		private System.Windows.Forms.Label lblDefaultSender;
		private System.Windows.Forms.Label lblDefaultSignature;
		private System.Windows.Forms.ComboBox cbxSignature;
		private System.Windows.Forms.Label lblMailTypes;
		private System.Windows.Forms.ComboBox cbxMailTypes;
		private System.Windows.Forms.Label lbl2FA;
		private System.Windows.Forms.ComboBox cbx2FA;
		private System.Windows.Forms.ComboBox cbxAdditionalRecipients;
		private System.Windows.Forms.Label lblAdditionalRecipients;
		private System.Windows.Forms.ComboBox cbx2FAStandardCountryCode;
		private System.Windows.Forms.Label lbl2FAStandardCountry;
		private System.Windows.Forms.TextBox txt2FACallingCode;
		private System.Windows.Forms.ComboBox cbxDefaultMandate;
		private System.Windows.Forms.Label lblDefaultMandate;
		private System.Windows.Forms.ComboBox cbxDefaultMandateVisible;
		private System.Windows.Forms.Label lblDefaultMandateVisible;
		private System.Windows.Forms.Label lblSecondaryServer;
		private System.Windows.Forms.TextBox txtSecondaryServer;
		private System.Windows.Forms.ComboBox cbxDefaultSignatureVisible;
		private System.Windows.Forms.Label lblDefaultSignatureVisible;
		private System.Windows.Forms.ComboBox cbxDefaultUploadVisible;
		private System.Windows.Forms.Label lblDefaultUploadVisible;
		private System.Windows.Forms.Label lblLargeFileThreshhold;
		private System.Windows.Forms.NumericUpDown nudLargeFileThreshhold;
		private System.Windows.Forms.ComboBox cbxDefaultLanguageVisible;
		private System.Windows.Forms.Label lblDefaultLanguageVisible;
	}
}
