/*
 * Starts the WPF application by creating the shared player object, handling command-line switches,
 * and then showing the main window. The "--version" or "-version" switch prints version and about
 * text and ends the process. The "-url" switch with a second argument asks the player whether a
 * shared instance exists, then either ends this process or stores the URL in Globals.
 */
using System;
using System.Windows;
using System.Diagnostics;
using System.Runtime.InteropServices;

using Microsoft.Xaml.Behaviors;

namespace SMPlayer
{
    public partial class App : Application
    {
        private App()
        {
            InitializeComponent();
        }

        [DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true)]
        static extern bool FreeConsole();

        protected override void OnStartup(StartupEventArgs e)
        {
            // The player is created before arguments are read because both the version output and
            // checkSetShared call it.
            Globals.player = new CPlayerLib();

            if (e.Args.Length>0)
            {
                if ((e.Args[0] == "--version") || (e.Args[0] == "-version"))
                {
                    Console.WriteLine(Globals.versionFull);
                    Console.WriteLine(Globals.player.getAboutText());
                    // Kill ends the process at once instead of shutting the application down
                    // normally.
                    Process.GetCurrentProcess().Kill();
                    return;
                }

                if ((e.Args.Length >1)&&(e.Args[0] == "-url"))
                {
                    int retVal = Globals.player.checkSetShared(e.Args[1]);
                    if (retVal == 1) //Shared instance exists so kill this one
                    {
                        Process.GetCurrentProcess().Kill();
                        return;
                    }
                    else //This is the new Shared Playlist instance
                    {
                        // These values are set before MainWindow is constructed, so they are
                        // already in Globals when the window is created.
                        Globals.urlRequest = e.Args[1];
                        Globals.urlRequested = true;
                    }
                }
            }

            // This is reached only when no switch ended the process.
            base.OnStartup(e);
            MainWindow wndMain = new MainWindow();
            wndMain.Show();
        }
    }
}
