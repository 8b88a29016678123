using System.Configuration;

namespace ControlRoom.Properties
{
    /// <summary>
    /// The user's settings, kept between runs.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Mono writes a setting that still holds its default as blank, so each setting is
        /// assigned its own value (its default or what was set) before it is written.
        /// </summary>
        public override void Save()
        {
            foreach (SettingsProperty p in Properties)
            {
                this[p.Name] = this[p.Name];
            }
            base.Save();
        }

        /// <summary>The recent documents list of the application menu.</summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string RecentDocs
        {
            get { return (string)this["RecentDocs"]; }
            set { this["RecentDocs"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool RawMode
        {
            get { return (bool)this["RawMode"]; }
            set { this["RawMode"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ShowOverwriteWarning
        {
            get { return (bool)this["ShowOverwriteWarning"]; }
            set { this["ShowOverwriteWarning"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool VerifyParameters
        {
            get { return (bool)this["VerifyParameters"]; }
            set { this["VerifyParameters"] = value; }
        }

        /// <summary>Milliseconds between the lines sent to the motor.</summary>
        [UserScopedSetting, DefaultSettingValue("50")]
        public int CMLTransferDelay
        {
            get { return (int)this["CMLTransferDelay"]; }
            set { this["CMLTransferDelay"] = value; }
        }

        /// <summary>The address the motor IP search sends its discovery request to.</summary>
        [UserScopedSetting, DefaultSettingValue("255.255.255.255")]
        public string IpSearchAddress
        {
            get { return (string)this["IpSearchAddress"]; }
            set { this["IpSearchAddress"] = value; }
        }
    }
}
