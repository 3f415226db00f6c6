using System.Windows;


namespace SMPlayer
{
    /// <summary>
    /// Asks for a session ID. OK leaves it in Globals.sessionID; Cancel leaves "" there, and the
    /// caller then opens nothing.
    /// </summary>
    public partial class OpenSession : Window
    {
        public OpenSession()
        {
            this.InitializeComponent();

            this.edit0.Text = Globals.sessionID;
        }

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            WpfWindowHelper.HideSysMenu(this);
            WpfWindowHelper.HideMinimizeAndMaximizeBoxes(this);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Globals.sessionID = "";
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Globals.sessionID = this.edit0.Text;
            this.Close();
        }
    }
}
