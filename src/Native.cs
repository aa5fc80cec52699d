/*
 * Declares native entry points for finding a window by class or title, posting a message to it,
 * and opening an options dialog for a path under a parent window.
 */
using System;
using System.Runtime.InteropServices;

namespace ManilaToday
{
    static class Native
    {
        /// <summary>
        /// Base value for window messages that an application defines for itself.
        /// </summary>
        public const uint WM_USER = 0x400;

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr FindWindow(string lpszClass, string lpszWindow);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern short PostMessage(
            IntPtr hwnd,    // handle to destination window 
            uint message,    // message 
            short
            wParam, // first message parameter 
            short
            lParam  // second message parameter
        );


        [DllImport("OptionsCaller.dll", SetLastError = true)]
        public static extern bool RunOptionsDialog(string path, IntPtr parentHwnd);
    }
}
