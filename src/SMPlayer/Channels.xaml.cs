/*
 * Runs the channel-list dialog: each button makes one call on Globals.player and then rebuilds the
 * list with LoadList, passing the index where the changed channel should now sit. The ListBox is
 * the dialog's only state, and LoadList clamps the wanted index into range.
 */
using System;
using System.Windows;


namespace SMPlayer
{
    /// <summary>
    /// Lists the channels and changes them through the player. The list is read again after each
    /// change, and a button that needs a channel does nothing while none is selected.
    /// </summary>
    public partial class Channels : Window
    {
        public Channels()
        {
            this.InitializeComponent();

            // With -1 nothing is selected; on an empty list LoadList's clamp also gives -1.
            LoadList(-1);
        }

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            // Both helpers need the window handle, which first exists here and not in the
            // constructor.
            WpfWindowHelper.HideSysMenu(this);
            WpfWindowHelper.HideMinimizeAndMaximizeBoxes(this);
        }

        private void LoadList(int select)
        {
            int chCount = Globals.player.getChannelCount();
            lstChannels.Items.Clear();
            for (int n = 0; n < chCount; n++)
            {
                // Field 0 of the divider-joined channel string is the name; the other fields are
                // not shown.
                string[] items = Globals.player.getChannelNumberStr(n).Split(Globals.divider, StringSplitOptions.None);
                lstChannels.Items.Add(items[0]);
            }
            // Clamps to the last row: after deleting row 2 of three channels, 2 becomes 1.
            lstChannels.SelectedIndex = select < chCount ? select : chCount - 1;
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            EditChannel ec = new EditChannel(-1);
            ec.ShowDialog();
            // Keeps the row that was selected before the dialog opened.
            LoadList(lstChannels.SelectedIndex);
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            int sel = lstChannels.SelectedIndex;
            if (sel < 0) return;
            EditChannel ec = new EditChannel(sel);
            ec.ShowDialog();
            LoadList(sel);
        }

        private void btnDuplicate_Click(object sender, RoutedEventArgs e)
        {
            int sel = lstChannels.SelectedIndex;
            if (sel < 0) return;
            Globals.player.duplicateChannelNumber(sel);
            // The copy sits just after the original: duplicating row 0 of News, Sport gives News,
            // News, Sport.
            LoadList(sel + 1);
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            int sel = lstChannels.SelectedIndex;
            if (sel < 0) return;
            Globals.player.deleteChannelNumber(sel);
            LoadList(sel);
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            int sel = lstChannels.SelectedIndex;
            // Row 0 cannot move up, and -1 (nothing selected) fails the same test.
            if (sel < 1) return;
            Globals.player.swapChannels(sel, sel - 1);
            LoadList(sel - 1);
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            int sel = lstChannels.SelectedIndex;
            if (sel < 0 || sel >= lstChannels.Items.Count - 1) return;
            Globals.player.swapChannels(sel, sel + 1);
            // The selection follows the moved channel.
            LoadList(sel + 1);
        }

        private void btnRevert_Click(object sender, RoutedEventArgs e)
        {
            Globals.player.revertChannelChanges();
            LoadList(-1);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
