/*
 * A dialog that edits player settings stored through Globals.player, which must be set before the
 * window is created. The constructor loads each setting into a checkbox, text box or slider,
 * falling back to a default when the setting is missing. Button_Click_1 writes every control back
 * and closes, and Button_Click closes without saving. defaultButton_Click resets the controls to
 * the same defaults the constructor uses, but nothing is stored until Button_Click_1 runs. On/off
 * settings are stored as the integers 1 and 0.
 */
using System.Windows;
using System.Windows.Controls;


namespace SMPlayer
{
    /// <summary>
    /// Settings
    /// </summary>
    public partial class Settings : Window
    {
        public Settings()
        {
            this.InitializeComponent();

            // A box is checked only when the stored value is exactly 1, so any other number counts
            // as off.
            this.check1.IsChecked = Globals.player.getSettingInt("MirrorVert", 0) == 1;
            this.check2.IsChecked = Globals.player.getSettingInt("MirrorHor", 0) == 1;
            this.check3.IsChecked = Globals.player.getSettingInt("BlackBanner", 0) == 1;
            this.check4.IsChecked = Globals.player.getSettingInt("ShowChanName", 0) == 1;
            this.check5.IsChecked = Globals.player.getSettingInt("ShowTextLogo", 0) == 1;
            this.check55.IsChecked = Globals.player.getSettingInt("StereoDownmix", 1) == 1;
            this.edit5.Text = Globals.player.getSettingStr("TextLogo", "");
            this.check6.IsChecked = Globals.player.getSettingInt("startAlive", 1) == 1;
            this.check7.IsChecked = Globals.player.getSettingInt("EnableLatencyControl", 1) == 1;
            this.check8.IsChecked = Globals.player.getSettingInt("AUTOJITTER", 0) == 1;

            this.edit9.Text  = Globals.player.getSettingStr("NETWORK_JITTER", "5");
            this.edit10.Text = Globals.player.getSettingStr("NETWORK_JITTER2", "5");

            this.slide11.Value = Globals.player.getSettingInt("AV_SyncAdjustMs", 0);

            // The logo text box is usable only while its checkbox is checked, and the same rule is
            // reapplied after a reset and on each click of the checkbox.
            edit5.IsEnabled = check5.IsChecked == true;
        }

        /// <summary>
        /// Runs once the window handle exists, which is when the helpers can change the window's
        /// title-bar buttons.
        /// </summary>
        protected override void OnSourceInitialized(System.EventArgs e)
        {
            WpfWindowHelper.HideSysMenu(this);
            WpfWindowHelper.HideMinimizeAndMaximizeBoxes(this);
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The small threshold leaves zero without a sign, while negative values carry their
            // own minus. For example, 12.4 shows as "+12 ms", -7 shows as "-7 ms" and 0 shows as
            // "0 ms".
            string sign = e.NewValue > 0.0000000001 ? "+" : "";
            txtSliderValue.Text = sign + System.Math.Round(e.NewValue).ToString() + " ms";
        }

        /// <summary>
        /// Closes without saving, so any edits made in the controls are discarded.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Globals.player.setSettingInt("MirrorVert",   this.check1.IsChecked == true ? 1 : 0);
            Globals.player.setSettingInt("MirrorHor",    this.check2.IsChecked == true ? 1 : 0);
            Globals.player.setSettingInt("BlackBanner",  this.check3.IsChecked == true ? 1 : 0);
            Globals.player.setSettingInt("ShowChanName", this.check4.IsChecked == true ? 1 : 0);
            Globals.player.setSettingInt("ShowTextLogo", this.check5.IsChecked == true ? 1 : 0);
            // The logo text is saved even when the logo checkbox is off, so it is kept for later
            // use.
            Globals.player.setSetting("TextLogo", this.edit5.Text);

            Globals.player.setSettingInt("StereoDownmix", this.check55.IsChecked == true ? 1 : 0);
            Globals.player.setSettingInt("startAlive", this.check6.IsChecked == true ? 1 : 0);
            Globals.player.setSettingInt("EnableLatencyControl", this.check7.IsChecked == true ? 1 : 0);

            Globals.player.setSettingInt("AUTOJITTER", this.check8.IsChecked == true ? 1 : 0);
            // Both jitter fields are stored as the raw text typed in, with no number check here.
            Globals.player.setSetting("NETWORK_JITTER", this.edit9.Text);
            Globals.player.setSetting("NETWORK_JITTER2", this.edit10.Text);

            // The slider value is rounded to whole milliseconds, so 12.6 is stored as 13.
            Globals.player.setSettingInt("AV_SyncAdjustMs", (int)System.Math.Round(this.slide11.Value));

            this.Close();
        }

        /// <summary>
        /// Only changes the controls, using the same defaults the constructor falls back to.
        /// Closing with Button_Click afterwards leaves the stored settings unchanged.
        /// </summary>
        private void defaultButton_Click(object sender, RoutedEventArgs e)
        {
            this.check1.IsChecked = false;
            this.check2.IsChecked = false;
            this.check3.IsChecked = false;
            this.check4.IsChecked = false;
            this.check5.IsChecked = false;
            this.edit5.Text = "";
            this.check55.IsChecked = true;
            this.check6.IsChecked = true;
            this.check7.IsChecked = true;
            this.check8.IsChecked = false;
            this.edit9.Text  = "5";
            this.edit10.Text = "5";
            this.slide11.Value = 0;

            edit5.IsEnabled = check5.IsChecked == true;
        }

        private void check5_Click(object sender, RoutedEventArgs e)
        {
            edit5.IsEnabled = check5.IsChecked == true;
        }
    }
}
