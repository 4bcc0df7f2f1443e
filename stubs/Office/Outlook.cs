// Stand-in for Outlook's object model (Microsoft.Office.Interop.Outlook), not the real Office
// assemblies: only the members the add-in calls, doing their work in memory. Sent mail is
// delivered as an .eml file into the Application's outbox folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType { olMailItem = 0 }
    public enum OlImportance { olImportanceLow = 0, olImportanceNormal = 1, olImportanceHigh = 2 }
    public enum OlUserPropertyType { olText = 1, olYesNo = 6 }
    public enum OlInspectorClose { olSave = 0, olDiscard = 1, olPromptForSave = 2 }

    public delegate void ApplicationEvents_11_ItemSendEventHandler(object Item, ref bool Cancel);
    public delegate void ItemEvents_10_AttachmentAddEventHandler(Attachment Attachment);
    public delegate void InspectorEvents_10_CloseEventHandler();
    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);

    public interface InspectorEvents_10_Event
    {
        event InspectorEvents_10_CloseEventHandler Close;
    }

    public class Application
    {
        public Application(string outboxFolder, params string[] accountAddresses)
        {
            OutboxFolder = outboxFolder;
            Session = new NameSpace(accountAddresses.Select(a => new Account(a)).ToList());
        }

        /// <summary>Stand-in only: the folder that sent mail is written to.</summary>
        public string OutboxFolder { get; private set; }
        public NameSpace Session { get; private set; }
        public Inspectors Inspectors { get; } = new Inspectors();
        public event ApplicationEvents_11_ItemSendEventHandler ItemSend;

        public object CreateItem(OlItemType ItemType)
        {
            return new MailItem(this);
        }

        internal bool RaiseItemSend(MailItem item)
        {
            bool cancel = false;
            ItemSend?.Invoke(item, ref cancel);
            return !cancel;
        }
    }

    public class NameSpace
    {
        internal NameSpace(List<Account> accounts)
        {
            Accounts = new Accounts(accounts);
        }

        public Accounts Accounts { get; private set; }
    }

    public class Account
    {
        internal Account(string smtpAddress)
        {
            SmtpAddress = smtpAddress;
        }

        public string SmtpAddress { get; private set; }
        public string DisplayName { get { return SmtpAddress; } }
    }

    public class Accounts : IEnumerable
    {
        private readonly List<Account> accounts;

        internal Accounts(List<Account> accounts)
        {
            this.accounts = accounts;
        }

        /// <summary>1-based by number, or by display name (null when no account has it).</summary>
        public Account this[object Index]
        {
            get
            {
                if (Index is int)
                {
                    return accounts[(int)Index - 1];
                }
                return accounts.FirstOrDefault(a => a.DisplayName == Index.ToString());
            }
        }

        public IEnumerator GetEnumerator()
        {
            return accounts.GetEnumerator();
        }
    }

    public class Inspectors
    {
        public event InspectorsEvents_NewInspectorEventHandler NewInspector;

        internal void Open(Inspector inspector)
        {
            NewInspector?.Invoke(inspector);
        }
    }

    public class Explorer
    {
    }

    public class Inspector : InspectorEvents_10_Event
    {
        internal Inspector(object item)
        {
            CurrentItem = item;
        }

        public object CurrentItem { get; private set; }
        private event InspectorEvents_10_CloseEventHandler closed;

        event InspectorEvents_10_CloseEventHandler InspectorEvents_10_Event.Close
        {
            add { closed += value; }
            remove { closed -= value; }
        }

        public void Close(OlInspectorClose SaveMode)
        {
            closed?.Invoke();
        }
    }

    public class MailItem
    {
        private const string HeaderPrefix = "http://schemas.microsoft.com/mapi/string/{00020386-0000-0000-C000-000000000046}/";

        internal MailItem(Application application)
        {
            Application = application;
            Attachments = new Attachments(this);
        }

        public Application Application { get; private set; }
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public OlImportance Importance { get; set; } = OlImportance.olImportanceNormal;
        public Account SendUsingAccount { get; set; }
        public UserProperties UserProperties { get; } = new UserProperties();
        public PropertyAccessor PropertyAccessor { get; } = new PropertyAccessor();
        public Attachments Attachments { get; private set; }
        public event ItemEvents_10_AttachmentAddEventHandler AttachmentAdd;
        /// <summary>Stand-in only: true once Send delivered the mail.</summary>
        public bool Sent { get; private set; }

        internal void RaiseAttachmentAdd(Attachment attachment)
        {
            AttachmentAdd?.Invoke(attachment);
        }

        public void Display(object Modal = null)
        {
            Application.Inspectors.Open(new Inspector(this));
        }

        /// <summary>Raises ItemSend; unless a handler cancels, writes the mail as .eml into the outbox.</summary>
        public void Send()
        {
            if (!Application.RaiseItemSend(this))
            {
                return;
            }
            var from = SendUsingAccount ?? Application.Session.Accounts[1];
            using (var message = new MailMessage())
            {
                message.From = new MailAddress(from.SmtpAddress);
                foreach (var to in (To ?? "").Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    message.To.Add(to.Trim());
                }
                message.Subject = Subject ?? "";
                message.Body = Body ?? "";
                message.Priority = Importance == OlImportance.olImportanceLow ? MailPriority.Low : Importance == OlImportance.olImportanceHigh ? MailPriority.High : MailPriority.Normal;
                foreach (var property in PropertyAccessor.Properties.Where(p => p.Key.StartsWith(HeaderPrefix)))
                {
                    message.Headers.Add(property.Key.Substring(HeaderPrefix.Length), Convert.ToString(property.Value));
                }
                foreach (Attachment attachment in Attachments)
                {
                    message.Attachments.Add(new System.Net.Mail.Attachment(new MemoryStream(attachment.Content), attachment.FileName));
                }
                Directory.CreateDirectory(Application.OutboxFolder);
                using (var client = new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = Path.GetFullPath(Application.OutboxFolder) })
                {
                    client.Send(message);
                }
                Sent = true;
            }
        }
    }

    public class UserProperty
    {
        private readonly UserProperties owner;

        internal UserProperty(UserProperties owner, string name, OlUserPropertyType type)
        {
            this.owner = owner;
            Name = name;
            Type = type;
        }

        public string Name { get; private set; }
        public OlUserPropertyType Type { get; private set; }
        public object Value { get; set; }

        public void Delete()
        {
            owner.Remove(Name);
        }
    }

    public class UserProperties
    {
        private readonly Dictionary<string, UserProperty> properties = new Dictionary<string, UserProperty>(StringComparer.OrdinalIgnoreCase);

        public UserProperty Find(string Name, object Custom = null)
        {
            UserProperty property;
            return properties.TryGetValue(Name, out property) ? property : null;
        }

        /// <summary>Adds the property, or returns the one that already has this name.</summary>
        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null)
        {
            return Find(Name) ?? (properties[Name] = new UserProperty(this, Name, Type));
        }

        internal void Remove(string name)
        {
            properties.Remove(name);
        }
    }

    public class PropertyAccessor
    {
        internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object GetProperty(string SchemaName)
        {
            object value;
            if (!Properties.TryGetValue(SchemaName, out value))
            {
                throw new System.Runtime.InteropServices.COMException("The property \"" + SchemaName + "\" is unknown or cannot be found.");
            }
            return value;
        }

        public void SetProperty(string SchemaName, object Value)
        {
            Properties[SchemaName] = Value;
        }
    }

    public class Attachment
    {
        internal Attachment(string path)
        {
            FileName = Path.GetFileName(path);
            Content = File.ReadAllBytes(path);
        }

        internal byte[] Content { get; private set; }
        public string FileName { get; private set; }
        public string DisplayName { get { return FileName; } }
        public int Size { get { return Content.Length; } }

        public void SaveAsFile(string Path)
        {
            File.WriteAllBytes(Path, Content);
        }
    }

    public class Attachments : IEnumerable
    {
        private readonly MailItem mailItem;
        private readonly List<Attachment> attachments = new List<Attachment>();

        internal Attachments(MailItem mailItem)
        {
            this.mailItem = mailItem;
        }

        public int Count { get { return attachments.Count; } }

        public Attachment this[object Index] { get { return attachments[(int)Index - 1]; } }

        /// <summary>Attaches the file at Source and raises the mail's AttachmentAdd.</summary>
        public Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null)
        {
            var attachment = new Attachment(Source.ToString());
            attachments.Add(attachment);
            mailItem.RaiseAttachmentAdd(attachment);
            return attachment;
        }

        public void Remove(int Index)
        {
            attachments.RemoveAt(Index - 1);
        }

        public IEnumerator GetEnumerator()
        {
            return attachments.ToList().GetEnumerator();
        }
    }
}
