/*
 * Hosts the player's main window: it builds the channel menu, starts the native decoder through
 * Globals.player, and shows decoded frames in a shared bitmap. Frames arrive through CUI, whose
 * callbacks may run off the UI thread, so they marshal pixel copies onto it and alternate between
 * two pixel arrays using the frameOutInProgress counter. A thread-pool timer polls the player
 * every five seconds for pending URL or session requests, metadata, status and channel text, and
 * refreshes the grid and labels through the dispatcher. The layout switches among portrait (0),
 * landscape (1) and full screen (2), held in isFullScreen and driven by size changes,
 * double-clicks and keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Diagnostics;
using System.Net;
using System.IO;


namespace SMPlayer
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Bitmap shown by both imgVideo and imgVideoFull; setSplash and winSetupWH replace it, and
        /// winFrameOut writes into it.
        /// </summary>
        public WriteableBitmap	imgBuffer;
        public Int32Rect		imgRect;
        double plrH, plrW;
        DependencyObject plrParent = null;
        CSharpInterface localUI;
        /// <summary>
        /// Two frame arrays of ww*hh ints, one Bgra32 pixel each, handed to the library in
        /// winSetupWH; winFrameOut copies them into imgBuffer in turn.
        /// </summary>
        public int[] pData1, pData2;
        public TextWriter tw;
        public BitmapImage splashImagePng;
        public List<UIElement> allControls;
        public List<UIElement> lsControls;
        Brush backColor;
        /// <summary>
        /// Held in a field so the timer stays referenced for the window's lifetime; an unreferenced
        /// System.Threading.Timer can be collected and stop firing.
        /// </summary>
        Timer uiTimer;
        /// <summary>
        /// 0 is the framed portrait layout with all controls, 1 is landscape showing only
        /// lsControls, and 2 is borderless maximised full screen.
        /// </summary>
        public int isFullScreen = 0;
        public int ww = 1280, hh = 720;
        public int splash_w = 1280, splash_h = 720;
        /// <summary>
        /// Cycles from 0 to 3. Odd values mean a frame copy is running on the UI thread (1 for
        /// pData1, 3 for pData2), and even values mean idle.
        /// </summary>
        public int frameOutInProgress = 0;
        /// <summary>
        /// 0 while playing. Stop sets it to 1, and it stays there until the timer shows the splash
        /// and bumps it to 2. Any nonzero value makes layout changes redraw the splash; the
        /// starting value of 2 counts as splash already shown.
        /// </summary>
        int isStopped = 2;
        public int timerCounter = 0;
        /// <summary>
        /// Timer ticks since the last mouse move; in landscape the buttons hide on the second and
        /// third tick.
        /// </summary>
        public int hideButtons = 0;

        public MainWindow()
        {
            InitializeComponent();

			// Every control that full screen and landscape collapse and portrait restores.
			allControls = new List<UIElement> {txtStatus, imgVideo, txtStatusChannel, btnFullScreen, txtSessionID, btnGo, metaGrid, channelsMenu, btnSettings, stopButton, aboutBottomText, volumeIndicator, videoTextFull, videoTextSmall, logoTextFull, logoTextSmall
			};
			lsControls = new List<UIElement> { channelsMenu, btnSettings, stopButton };
			backColor = Background;
			volumeIndicator.Value = 0;
			
			// The splash size comes from the image; setSplash draws it only when it matches the
			// current frame size ww x hh, which is 1280x720 at start.
			splashImagePng = new BitmapImage(new Uri("pack://application:,,,/Img/chroma2k35.png"));
            splash_w = splashImagePng.PixelWidth; splash_h = splashImagePng.PixelHeight;
            setSplash(false);

			// The callback object is registered before initDecoder starts the decoder, so frame
			// and size callbacks have a window to reach.
			localUI = new CUI(this);
            Globals.player.setUI(localUI);
            initDecoder();

            txtSessionID.Text = Globals.player.getSettingStr("LastSessionID", "");

			// First tick after 2 s, then every 5 s; the window is passed as state because
			// timerFunc is static.
			uiTimer = new Timer(timerFunc, this, 2000, 5000);

            LoadChannels();

            
			aboutBottomText.Content = Globals.versionFull;
        }

        /// <summary>
        /// Copies the splash image into a fresh Bgra32 bitmap at 4 bytes per pixel (stride
        /// splash_w*4) and shows it in both image controls. When the image size differs from ww x
        /// hh, nothing changes and the last frame stays.
        /// </summary>
        public void setSplash(bool isFull)
        {

            if (splash_w == ww && splash_h == hh)
            {
				byte[] pixels = new byte[splash_w * splash_h * 4];
				imgBuffer = new WriteableBitmap(splash_w, splash_h, 96, 96, PixelFormats.Bgra32, null); // 32bit pixel movie format
				imgVideoFull.Source = imgBuffer; imgVideo.Source = imgBuffer;
				splashImagePng.CopyPixels(pixels, splash_w * 4, 0);
				imgRect = new Int32Rect(0, 0, splash_w, splash_h);
				ww = splash_w; hh = splash_h;
				imgBuffer.WritePixels(imgRect, pixels, splash_w * 4, 0);
			}

            
		}

        /// <summary>
        /// Rebuilds the channel context menu from scratch: one item per channel, then a separator,
        /// a Create Channel item (-1) and an Open session item (-2). With 3 channels the loop runs
        /// n = 0 to 4. Each channel string splits on Globals.divider into a name and a selected
        /// flag of "1". In session mode no channel is checked and the session item is.
        /// </summary>
        public void LoadChannels()
        {
            int chCount = Globals.player.getChannelCount();
            channelsMenu.ContextMenu.Items.Clear();
            String str;
            String[] items;
            bool selCh = false;
            
            for (int n = 0; n <= chCount+1; n++)
            {
                MenuItem item = new MenuItem();
                if (n < chCount)
                {
                    str = Globals.player.getChannelNumberStr(n);
                    items = str.Split(Globals.divider, StringSplitOptions.None);
                    selCh = (items[1] == "1");
                    if (Globals.isSessionMode) selCh = false;
                    item.Header = items[0];
                    item.CommandParameter = n;
                }
                else if (n == chCount)
                {
                    item.Header = "Create Channel";
                    item.CommandParameter = -1;
                    selCh = false;
                }
                else if (n == chCount + 1)
                {
                    item.Header = "Open session by ID";
                    item.CommandParameter = -2;
                    selCh = Globals.isSessionMode;
                }
                item.Click += new RoutedEventHandler(ChannelPicked);
                item.IsChecked = selCh;
                if (n == chCount)
                {
                    channelsMenu.ContextMenu.Items.Add(new Separator());
                }
                channelsMenu.ContextMenu.Items.Add(item);
            }
        }

        /// <summary>
        /// Dispatches on the item's CommandParameter. -1 opens the channel editor, -2 asks for a
        /// session ID and starts it through btnGo_Click if one is entered, and any other value
        /// selects and restarts that channel. The menu is reloaded afterwards so the check marks
        /// follow the new state.
        /// </summary>
        public void ChannelPicked(object sender, RoutedEventArgs e)
        {
            int sel = Convert.ToInt32(((MenuItem)sender).CommandParameter.ToString());

            if (sel == -1)
            {
                EditChannel ec = new EditChannel(sel);
                ec.ShowDialog();
            }
            else if (sel == -2)
            {
                // Globals.sessionID carries the typed ID into the dialog and is read back
                // afterwards; an empty value means nothing is opened.
                Globals.sessionID = txtSessionID.Text;
                OpenSession opSes = new OpenSession();
                opSes.ShowDialog();
                if (Globals.sessionID != "")
                {
                    txtSessionID.Text = Globals.sessionID;
                    btnGo_Click(null, null);
                }
            }
            else
            {
                Globals.isSessionMode = false;
                Globals.player.selectChannelNumberOp(sel);
                Globals.player.restartChannel();
                isStopped = 0;
            }
            LoadChannels();
        }


        /// <summary>
        /// Runs on a thread-pool thread, so player queries happen here and every control change
        /// goes through Dispatcher.Invoke, which blocks until the UI thread has applied it.
        /// </summary>
        static void timerFunc(object o)
        {
            MainWindow mw = (MainWindow)o;

			mw.timerCounter++;
			//check setup
			int check = Globals.player.checkSetShared("");
            // A pending URL request or a shared-setup result of 2 triggers an HTTP request. Once
            // the request reports 2, its URL is normalised into the session ID, saved, and
            // playback restarts in session mode (channel -2).
            if (Globals.urlRequested || check == 2)
            {
                Globals.urlRequested = false;
				if (check != 2)
					Globals.player.setupURL(Globals.urlRequest);
				int chk = Globals.player.checkHttpRequest();
                if (chk == 2)
                {
                    String url = Globals.player.getURL();
                    url = Globals.player.setupSessionIDStr(url);
                    mw.Dispatcher.Invoke(new Action(() =>
                    {
                        mw.txtSessionID.Text = url;
                        Globals.player.setSetting("LastSessionID", url);
                        Globals.player.selectChannelNumberOp(-2);
                        Globals.player.restartChannel();
                        mw.isStopped = 0;
                    }));
                }
            }

            // A 4095-character buffer is passed to the library for each metadata call; field 3 is
            // the text shown as the channel status and the video label.
            String str = new String(' ', 4095);
            string str1 = Globals.player.getMetaText2(1, str, 4095);
            string str2 = Globals.player.getMetaText2(2, str, 4095);
            string str3 = Globals.player.getMetaText2(3, str, 4095);
            string str4 = Globals.player.getStatusText(0);
            string[] items1 = str1.Split(Globals.divider, StringSplitOptions.None);
            string[] items2 = str2.Split(Globals.divider, StringSplitOptions.None);

            mw.Dispatcher.Invoke(new Action(() =>
            {
                // The grid's TextBoxes are filled in child order, the first half from items1 and
                // the rest from items2; with 8 children, boxes 0-3 take items1[0..3] and boxes 4-7
                // take items2[0..3]. An even box starting with '1' or '2' drops that digit and
                // colours the next box black or red, so "2Error" then "x" shows "Error" and a red
                // "x". Other boxes keep their previous colour.
                IEnumerator controls = mw.metaGrid.Children.GetEnumerator();
                int n = 0;
                int cols = mw.metaGrid.Children.Count;
                int col = -1;
                while (controls.MoveNext())
                {
                    String text1;
                    TextBox tb = (TextBox)controls.Current;

                    if (col == 1) tb.Foreground = Brushes.Black;
                    else if (col == 2) tb.Foreground = Brushes.Red;

                    text1 = n < cols / 2 ? items1[n] : items2[n - cols / 2];
                    if (n % 2 == 0 && text1.Length > 0)
                    {
                        col = text1[0] == '1' ? 1 : text1[0] == '2' ? 2 : -1;
                        text1 = text1.Substring(1);
                    }
                    else col = -1;

                    tb.Text = text1;
                    n++;
                }

                mw.txtStatusChannel.Content = str3;
                mw.txtStatus.Text = str4;

                mw.updateLogoText(str3);

				// Ticks 1, 21, 41 and so on (about every 100 s) fetch the public IPv4 address from
				// a web echo service and pass it to the player; a WebException reports "no
				// internet" instead.
				if (mw.timerCounter % 20 == 1)
				{
					try {
						WebRequest request = WebRequest.Create("https://ipv4.icanhazip.com/");

						using (var response = request.GetResponse())
						using (var stream = response.GetResponseStream())
						using (var reader = new StreamReader(stream))
						{
							string ipAddress = reader.ReadToEnd();
							Globals.player.setupPublicIP(ipAddress);
						}
					}
					catch (WebException){
						Globals.player.setupPublicIP("no internet");
					}
				}
                
				// Mouse moves reset hideButtons, so in landscape the lsControls vanish on the
				// second and third tick without movement, and a later move shows them again.
				if (mw.isFullScreen == 1)
				{
					mw.hideButtons++;
					if (mw.hideButtons >= 2 && mw.hideButtons <= 3)
					{ mw.hideLSButtons(); }
				}
                
                // Runs once per stop: it shows the splash, clears the volume meter, and moves
                // isStopped from 1 to 2.
                if (mw.isStopped == 1) {
                    mw.setSplash(mw.isFullScreen != 0);
                    mw.volumeIndicator.Value = 0;
                    mw.isStopped++;
                }
				
				}));
        }

        /// <summary>
        /// Creates a working folder under the roaming application data directory (CreateDirectory
        /// does nothing if it exists). It then starts the decoder with the program folder, that
        /// folder with a trailing backslash, and the current frame size. Finally it loads the label
        /// settings, selects channel 0 and starts playback.
        /// </summary>
        public void initDecoder()
        {
            String appdat = Environment.GetEnvironmentVariable("appdata");
            String tempDat = appdat+"\\Lanrezo\\SMPlayer";
            Directory.CreateDirectory(tempDat);

            Globals.player.initializeDecoder(System.AppDomain.CurrentDomain.BaseDirectory, tempDat + "\\", ww, hh);
            readLabelVars();
            updateLogoText();
            updateLogoVisibility();
            Globals.player.selectChannelNumberOp(0);
            Globals.player.firstStartDecoder();
        }

        /// <summary>
        /// Restarts the decoder with an empty argument and flags the stop, so the next timer tick
        /// shows the splash.
        /// </summary>
        private void stopButton_Click(object sender, RoutedEventArgs e)
        {
            Globals.player.restartDecoder("");
            isStopped = 1;
        }

        private void btnAbout_Click(object sender, RoutedEventArgs e)
        {
            var aboutWindow = new AboutWindow();
            aboutWindow.ShowDialog();
        }

        /// <summary>
        /// Normalises the typed ID through the player, saves it as LastSessionID for the next
        /// start, and switches to session playback (channel -2). isSessionMode is set before
        /// LoadChannels so the session item gets the check mark.
        /// </summary>
        private void btnGo_Click(object sender, RoutedEventArgs e)
        {
            String sID = Globals.player.setupSessionIDStr(txtSessionID.Text);
            txtSessionID.Text = sID;
            Globals.player.setSetting("LastSessionID", sID);
            
            Globals.player.selectChannelNumberOp(-2);
            Globals.player.restartChannel();
            isStopped = 0;
            Globals.isSessionMode = true;
            LoadChannels();
        }

        /// <summary>
        /// Hides every control, shows only the full image on black, and makes the window borderless
        /// and maximised; when nothing plays, the splash is redrawn.
        /// </summary>
        public void toFullScreen()
        {
            isFullScreen = 2;
            WindowStyle = WindowStyle.None;
            WindowState = WindowState.Maximized;
            foreach (UIElement e in allControls)
            { e.Visibility = Visibility.Collapsed; e.Opacity = 1; }
            imgVideoFull.Visibility = Visibility.Visible;
            Background = Brushes.Black;
            if (isStopped != 0)
            {
                setSplash(true);
            }
            updateLogoVisibility();
        }

		public void hideLSButtons()
		{
			foreach (UIElement e in lsControls) { e.Visibility = Visibility.Collapsed; }
		}

		public void showLSButtons()
		{
			// Landscape buttons stay visible but faint, at 35% opacity.
			foreach (UIElement e in lsControls) { e.Visibility = Visibility.Visible; e.Opacity = 0.35; }
		}

		/// <summary>
		/// Keeps the window frame and size and hides all controls except lsControls; size changes
		/// and leaving full screen on a wide window lead here.
		/// </summary>
		public void toLandscape()
		{
			isFullScreen = 1;
			foreach (UIElement e in allControls)
			{ e.Visibility = Visibility.Collapsed; }
			showLSButtons();
			imgVideoFull.Visibility = Visibility.Visible;
            Background = Brushes.Black;
            if (isStopped != 0)
            {
                setSplash(true);
            }
            updateLogoVisibility();
        }

        /// <summary>
        /// Restores the framed normal window, the original background brush, and all controls at
        /// full opacity.
        /// </summary>
        public void toPortrait()
        {
            isFullScreen = 0;
            WindowStyle = WindowStyle.ThreeDBorderWindow;
            WindowState = WindowState.Normal;
            imgVideoFull.Visibility = Visibility.Collapsed;
            Background = backColor;
            foreach (UIElement e in allControls)
            { e.Visibility = Visibility.Visible; e.Opacity = 1; }
            if (isStopped != 0)
                setSplash(false);
            updateLogoVisibility();
        }

        private void btnFullScreen_Click(object sender, RoutedEventArgs e)
        {
            toFullScreen();
        }
		
		private void mainWindow_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
			// Any movement restarts the hide countdown.
			hideButtons = 0;
		    if (isFullScreen == 1)
				showLSButtons();
		}
		
		private void mainWindow_Closed(object sender, EventArgs e)
		{
            // Kills the process as soon as the window closes, ending the timer and any other
            // threads at once.
            Process.GetCurrentProcess().Kill();
         }

		private bool shouldSwitchToLandscape(double w, double h)
		{
			// The window counts as wide when its width exceeds its height by more than 100:
			// 1280x720 gives 560 (landscape), while 800x750 gives 50 (portrait).
			return w - h > 100;
		}

		private void imgVideo_MouseDown(object sender, MouseButtonEventArgs e)
		{
            if (e.ClickCount == 2)
            {
                toFullScreen();
            }
		}

		private void imgVideoFull_MouseDown(object sender, MouseButtonEventArgs e)
		{
            if (e.ClickCount == 2)
            {
                // Leaving full screen goes to portrait first, then to landscape if the window is
                // wide, so the layout matches the window size.
                toPortrait();
                bool portSwitch = shouldSwitchToLandscape(mainWindow.Width, mainWindow.Height);
                if (portSwitch)
                    toLandscape();
            }
		}
		
		private void mainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Only switches between portrait and landscape; full screen (2) stays until a
			// double-click or Escape leaves it.
			bool portSwitch = shouldSwitchToLandscape(e.NewSize.Width, e.NewSize.Height);
			if (portSwitch && isFullScreen == 0)
				toLandscape();
			else if (!portSwitch && isFullScreen == 1)
				toPortrait();
		}

		private void Grid_KeyDown(object sender, KeyEventArgs e)
		{
            // Escape leaves full screen the same way a double-click does; Ctrl+F enters it.
            if (e.Key == Key.Escape)
            {
                toPortrait();
                bool portSwitch = shouldSwitchToLandscape(mainWindow.Width, mainWindow.Height);
                if (portSwitch)
                    toLandscape();
            }
            else if ((e.Key == Key.F) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                toFullScreen();
            }

        }

        private void btnSettings_Click(object sender, RoutedEventArgs e)
        {
            Settings settings = new Settings();
            settings.ShowDialog();
            // The settings dialog can change label options, so they are reread and applied once it
            // closes.
            readLabelVars();
            updateLogoText();
            updateLogoVisibility();
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(@"https://docs.mediaplayer.example/latest/win/mediaplayer_quickstart_win.pdf");
        }

        private void btnSetupchannels_Click(object sender, RoutedEventArgs e)
        {
            Channels Ch = new Channels();
            Ch.ShowDialog();
            LoadChannels();
        }

        /// <summary>
        /// Small labels show in portrait and full labels in landscape and full screen, each only
        /// when enabled in settings.
        /// </summary>
        public void updateLogoVisibility()
        {
            videoTextSmall.Opacity = 0.7;
            logoTextSmall.Opacity = 0.5;
            videoTextFull.Opacity = 0.7;
            logoTextFull.Opacity = 0.5;
            videoTextSmall.Visibility = Globals.videoTextEnabled && isFullScreen == 0 ? Visibility.Visible : Visibility.Collapsed;
            logoTextSmall.Visibility = Globals.logoTextEnabled && isFullScreen == 0 ? Visibility.Visible : Visibility.Collapsed;
            videoTextFull.Visibility = Globals.videoTextEnabled && isFullScreen != 0 ? Visibility.Visible : Visibility.Collapsed;
            logoTextFull.Visibility = Globals.logoTextEnabled && isFullScreen != 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        public void updateLogoText(String str3force = "")
        {
            // An empty argument means the channel text is fetched from metadata field 3; the timer
            // passes the value it already read.
            if (Globals.videoTextEnabled)
            {
                string str3 = str3force;
                if (str3force == "")
                {
                    String str = new String(' ', 4095);
                    str3 = Globals.player.getMetaText2(3, str, 4095);
                }
                videoTextSmall.Text = str3;
                videoTextFull.Text = str3;
            }
            if (Globals.logoTextEnabled)
            {
                logoTextSmall.Text = Globals.logoText;
                logoTextFull.Text = Globals.logoText;
            }

        }

        public void readLabelVars()
        {
            // Loads label settings into Globals; a value of 1 enables a label, and anything else
            // (default 0) disables it.
            Globals.videoTextEnabled = Globals.player.getSettingInt("ShowChanName", 0) == 1;
            Globals.logoTextEnabled = Globals.player.getSettingInt("ShowTextLogo", 0) == 1;
            Globals.logoText = Globals.player.getSettingStr("TextLogo", "");
        }

    }
	

    /// <summary>
    /// Callback object the player library calls for messages, frame size changes and finished
    /// frames; it forwards each one to the window it was built with.
    /// </summary>
    public class CUI : CSharpInterface {

        MainWindow winRef;

        public  CUI(MainWindow pRef) { winRef = pRef; }

        override public void winMsg(string s) {
            MessageBox.Show(s);
        }

        /// <summary>
        /// Does nothing while a copy is running (odd counter), so a frame arriving then is not
        /// shown. Otherwise the UI thread, at ContextIdle priority, bumps the counter to 1 or 3,
        /// copies pData1 or pData2 into imgBuffer (stride ww*4 bytes), updates the volume meter,
        /// then bumps the counter to 2 or 0. From 0 the next frame uses pData1, and from 2 it uses
        /// pData2.
        /// </summary>
        override public void winFrameOut() {
            if ((winRef.frameOutInProgress % 2) == 0) {
                winRef.Dispatcher.Invoke(new Action(() =>
				{
					winRef.frameOutInProgress = (winRef.frameOutInProgress + 1) % 4;
					if (winRef.frameOutInProgress == 1) {
						winRef.imgBuffer.WritePixels(winRef.imgRect, winRef.pData1, winRef.ww * 4, 0);
					} else if (winRef.frameOutInProgress == 3) {
						winRef.imgBuffer.WritePixels(winRef.imgRect, winRef.pData2, winRef.ww * 4, 0);
					}
					if (winRef.isFullScreen != 0)
						winRef.imgVideoFull.Source = winRef.imgBuffer;
					else
						winRef.imgVideo.Source = winRef.imgBuffer;
					winRef.volumeIndicator.Value = Globals.player.getAudioLevel(-1);
					winRef.frameOutInProgress = (winRef.frameOutInProgress + 1) % 4;
				}), System.Windows.Threading.DispatcherPriority.ContextIdle);
            }
        }

        override public int winFrameOutComplete() { int ret;

            // Returns 0 while a copy is running and 1 otherwise.
            if ((winRef.frameOutInProgress % 2) != 0) ret = 0;
            else ret = 1;

            return ret;
        }

        override public void winResetView() {
        }

        /// <summary>
        /// Handles a frame size from the decoder: it allocates both pixel arrays, builds the bitmap
        /// and rectangle on the UI thread, then hands the arrays to the library. For example,
        /// 1280x720 gives two arrays of 921600 ints.
        /// </summary>
        override public void winSetupWH(int w, int h) {
            winRef.ww = w;
            winRef.hh = h;
            winRef.pData1 = new int[w * h];
            winRef.pData2 = new int[w * h];
			winRef.Dispatcher.Invoke(new Action(() => {
				winRef.imgRect = new Int32Rect(0, 0, w, h);
				winRef.imgBuffer = new WriteableBitmap(w, h, 96, 96, PixelFormats.Bgra32, null);
			}));
			SMPlayerLib.setupBuffer2(0, winRef.pData1, winRef.pData2, 1, 1);
        }

        override public SWIGTYPE_p_void winLockFrame(int arg0)  {
            return null;
        }

        override public int winUnLockFrame(SWIGTYPE_p_void arg0, int arg1)  {
            return 0;
        }

    }

}
