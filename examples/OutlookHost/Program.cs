// The start: plays Outlook's part for the add-in, on the Outlook/VSTO stand-in in stubs/Office.
// Usage: OutlookHost.exe OUTBOX ACCOUNT...   (sent mail lands in OUTBOX as .eml files)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Tools.Outlook;
using Microsoft.Office.Tools.Ribbon;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: OutlookHost.exe OUTBOX ACCOUNT...");
                Environment.Exit(2);
            }
            Application.EnableVisualStyles();
            var outlook = new Outlook.Application(args[0], args.Skip(1).ToArray());
            // Create the main window first: it installs the UI thread's synchronisation context.
            var window = new Form { Text = "Outlook", Width = 500, Height = 200 };
            var host = AddInHost.Load(Assembly.Load("LanraRen"), outlook);
            outlook.Inspectors.NewInspector += inspector => ShowCompose(host, inspector);
            var newMail = new Button { Text = "New mail", AutoSize = true };
            newMail.Click += (s, e) => ((Outlook.MailItem)outlook.CreateItem(Outlook.OlItemType.olMailItem)).Display();
            var panel = DrawRibbons(new[] { host.ExplorerRibbon });
            panel.Controls.Add(newMail, 0, 0);
            window.Controls.Add(panel);
            Application.Run(window);
        }

        private static void ShowCompose(AddInHost host, Outlook.Inspector inspector)
        {
            var mail = (Outlook.MailItem)inspector.CurrentItem;
            var form = new Form { Text = "Message", Width = 800, Height = 500 };
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            var ribbon = DrawRibbons(host.RibbonsOf(inspector));
            layout.Controls.Add(ribbon);
            layout.SetColumnSpan(ribbon, 2);
            var to = AddField(layout, "To", new TextBox { Name = "To", Text = mail.To });
            var subject = AddField(layout, "Subject", new TextBox { Name = "Subject", Text = mail.Subject });
            var body = AddField(layout, "Body", new TextBox { Name = "Body", Multiline = true, Height = 150, Text = mail.Body });
            var attachments = AddField(layout, "Attachments", new Label { Name = "Attachments", AutoSize = true });
            var attach = new Button { Text = "Attach...", AutoSize = true };
            attach.Click += (s, e) =>
            {
                using (var dialog = new OpenFileDialog())
                {
                    if (dialog.ShowDialog(form) == DialogResult.OK)
                    {
                        mail.Attachments.Add(dialog.FileName);
                    }
                }
            };
            var send = new Button { Text = "Send", AutoSize = true };
            send.Click += (s, e) =>
            {
                mail.To = to.Text;
                mail.Subject = subject.Text;
                mail.Body = body.Text;
                mail.Send();
                if (mail.Sent)
                {
                    form.Close();
                }
            };
            var buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.AddRange(new Control[] { attach, send });
            layout.Controls.Add(buttons);
            form.Controls.Add(layout);
            var timer = new Timer { Interval = 300, Enabled = true };
            timer.Tick += (s, e) => attachments.Text = string.Join(", ", mail.Attachments.Cast<Outlook.Attachment>().Select(a => a.FileName));
            form.FormClosed += (s, e) =>
            {
                timer.Dispose();
                inspector.Close(Outlook.OlInspectorClose.olDiscard);
            };
            form.Show();
        }

        private static Control AddField(TableLayoutPanel layout, string label, Control field)
        {
            layout.Controls.Add(new Label { Text = label, AutoSize = true });
            field.Dock = DockStyle.Fill;
            layout.Controls.Add(field);
            return field;
        }

        /// <summary>
        /// Draws each ribbon group as plain controls, kept in step with the ribbon by a timer; a
        /// control the user works acts on the ribbon control as the user.
        /// </summary>
        private static TableLayoutPanel DrawRibbons(IEnumerable<RibbonBase> ribbons)
        {
            var panel = new TableLayoutPanel { AutoSize = true, Dock = DockStyle.Top, RowCount = 1 };
            var steps = new List<Action>();
            foreach (var group in ribbons.SelectMany(r => r.Tabs).SelectMany(t => t.Groups))
            {
                var box = new FlowLayoutPanel { AutoSize = true, BorderStyle = BorderStyle.FixedSingle };
                var title = new Label { AutoSize = true };
                box.Controls.Add(title);
                steps.Add(() => title.Text = group.Label);
                foreach (var control in group.Items)
                {
                    box.Controls.Add(Draw(control, steps));
                }
                if (group.DialogLauncher != null)
                {
                    var launcher = new Button { Text = "...", Width = 30, Name = group.Name + "Launcher" };
                    launcher.Click += (s, e) => group.PerformDialogLauncherClick();
                    box.Controls.Add(launcher);
                }
                panel.Controls.Add(box);
            }
            var timer = new Timer { Interval = 200, Enabled = true };
            timer.Tick += (s, e) => steps.ForEach(step => step());
            panel.Disposed += (s, e) => timer.Dispose();
            steps.ForEach(step => step());
            return panel;
        }

        private static Control Draw(RibbonControl control, List<Action> steps)
        {
            Control drawn;
            var label = new Label { AutoSize = true };
            var toggle = control as RibbonToggleButton;
            var button = control as RibbonButton;
            var dropDown = control as RibbonDropDown;
            var editBox = control as RibbonEditBox;
            if (toggle != null)
            {
                var check = new CheckBox { Appearance = Appearance.Button, AutoCheck = false, AutoSize = true };
                check.Click += (s, e) => toggle.PerformClick();
                steps.Add(() => { check.Text = toggle.Label; check.Checked = toggle.Checked; });
                drawn = check;
            }
            else if (button != null)
            {
                var plain = new Button { AutoSize = true };
                plain.Click += (s, e) => button.PerformClick();
                steps.Add(() => plain.Text = button.Label);
                drawn = plain;
            }
            else if (dropDown != null)
            {
                var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                combo.SelectionChangeCommitted += (s, e) => dropDown.PerformSelect(dropDown.Items[combo.SelectedIndex]);
                steps.Add(() =>
                {
                    label.Text = dropDown.Label;
                    var labels = dropDown.Items.Select(i => i.Label).ToArray();
                    if (!labels.SequenceEqual(combo.Items.Cast<string>()))
                    {
                        combo.Items.Clear();
                        combo.Items.AddRange(labels);
                    }
                    combo.SelectedIndex = dropDown.Items.IndexOf(dropDown.SelectedItem);
                });
                drawn = combo;
            }
            else
            {
                var text = new TextBox { Width = 120 };
                text.Leave += (s, e) => { if (text.Text != editBox.Text) editBox.PerformTextChange(text.Text); };
                steps.Add(() => { label.Text = editBox.Label; if (!text.Focused) text.Text = editBox.Text; });
                drawn = text;
            }
            drawn.Name = control.Name;
            var cell = new FlowLayoutPanel { AutoSize = true };
            cell.Controls.Add(label);
            cell.Controls.Add(drawn);
            steps.Add(() => { cell.Visible = control.Visible; drawn.Enabled = control.Enabled; });
            return cell;
        }
    }
}
