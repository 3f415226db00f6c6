using System;
using System.Windows;


namespace SMPlayer
{
    /// <summary>
    /// Creates a channel (no is -1) or edits channel no. Only the name and the stream's address are
    /// shown; every other field is saved as it was loaded.
    /// </summary>
    public partial class EditChannel : Window
    {
        private int no;
        // The fields in getChannelNumberStr's order: name, selected flag, mode, s1, s2, s23, s3,
        // s4, s5, s6, s7, colorstd8.
        private string[] fields = { "", "0", "0", "", "", "", "", "", "", "", "", "0" };

        public EditChannel(int no)
        {
            this.InitializeComponent();

            this.no = no;
            if (no >= 0)
                fields = Globals.player.getChannelNumberStr(no).Split(Globals.divider, StringSplitOptions.None);

            this.edit0.Text = fields[0];
            this.edit1.Text = fields[3];
        }

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            WpfWindowHelper.HideSysMenu(this);
            WpfWindowHelper.HideMinimizeAndMaximizeBoxes(this);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            int mode = Convert.ToInt32(fields[2]);
            int colorstd8 = Convert.ToInt32(fields[11]);

            if (no == -1)
                Globals.player.addChannel(this.edit0.Text, mode, this.edit1.Text, fields[4], fields[5], fields[6], fields[7], fields[8], fields[9], fields[10], colorstd8);
            else
                Globals.player.editChannelNumber(no, this.edit0.Text, mode, this.edit1.Text, fields[4], fields[5], fields[6], fields[7], fields[8], fields[9], fields[10], colorstd8);

            this.Close();
        }
    }
}
