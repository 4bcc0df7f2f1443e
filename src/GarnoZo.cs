/*
 * Keeps the add-in's settings as values under HKCU\Software\GarnoZo and each message's choices as
 * Outlook user properties on the MailItem. The registry-backed properties return a fixed default
 * when their value is missing. The per-mail getters fall back to registry settings: signature to
 * DigitalSignature, mandate to DefaultMandate, server to PrimaryServerName and language to
 * PluginCulture. SetHeaders can copy selected user properties into string-named MAPI properties
 * through PropertyAccessor, and RemoveUserProperties deletes the listed ones. The constructor
 * opens the key before anything reads it, so the resource culture and the list of available
 * cultures both come from stored settings.
 */
using LanraRen.Properties;
using Microsoft.Win32;
using Microsoft.Office.Interop.Outlook;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System;

namespace LanraRen
{
    /// <summary>
    /// Instances hold no state besides their registry handle and culture list, so two instances
    /// read and write the same stored values.
    /// </summary>
    public class GarnoZo
    {
        /// <summary>
        /// Each name serves both as an Outlook user property name and as a header key, which lets
        /// SetHeaders copy a user property to the header of the same name.
        /// </summary>
        public static string PROP_AMACTIVE = @"X-AmActive";
        public static string PROP_BMACTIVE = @"X-BmActive";
        public static string PROP_TELEPHONE = @"Recipient-telephone";        
        public static string PROP_EIDASACTIVE = @"X-AmEidasActive";
        public static string PROP_SIGNATURE = @"X-AmSignature";
        public static string PROP_2FA = @"X-Am2FA";
        public static string PROP_LANG = @"X-AmLanguage";
        public static string PROP_MANDATE = @"X-AmMandate";
        public static string PROP_ROUTE = @"X-AmRoute";
        public static string PROP_SERVER = @"X-AmServer";
        public static string PROP_LARGEFILEIDS = @"X-AmLargeFileIds";
        public static string PROP_AUTHENTICATION = @"X-AmAuthentication";

        /// <summary>
        /// These are the properties that RemoveUserProperties deletes; PROP_AMACTIVE is not among
        /// them, so the active flag stays on the item.
        /// </summary>
        public static List<string> ALL_PROPS = new List<string> { PROP_EIDASACTIVE, PROP_SIGNATURE, PROP_2FA, PROP_LANG, PROP_MANDATE, PROP_ROUTE, PROP_SERVER, PROP_LARGEFILEIDS, PROP_AUTHENTICATION };
        /// <summary>
        /// This is built once at type initialisation, so later changes to ALL_PROPS do not reach
        /// it; passed to SetHeaders, it copies every listed property except the large-file ids.
        /// </summary>
        public static List<string> ALL_PROPS_WITHOUT_LARGEFILEIDS = ALL_PROPS.Where(f => f != PROP_LARGEFILEIDS).ToList();

        /// <summary>
        /// This is the writable handle opened in the constructor, and every setting property reads
        /// and writes through it.
        /// </summary>
        private RegistryKey Register;
        /// <summary>
        /// These are value names under the key; renaming one leaves values stored under the old
        /// name unread.
        /// </summary>
        private const string CustomerRegistryKey = "klantnaam";
        private const string PrimaryServerRegistryKey = "primary_server_name";
        private const string SecondaryServerRegistryKey = "secondary_server_name";
        private const string DefaultLanguageVisibleRegistryKey = "default_language_visible";
        private const string LanguageRegistryKey = "taal";
        private const string DomainRegistryKey = "domain";
        private const string NoAttachmentNotificationRegistryKey = "no_attachment_notification";
        private const string AttachmentRequiredRegistryKey = "attachment_required";
        private const string DefaultSendAddressRegistryKey = "default_send_address";
        private const string DigitalSignatureRegistryKey = "digital_signature";
        private const string DefaultSignatureVisibleRegistryKey = "default_signature_visible";
        private const string DefaultMandateRegistryKey = "default_mandate";
        private const string DefaultMandateVisibleRegistryKey = "default_mandate_visible";
        private const string DefaultRouteRegistryKey = "default_route";
        private const string DefaultRouteVisibleRegistryKey = "default_route_visible";
        private const string AdditionalRecipientsRegistryKey = "additional_recipients";
        private const string AvailableMailTypesRegistryKey = "available_mail_types";
        private const string TwoFactorAuthRegistryKey = "two_factor_auth";
        private const string TwoFactorAuthStandardCountryCodeRegistryKey = "two_factor_auth_standard_countrycode";
        private const string LargeFileUploadTokenRegistryKey = "large_file_upload_token";
        private const string DefaultUploadVisibleRegistryKey = "default_upload_visible";
        private const string MailWithExchangeRulesRegistryKey = "mail_with_exchange_rules";
        private const string MaxSizeOfAttachmentsRegistryKey = "max_size_of_attachments_in_Mb";
        private const string EnableLogRegistryKey = "enable_log";
        private const string SecureMailServerRegistryKey = "secure_mail_server_name";
        private const string SecureMailTokenRegistryKey = "secure_mail_token";
        private const string VisibleRoutesRegistryKey = "visible_routes";
        /// <summary>
        /// The header key is appended to this prefix to form the string-named property path that
        /// PropertyAccessor reads and writes.
        /// </summary>
        private const string MESSAGE_HEADER_PREFIX = @"http://schemas.microsoft.com/mapi/string/{00020386-0000-0000-C000-000000000046}/";

        public GarnoZo()
        {
            // CreateSubKey opens the key if it exists or creates it, and returns it writable. It
            // must be assigned first because PluginCulture reads from it on the next line.
            Register = Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("GarnoZo");
            Resources.Culture = PluginCulture;
            // FindAvailableCultures is an iterator, so this stores a lazy sequence, and the
            // resource probe runs again on each enumeration.
            AvailableCultures = FindAvailableCultures();
        }

        /// <summary>
        /// The value comes back as dynamic, so the typed wrappers convert it at run time, and a
        /// missing property gives def. A stored value of another type makes that conversion throw,
        /// for example a text property read through GetBool.
        /// </summary>
        private dynamic Get(MailItem mailItem, string key, object def)
        {            
            UserProperty up = mailItem.UserProperties.Find(key);
            if(up != null)
            {
                return up.Value;
            }
            return def;
        }

        /// <summary>
        /// A null mail item is ignored. The type decides how Outlook stores the value: olText for
        /// strings and olYesNo for bools.
        /// </summary>
        private void Set(MailItem mailItem, string key, OlUserPropertyType type, object value)
        {
            if(mailItem != null)
            {                
                UserProperty p = mailItem.UserProperties.Find(key);
                if(p != null)
                {
                    p.Value = value;
                }
                mailItem.UserProperties.Add(key, type).Value = value;
            }
        }

        private object GetHeaderValue(MailItem mailItem, string key)
        {
            try
            {
                return mailItem.PropertyAccessor.GetProperty(MESSAGE_HEADER_PREFIX + key);
            }
            catch (System.Exception e)
            {
                LogWriter.Log("Error getting headervalue for key " + key + ": " + e.Message + e.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// The dynamic result is converted to string at run time; when the property is absent, def
        /// comes back unchanged.
        /// </summary>
        private string GetString(MailItem mailItem, string key, string def)
        {
            return Get(mailItem, key, def);
        }

        private bool GetBool(MailItem mailItem, string key, bool def)
        {
            return Get(mailItem, key, def);
        }
        private void SetString(MailItem mailItem, string key, string value)
        {
            Set(mailItem, key, OlUserPropertyType.olText, value);
        }

        private void SetBool(MailItem mailItem, string key, bool value)
        {
            Set(mailItem, key, OlUserPropertyType.olYesNo, value);
        }

        /// <summary>
        /// The header holds value.ToString(), that is "True" or "False". Failures from
        /// PropertyAccessor are logged and not rethrown.
        /// </summary>
        public void SetBoolHeader(MailItem mailItem, string key, bool value)
        {
            try
            {
                mailItem.PropertyAccessor.SetProperty(MESSAGE_HEADER_PREFIX + key, value.ToString());
            }
            catch(System.Exception e)
            {
                LogWriter.Log("Error setting headervalue " + value.ToString() + " for key " + key + ": " + e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// A null or empty value is logged and not written, so any header already present keeps its
        /// earlier value.
        /// </summary>
        public void SetStringHeader(MailItem mailItem, string key, string value)
        {
            try
            {
                if (!String.IsNullOrEmpty(value)) {
                    mailItem.PropertyAccessor.SetProperty(MESSAGE_HEADER_PREFIX + key, value);
                }
                else
                {
                    LogWriter.Log("failed setting headervalue for key " + key + ", because its value is null or empty.");
                }
            }
            catch (System.Exception e)
            {
                LogWriter.Log("Error setting headervalue " + value + " for key " + key + ": " + e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// This accepts any value, such as a user property's Value: a bool true is written as
        /// "True" and a number 3 as "3". Null, or a value whose text is empty, is skipped and
        /// logged, and errors are logged, never thrown.
        /// </summary>
        public void SetHeader(MailItem mailItem, string key, dynamic value)
        {
            try
            {
                if (value != null && !string.IsNullOrEmpty(value.ToString()))
                {
                    mailItem.PropertyAccessor.SetProperty(MESSAGE_HEADER_PREFIX + key, value.ToString());                    
                }
                else
                {
                    LogWriter.Log("failed setting headervalue for key " + key + ", because its value is null or empty.");
                }
            }
            catch (System.Exception e)
            {
                LogWriter.Log("Error setting headervalue " + value + " for key " + key + ": " + e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// An absent property reads as inactive.
        /// </summary>
        public bool GetAmActive(MailItem mailItem)
        {
            return GetBool(mailItem, PROP_AMACTIVE, false);
        }

        public void SetAmActive(MailItem mailItem, bool active)
        {
            SetBool(mailItem, PROP_AMACTIVE, active);
        }
        
        public bool GetEidasActive(MailItem mailItem)
        {
            return GetBool(mailItem, PROP_EIDASACTIVE, false);
        }

        public void SetEidasActive(MailItem mailItem, bool active)
        {
            SetBool(mailItem, PROP_EIDASACTIVE, active);
        }

        /// <summary>
        /// Applies for XMail and SecureMail.
        /// </summary>
        public bool GetSignatureActive(MailItem mailItem)
        {
            // This falls back to the DigitalSignature registry setting, so a mail never toggled
            // follows the configured default.
            return GetBool(mailItem, PROP_SIGNATURE, DigitalSignature);
        }

        /// <summary>
        /// Applies for XMail and SecureMail.
        /// </summary>
        public void SetSignatureActive(MailItem mailItem, bool active)
        {
            SetBool(mailItem, PROP_SIGNATURE, active);
        }
        
        public bool GetMandateActive(MailItem mailItem)
        {
            // Like the signature, this falls back to the registry setting, here DefaultMandate.
            return GetBool(mailItem, PROP_MANDATE, DefaultMandate);
        }

        public void SetMandateActive(MailItem mailItem, bool active)
        {
            SetBool(mailItem, PROP_MANDATE, active);
        }

        public string GetLanguage(MailItem mailItem)
        {
            // The default is the plugin culture's two-letter code, for example "nl" when
            // PluginCulture is nl.
            return GetString(mailItem, PROP_LANG, PluginCulture.TwoLetterISOLanguageName);
        }

        public void SetLanguage(MailItem mailItem, string languageCode)
        {
            SetString(mailItem, PROP_LANG, languageCode);
        }

        /// <summary>
        /// Applies for XMail and SecureMail.
        /// </summary>
        public string Get2FA(MailItem mailItem)
        {
            return GetString(mailItem, PROP_2FA, "");
        }

        public void Set2FA(MailItem mailItem, string phoneNumber)
        {
            // PhonenumberValidator decides whether the input counts as empty or prefilled. In that
            // case "" is stored instead of the raw input, so Get2FA returns "" for both.
            if (PhonenumberValidator.isEmptyOrContainsPrefilledContent(phoneNumber)) {
                SetString(mailItem, PROP_2FA, "");
            } 
            else {
                SetString(mailItem, PROP_2FA, phoneNumber);
            }
        }

        public string GetRoute(MailItem mailItem)
        {
            return GetString(mailItem, PROP_ROUTE, "");
        }

        public void SetRoute(MailItem mailItem, string route)
        {
            SetString(mailItem, PROP_ROUTE, route);
        }

        public List<string> GetLargeFileIds(MailItem mailItem)
        {
            // The ids are kept as one ';'-joined string, so "a1;b2" reads back as ["a1", "b2"].
            var ids = GetString(mailItem, PROP_LARGEFILEIDS, "");
            // Splitting an empty string would yield one empty entry, so a missing or empty value
            // returns an empty list instead.
            if (string.IsNullOrEmpty(ids))
            {
                return new List<string>();
            }
            return ids.Split(';').ToList();
        }

        public void SetLargeFileIds(MailItem mailItem, List<string> largeFileIds)
        {
            // Ids must not contain ';' or they come back split apart. An empty list stores "",
            // which GetLargeFileIds reads back as an empty list.
            var ids = string.Join(";", largeFileIds);
            SetString(mailItem, PROP_LARGEFILEIDS, ids);
        }
        
        public string GetServer(MailItem mailItem)
        {
            // An unset server falls back to PrimaryServerName, which may itself be derived from
            // CustomerName and Domain.
            return GetString(mailItem, PROP_SERVER, PrimaryServerName);
        }

        public void SetServer(MailItem mailItem, string server)
        {
            SetString(mailItem, PROP_SERVER, server);
        }

        public bool MailWithExchangeRules
        {
            get
            {
                // RegistryKey.SetValue stores a bool as the string "True" or "False".
                // Convert.ToBoolean parses that, and it also turns a DWORD 1 or 0 into true or
                // false. The other bool settings below follow the same pattern, with false when
                // the value is missing.
                object a = Register.GetValue(MailWithExchangeRulesRegistryKey);
                if (a == null)
                {
                    return false;
                }
                return Convert.ToBoolean(a);
            }
            set
            {
                Register.SetValue(MailWithExchangeRulesRegistryKey, value);
            }
        }

        public RecipientOption AdditionalRecipient
        {
            get
            {
                object value = Register.GetValue(AdditionalRecipientsRegistryKey);
                if (value == null)
                {
                    return RecipientOption.NONE;
                }
                // The value holds the enum member name written by the setter. Enum.Parse throws on
                // a name that matches no member.
                return (RecipientOption)Enum.Parse(typeof(RecipientOption), value.ToString());
            }
            set
            {
                Register.SetValue(AdditionalRecipientsRegistryKey, value.ToString());
            }
        }

        public string CustomerName
        {
            get
            {
                // This is read-only here and gives an empty string when the value is missing.
                object name = Register.GetValue(CustomerRegistryKey);
                if(name == null)
                {
                    return string.Empty;
                }
                return (string)name;
            }
        }

        /// <summary>
        /// Primary sqrv2 server
        /// By default it equals customer name and domain
        /// </summary>
        public string PrimaryServerName
        {
            get
            {                
                // The fallback joins CustomerName and Domain with no separator, so any dot must be
                // part of the stored domain. With both missing it returns "", which makes
                // SetupCompleted false.
                object value = Register.GetValue(PrimaryServerRegistryKey);
                if(value == null)
                {
                    //Is incorrect, but we need the value for migration scenario. Soon to be removed when all customers are on v2.                    
                    return CustomerName + Domain;
                }

                return (string)value;
            }
            set
            {
                Register.SetValue(PrimaryServerRegistryKey, value);
            }
        }

        /// <summary>
        /// Secondary sqrv2 server
        /// By default empty
        /// </summary>
        public string SecondaryServerName
        {
            get
            {
                object value = Register.GetValue(SecondaryServerRegistryKey);
                if(value == null)
                {
                    return string.Empty;
                }
                return (string)value;
            }
            set
            {
                Register.SetValue(SecondaryServerRegistryKey, value);
            }
        }

        public bool DefaultLanguageVisible
        {
            get
            {
                object value = Register.GetValue(DefaultLanguageVisibleRegistryKey);
                if (value == null)
                {
                    return false;
                }
                return Convert.ToBoolean(value);
            }
            set
            {
                Register.SetValue(DefaultLanguageVisibleRegistryKey, value);
            }
        }

        public bool DigitalSignature
        {
            get
            {
                object a = Register.GetValue(DigitalSignatureRegistryKey);
                if (a == null)
                {
                    return false;
                }
                return Convert.ToBoolean(a);
            }
            set
            {
                Register.SetValue(DigitalSignatureRegistryKey, value);
            }
        }

        public bool DefaultSignatureVisible
        {
            get
            {
                object a = Register.GetValue(DefaultSignatureVisibleRegistryKey);
                if (a == null)
                {
                    return false;
                }
                return Convert.ToBoolean(a);
            }
            set
            {
                Register.SetValue(DefaultSignatureVisibleRegistryKey, value);
            }
        }

        public bool DefaultMandate
        {
            get
            {
                object a = Register.GetValue(DefaultMandateRegistryKey);
                if (a == null)
                {
                    return false;
                }
                return Convert.ToBoolean(a);
            }
            set
            {
                Register.SetValue(DefaultMandateRegistryKey, value);
            }
        }

        public bool DefaultMandateVisible
        {
            get
            {
                object v = Register.GetValue(DefaultMandateVisibleRegistryKey);
                if (v == null)
                {
                    return false;
                }
                return Convert.ToBoolean(v);
            }
            set
            {
                Register.SetValue(DefaultMandateVisibleRegistryKey, value);
            }
        }

        public string DefaultRoute
        {
            get
            {
                object value = Register.GetValue(DefaultRouteRegistryKey);
                if (value == null)
                {
                    // This route is used when none is configured.
                    return "flow-announcement";
                }
                return (string)value;
            }
            set
            {
                Register.SetValue(DefaultRouteRegistryKey, value);
            }
        }

        public bool DefaultRouteVisible
        {
            get
            {
                object value = Register.GetValue(DefaultRouteVisibleRegistryKey);
                if (value == null)
                {
                    return false;
                }
                return Convert.ToBoolean(value);
            }
            set
            {
                Register.SetValue(DefaultRouteVisibleRegistryKey, value);
            }
        }

        public MailType AvailableMailTypes
        {
            get
            {
                object name = Register.GetValue(AvailableMailTypesRegistryKey);
                if (name == null)
                {
                    // A missing setting enables only AM, and Enum.Parse throws on a stored name
                    // that is not a MailType member.
                    return MailType.AM;
                }
                return (MailType)Enum.Parse(typeof(MailType), name.ToString());
            }
            set
            {
                Register.SetValue(AvailableMailTypesRegistryKey, value.ToString());
            }
        }

        public bool TwoFactorAuth
        {
            get
            {
                object a = Register.GetValue(TwoFactorAuthRegistryKey);
                if (a == null)
                {
                    return false;
                }
                return Convert.ToBoolean(a);
            }
            set
            {
                Register.SetValue(TwoFactorAuthRegistryKey, value);
            }
        }

        public string TwoFactorAuthStandardCountryCode
        {
            get
            {
                object value = Register.GetValue(TwoFactorAuthStandardCountryCodeRegistryKey);
                if (value == null)
                {
                    return string.Empty;
                }
                return (string)value;
            }
            set
            {
                Register.SetValue(TwoFactorAuthStandardCountryCodeRegistryKey, value);
            }
        }

        public string LargeFileUploadToken
        {
            get
            {
                object value = Register.GetValue(LargeFileUploadTokenRegistryKey);
                if (value == null)
                {
                    return string.Empty;
                }
                return (string)value;
            }
            set
            {
                Register.SetValue(LargeFileUploadTokenRegistryKey, value);
            }
        }

        public Account DefaultSendAddress
        {
            get
            {
                object address = Register.GetValue(DefaultSendAddressRegistryKey);
                if (address == null)
                {
                    return null;
                }

                // The stored value is an account display name, used as the key into the session's
                // Accounts collection.
                return Globals.ThisAddIn.Application.Session.Accounts[address.ToString()];
            }
            set 
            {
                // Null is stored as an empty string rather than by deleting the value, so
                // afterwards the getter sees a non-null value and performs the lookup.
                string s = value != null ? value.DisplayName : string.Empty;
                Register.SetValue(DefaultSendAddressRegistryKey, s);
            }
        }

        public bool DefaultUploadVisible
        {
            get
            {
                object v = Register.GetValue(DefaultUploadVisibleRegistryKey);
                if (v == null)
                {
                    return false;
                }
                return Convert.ToBoolean(v);
            }
            set
            {
                Register.SetValue(DefaultUploadVisibleRegistryKey, value);
            }
        }

        /// <summary>
        /// Secondary sqrv2 server for SecureMail.
        /// </summary>
        public string SecureMailServerName
        {
            get
            {
                object value = Register.GetValue(SecureMailServerRegistryKey);
                if (value == null)
                {
                    return string.Empty;
                }
                return (string)value;
            }
            set
            {
                Register.SetValue(SecureMailServerRegistryKey, value);
            }
        }

        /// <summary>
        /// The secure mail origin token to use when using SecureMail
        /// </summary>        
        public string SecureMailToken
        {
            get
            {
                object value = Register.GetValue(SecureMailTokenRegistryKey);
                if (value == null)
                {
                    return string.Empty;
                }
                return (string)value;
            }
            set
            {
                Register.SetValue(SecureMailTokenRegistryKey, value);
            }
        }

        public List<string> VisibleRoutes
        {
            get
            {
                object value = Register.GetValue(VisibleRoutesRegistryKey);
                if (value == null)
                {
                    return new List<string>();
                }
                // The value is split on ';' like the large-file ids, but only a missing value
                // yields an empty list; a stored empty string gives one empty entry.
                return ((string)value).Split(';').ToList();
            }
            set
            {
                // The route names are joined with ';', so they must not contain it.
                var list = string.Join(";", value);
                Register.SetValue(VisibleRoutesRegistryKey, list);                
            }
        }
        

        public CultureInfo PluginCulture
        {
            get
            {
                // Any failure, such as a stored name that GetCultureInfo does not recognise, falls
                // back to the Windows UI culture. A specific culture is reduced to its neutral
                // parent, so nl-NL becomes nl.
                try
                {
                    object value = Register.GetValue(LanguageRegistryKey);
                    if (value == null)
                    {
                        // The .NET thread CurrentUICulture property is retrieved from the Windows language setting
                        return CultureInfo.CurrentUICulture.IsNeutralCulture ? CultureInfo.CurrentUICulture : CultureInfo.CurrentUICulture.Parent;
                    }
                    else
                    {
                        return CultureInfo.GetCultureInfo(value.ToString());
                    }
                }
                catch
                {
                    return CultureInfo.CurrentUICulture.IsNeutralCulture ? CultureInfo.CurrentUICulture : CultureInfo.CurrentUICulture.Parent;
                }
            }
            set
            {
                // This stores the culture name, for example "nl", which GetCultureInfo reads back.
                // Resources.Culture changes only when SetupLanguage is called.
                Register.SetValue(LanguageRegistryKey, value.Name);
            }
        }

        public long MaxSizeOfAttachmentsInMb
        {
            get
            {
                // A long is stored as a string value and parsed back by Convert.ToInt64; a missing
                // value means 5.
                object v = Register.GetValue(MaxSizeOfAttachmentsRegistryKey);
                if (v == null)
                {
                    return 5;
                }
                return Convert.ToInt64(v);
            }
            set
            {
                Register.SetValue(MaxSizeOfAttachmentsRegistryKey, value);
            }
        }

        public bool SetupCompleted
        {
            get
            {
                // PrimaryServerName gives no null for a missing value, so this is true whenever a
                // primary server is stored or CustomerName plus Domain is non-empty.
                return PrimaryServerName != null && PrimaryServerName.Length > 0;
            }            
        }

        public string Domain
        {
            get
            {
                object value = Register.GetValue(DomainRegistryKey);
                if (value == null)
                {
                    return string.Empty;
                }
                return (string)value;
            }
        }

        /// <summary>
        /// Indicates whether this plugin should  check on "esendex" in the to/cc/bcc-recipient when no attachment is present.
        /// </summary>        
        public bool CanSendMailWithAttachmentRequired
        {
            get
            {
                object value = Register.GetValue(AttachmentRequiredRegistryKey);
                // An empty string counts as a missing value here, since Convert.ToBoolean would
                // throw on it.
                if (value == null || value.Equals(string.Empty))
                {
                    return false;
                }
                return Convert.ToBoolean(value);
            }
            set
            {
                Register.SetValue(AttachmentRequiredRegistryKey, value);
            }
        }

        /// <summary>
        /// Indicates whether the "missing attachment error" should be suppressed and whether it is okay to send the mail.
        /// Only meaningful if CanSendMailWithAttachmentRequired is false.
        /// </summary>        
        public bool CanSendMailSuppressingMissingAttachmentNotification
        {
            get
            {
                object value = Register.GetValue(NoAttachmentNotificationRegistryKey);
                if (value == null || value.Equals(string.Empty))
                {
                    return false;
                }
                return Convert.ToBoolean(value);
            }
            set
            {
                Register.SetValue(NoAttachmentNotificationRegistryKey, value);
            }
        }

        public bool LoggingIsEnabled
        {
            get
            {
                object value = Register.GetValue(EnableLogRegistryKey);
                if (value == null || value.Equals(string.Empty))
                {
                    return false;
                }
                return Convert.ToBoolean(value);
            }
            set
            {
                Register.SetValue(EnableLogRegistryKey, value);
            }
        }

        public bool AmAvailable
        {
            get
            {
                // MailType.ALL enables both AM and EIDAS, so each availability check accepts ALL
                // or its own member.
                return AvailableMailTypes == MailType.ALL || AvailableMailTypes == MailType.AM;
            }
        }
        
        public IEnumerable<CultureInfo> AvailableCultures
        {
            get;
            // The culture list is set once, in the constructor.
            private set;
        }

        public bool BccRecipientOption
        {
            get
            {
                // NONE enables both the Bcc and the Cc option, while BCC or CC enables only that
                // one.
                return AdditionalRecipient == RecipientOption.NONE ||
                  AdditionalRecipient == RecipientOption.BCC;
            }
        }

        public bool CcRecipientOption
        {
            get
            {
                return AdditionalRecipient == RecipientOption.NONE ||
                    AdditionalRecipient == RecipientOption.CC;
            }
        }

        public bool EidasAvailable
        {
            get
            {
                return AvailableMailTypes == MailType.ALL || AvailableMailTypes == MailType.EIDAS;
            }
        }

        /// <summary>
        /// Call this after setting PluginCulture, since the constructor applies the culture only
        /// once.
        /// </summary>
        public void SetupLanguage()
        {
            Resources.Culture = PluginCulture;
        }
        
        public void RemoveUserProperties(MailItem mailItem)
        {
            try
            {
                if (mailItem != null)
                {
                    // An exception on one property ends the loop and leaves the later ones in
                    // place; the exception is logged, not thrown.
                    foreach (var f in ALL_PROPS)
                    {
                        UserProperty up = mailItem.UserProperties.Find(f);
                        if (up != null)
                        {
                            up.Delete();
                            LogWriter.Log("Deleted user property " + f);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                LogWriter.Log("Error removing user properties of mailItem: " + e.Message + e.StackTrace);
            }
        }

        public void SetHeaders(MailItem mailItem, List<String> properties)
        {
            try
            {
                if (mailItem != null)
                {
                    // Only keys that exist as user properties on the item become headers.
                    // SetHeader handles its own errors, so one bad value does not stop the loop.
                    foreach (var f in properties)
                    {
                        UserProperty up = mailItem.UserProperties.Find(f);
                        if (up != null)
                        {
                            SetHeader(mailItem, f, up.Value);
                            LogWriter.Log("Added header " + f + " with value " + up.Value);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                LogWriter.Log("Error removing user properties of mailItem: " + e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Each neutral culture is tested for a resource set of its own, and the invariant culture
        /// is skipped.
        /// </summary>
        private IEnumerable<CultureInfo> FindAvailableCultures()
        {
            CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.NeutralCultures);

            foreach (CultureInfo culture in cultures)
            {
                if (CultureInfo.InvariantCulture.Equals(culture))
                {
                    continue;
                }

                System.Resources.ResourceSet resourceSet = null;
                try
                {
                    // With createIfNotExists true, the satellite resources load if present;
                    // tryParents false stops the lookup falling back to the neutral resources, so
                    // null means that culture has no resources of its own. Any exception is
                    // treated as unavailable.
                    resourceSet = Resources.ResourceManager.GetResourceSet(culture, true, false);
                }
                catch
                {                    
                }

                if (resourceSet != null)
                {
                    yield return culture;
                }

                resourceSet = null;
            }

            yield break;
        }

        private string[] GetNameAndDomain(string name)
        {
            string[] value = new string[2] { string.Empty, string.Empty };
            if (!string.IsNullOrWhiteSpace(name) && name.IndexOf('.') != -1)
            {
                value[0] = name.Substring(0, name.IndexOf('.'));
                value[1] = name.Substring(name.IndexOf('.'));
            }
            else if (!string.IsNullOrWhiteSpace(name))
            {
                value[0] = name;
                value[1] = Resources.DomainNL; //NL seems most plausible, since XMail version 1 is still in use
            }

            return value;
        }
    }
}
