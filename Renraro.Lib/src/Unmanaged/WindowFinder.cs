/*
 * Finds a window of the current process by regular expressions on class name and title. Find runs
 * the private constructor, which enumerates top-level windows synchronously and skips those owned
 * by other processes. It then searches the descendants of each remaining window until a match is
 * stored in foundHWnd, which Find returns. IntPtr.Zero means no match. The patterns are
 * unanchored, so they match anywhere in the text.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Renraro.Unmanaged;
using System.Text.RegularExpressions;


namespace Renraro.Unmanaged
{
    public class WindowFinder
    {
        private string classNameSearchPattern;
        private string windowTitleSearchPattern;

        public static IntPtr Find(string winClassSearchPattern, string winTitleSearchPattern)
        {
            return new WindowFinder(winClassSearchPattern, winTitleSearchPattern).foundHWnd;
        }

        private IntPtr foundHWnd = IntPtr.Zero;
        
        private WindowFinder(string winClassSearchPattern, string winSearchPattern)
        {
            classNameSearchPattern = winClassSearchPattern;
            windowTitleSearchPattern = winSearchPattern;


            NativeWIN32.EnumWindows(keepSearchingTopLevelWindows, IntPtr.Zero);
        }
        

        private bool keepSearchingTopLevelWindows(IntPtr hWnd, IntPtr lParam)
        {
            if (isOurWindow(hWnd) == false)
                return true;
            // With both patterns empty, the search stops at the first own window without storing
            // it, so Find returns IntPtr.Zero.
            if (classNameSearchPattern == "" && windowTitleSearchPattern == "")
                return false;

            NativeWIN32.EnumChildWindows(hWnd, keepSearchingChildWindows, IntPtr.Zero);
            return foundHWnd == IntPtr.Zero;
        }


        private bool keepSearchingChildWindows(IntPtr hWnd, IntPtr lParam)
        {
            string className = NativeWIN32.GetClassName(hWnd);
            string winText = NativeWIN32.GetWindowText(hWnd);
            if (classNameSearchPattern != "" && Regex.Match(className, classNameSearchPattern).Success)
                foundHWnd = hWnd;
            // With a title pattern, a child is kept only if its title matches and, when a class
            // pattern is also given, its class matched too; otherwise foundHWnd is cleared.
            if (windowTitleSearchPattern != "")
                if (Regex.Match(winText, windowTitleSearchPattern).Success && (classNameSearchPattern == "" || foundHWnd == hWnd))
                    foundHWnd = hWnd;
                else
                    foundHWnd = IntPtr.Zero;
            // Returning false stops EnumChildWindows once a window is stored.
            return foundHWnd == IntPtr.Zero;
        }

        private static bool isOurWindow(IntPtr hWnd)
        {
            int processID = getProcessID(hWnd);
            return processID == Process.GetCurrentProcess().Id;
        }

        private static int getProcessID(IntPtr hWnd)
        {
            int id;
            NativeWIN32.GetWindowThreadProcessId(hWnd, out id);
            return id;
        }
    }
}
