/*
 * Shows a dialog with the version and about text, filling four text blocks from one string split
 * on a divider when it initializes. Once the window source exists it hides the system menu and
 * minimize/maximize boxes, and the button closes it.
 */
using System;
using System.Windows;

namespace SMPlayer {

public partial class AboutWindow : Window {
    public AboutWindow() {
        InitializeComponent();
    }

    protected override void OnSourceInitialized(System.EventArgs e) {
        WpfWindowHelper.HideSysMenu(this);
        WpfWindowHelper.HideMinimizeAndMaximizeBoxes(this);
    }

    private void Button_Click(object sender, RoutedEventArgs e) {
        this.Close();
    }

    private void AboutWindow1_Initialized(object sender, EventArgs e) {
        // Retorna o texto do about, quebrando em 4 partes
        string about = Globals.player.getAboutText();

        // Separator
        string[] aboutTexts = about.Split(Globals.divider13, StringSplitOptions.None);

        // The split must give at least four parts or indexing throws, and any parts after the
        // fourth are ignored.
        about1.Text = aboutTexts[0];
        about2.Text = aboutTexts[1];
        about3.Text = aboutTexts[2];
        about4.Text = aboutTexts[3];

        about0.Text = Globals.versionFull;
    }
}

}
