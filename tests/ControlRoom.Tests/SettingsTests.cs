using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ControlRoom.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void PreferencesSaveKeepsEverySettingForTheNextStart()
        {
            // The settings class is internal to the program: reached through its Default.
            ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(MainForm).Assembly
                .GetType("ControlRoom.Properties.Settings").GetProperty("Default").GetValue(null);
            // A first start: no user.config yet, every setting at its default.
            File.Delete(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath);
            settings.Reload();
            MainForm form = Ui.OpenMainForm();
            PreferencesWindow preferences = new PreferencesWindow(form);
            Ui.Field<TextBox>(preferences, "textBox_TransferDelay").Text = "80";

            Ui.Call(preferences, "button_OK_Click", preferences, EventArgs.Empty);
            // The next start reads what was saved.
            settings.Reload();

            Assert.Equal(80, settings["CMLTransferDelay"]);
            Assert.Equal("255.255.255.255", settings["IpSearchAddress"]);
            form.Hide();
        }
    }
}
