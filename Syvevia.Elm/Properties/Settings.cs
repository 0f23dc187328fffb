/*
 * Holds the per-user settings, each a string or bool property read and written through the
 * ApplicationSettingsBase indexer under its own name. Each property takes its default from its
 * DefaultSettingValue attribute. One shared instance, Default, serves callers such as the internet
 * connection page, which reads and writes the proxy values through it. The constructor hooks
 * saving so that every value is written out explicitly, including those still at their default.
 */
using System.Configuration;

namespace Syvevia.Elm.Properties
{
    /// <summary>
    /// The user's settings: folders, first start, endpoint, personal data and proxy.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Wrapped by Synchronized so that access to the one shared instance goes through a lock.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public Settings()
        {
            // Mono's settings provider writes a value still at its default as empty text; each
            // value is set again before saving, so it is written as it is.
            SettingsSaving += (sender, e) =>
            {
                foreach (SettingsPropertyValue value in PropertyValues)
                {
                    // Assigning each value to itself marks it as changed and no longer taken from
                    // the default, so the provider writes its actual text.
                    value.PropertyValue = value.PropertyValue;
                }
            };
        }

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The indexer key must equal the property name, since the base class finds the setting by
        /// that name; the empty default makes the getter return an empty string on a fresh profile.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ArchiveFolder
        {
            get { return (string)this["ArchiveFolder"]; }
            set { this["ArchiveFolder"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ReportFolder
        {
            get { return (string)this["ReportFolder"]; }
            set { this["ReportFolder"] = value; }
        }

        /// <summary>
        /// The default text "True" converts to the bool true, so a fresh profile counts as a first
        /// start.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool FirstStart
        {
            get { return (bool)this["FirstStart"]; }
            set { this["FirstStart"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Test")]
        public string EndpointType
        {
            get { return (string)this["EndpointType"]; }
            set { this["EndpointType"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string UserName
        {
            get { return (string)this["UserName"]; }
            set { this["UserName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string UserPhone
        {
            get { return (string)this["UserPhone"]; }
            set { this["UserPhone"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string UserMail
        {
            get { return (string)this["UserMail"]; }
            set { this["UserMail"] = value; }
        }

        /// <summary>
        /// Defaults to true, so on a fresh profile the internet connection page checks the system
        /// proxy box and disables the own proxy fields.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ProxyUseIeSettings
        {
            get { return (bool)this["ProxyUseIeSettings"]; }
            set { this["ProxyUseIeSettings"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProxyServer
        {
            get { return (string)this["ProxyServer"]; }
            set { this["ProxyServer"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProxyUserName
        {
            get { return (string)this["ProxyUserName"]; }
            set { this["ProxyUserName"] = value; }
        }

        /// <summary>
        /// Filled from the password box of the internet connection page, even when the system proxy
        /// is in use.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProxyUserPassword
        {
            get { return (string)this["ProxyUserPassword"]; }
            set { this["ProxyUserPassword"] = value; }
        }
    }
}
