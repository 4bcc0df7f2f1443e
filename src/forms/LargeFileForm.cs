using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace LanraRen.forms
{
    /// <summary>
    /// Lists the large files of a mail (id from the server, file name) and uploads new ones to the
    /// server's file storage; after each change the ids go back to the mail through MailUI.
    /// </summary>
    public class LargeFileForm : Form
    {
        private readonly MailUI mailUI;
        private readonly ListView lstLargeFiles = new ListView();
        private readonly Button btnAdd = new Button();
        private readonly Button btnClose = new Button();

        public LargeFileForm(MailUI mailUI)
        {
            this.mailUI = mailUI;
            lstLargeFiles.View = View.Details;
            lstLargeFiles.Columns.Add("Id", 200);
            lstLargeFiles.Columns.Add("Bestand", 200);
            lstLargeFiles.Location = new Point(12, 12);
            lstLargeFiles.Size = new Size(420, 200);
            btnAdd.Text = "Bestand toevoegen";
            btnAdd.Location = new Point(12, 222);
            btnAdd.Size = new Size(150, 25);
            btnAdd.Click += new EventHandler(BtnAdd_Click);
            btnClose.Text = "Sluiten";
            btnClose.Location = new Point(332, 222);
            btnClose.Click += (sender, e) => Close();
            Controls.Add(lstLargeFiles);
            Controls.Add(btnAdd);
            Controls.Add(btnClose);
            CancelButton = btnClose;
            ClientSize = new Size(444, 259);
            Text = Properties.Resources.Title + " - " + Properties.Resources.UploadLargeFiles;
        }

        public void setLargeFileIds(List<string> largeFileIds)
        {
            lstLargeFiles.Items.Clear();
            foreach (var largeFileId in largeFileIds)
            {
                // MailUI.refreshLargeFileIds stores each file as "filename/id".
                var separator = largeFileId.IndexOf('/');
                var item = new ListViewItem(largeFileId.Substring(separator + 1));
                item.SubItems.Add(largeFileId.Substring(0, separator));
                lstLargeFiles.Items.Add(item);
            }
        }

        /// <summary>
        /// Uploads every attachment of the mail as a large file and takes it off the mail, then
        /// closes the form.
        /// </summary>
        public async Task doUpload(Outlook.Attachments attachments)
        {
            // From the last to the first, so each index stays valid after a removal.
            for (int i = attachments.Count; i >= 1; i--)
            {
                Outlook.Attachment attachment = attachments[i];
                var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                attachment.SaveAsFile(path);
                var uploaded = await upload(File.ReadAllBytes(path), attachment.FileName);
                File.Delete(path);
                if (uploaded)
                {
                    attachments.Remove(i);
                    LogWriter.Log("Removed attachment " + attachment.FileName + " from the mail");
                }
            }
            Close();
        }

        private async void BtnAdd_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    await upload(File.ReadAllBytes(dialog.FileName), Path.GetFileName(dialog.FileName));
                }
            }
        }

        private class UploadedFile
        {
            public string id { get; set; }
        }

        private async Task<bool> upload(byte[] content, string fileName)
        {
            LogWriter.Log("Uploading large file " + fileName);
            try
            {
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(MailUI.getBaseAddress());
                    var request = "/filestorage/upload?uploadToken=" + Uri.EscapeDataString(Globals.ThisAddIn.AM_Data.LargeFileUploadToken) + "&fileName=" + Uri.EscapeDataString(fileName);
                    using (var response = await client.PostAsync(request, new ByteArrayContent(content)))
                    {
                        response.EnsureSuccessStatusCode();
                        var uploadedFile = JsonConvert.DeserializeObject<UploadedFile>(await response.Content.ReadAsStringAsync());
                        var item = new ListViewItem(uploadedFile.id);
                        item.SubItems.Add(fileName);
                        lstLargeFiles.Items.Add(item);
                        mailUI.refreshLargeFileIds(lstLargeFiles);
                        LogWriter.Log("Uploaded large file " + fileName + " with id " + uploadedFile.id);
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                LogWriter.Log("Failed uploading large file " + fileName + ": " + e.Message + e.StackTrace);
                MessageBox.Show("Het uploaden van " + fileName + " is niet gelukt.", Properties.Resources.Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
        }
    }
}
