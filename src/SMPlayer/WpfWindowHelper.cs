using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace SMPlayer
{
    /// <summary>
    /// Changes a window's Win32 style bits. Call from OnSourceInitialized, once the window has a
    /// handle.
    /// </summary>
    public static class WpfWindowHelper
    {
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;
        private const int WS_SYSMENU = 0x80000;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Removes the system menu, and with it the icon and the close button of the title bar.
        /// </summary>
        public static void HideSysMenu(Window window)
        {
            ClearStyle(window, WS_SYSMENU);
        }

        public static void HideMinimizeAndMaximizeBoxes(Window window)
        {
            ClearStyle(window, WS_MINIMIZEBOX | WS_MAXIMIZEBOX);
        }

        private static void ClearStyle(Window window, int bits)
        {
            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~bits);
        }
    }
}
