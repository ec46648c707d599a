/*
 * Wraps Win32 messages for WinForms controls. It sets the tab width of a TextBox and turns a
 * window's redrawing off and on with WM_SETREDRAW. After a suspend, the window does not redraw
 * until the matching resume is sent.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace Renraro.Unmanaged
{
    public class PNative
    {
        const int EM_SETTABSTOPS = 0xCB;

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr h, int msg, int wParam, int[] lParam);

        public static void SetTabSize(TextBox textBox, int tabSize)
        {
            var graphics = textBox.CreateGraphics();
            textBox.Font = new System.Drawing.Font("Courier New", 8.25f);
            var guessingCoefficient = 2.6f; // Guessed this corresponds to font="Courier New" font-size="8.25" style="Regular"
            // EM_SETTABSTOPS takes dialog template units, not pixels, so the measured pixel width
            // of M is scaled down by the coefficient. For example, a 13-pixel M gives 5, and a
            // tabSize of 4 then sends 20.
            var charWidth = graphics.MeasureString("M", textBox.Font).Width / guessingCoefficient;

            // With a single tab position, the value sets a stop at every multiple of that
            // distance.
            SendMessage(textBox.Handle, EM_SETTABSTOPS, 1 /* nTabPositions*/, new int[] { (int)(tabSize * charWidth) /* spaces*/ });
        }

        public static void SuspendLayout(IntPtr handle)
        {
            var wParam = new IntPtr(Convert.ToInt32(false));
            //No lParam needed so zero
            var lParam = new IntPtr(0);
            NativeWIN32.SendMessage(handle, (int)Msgs.WM_SETREDRAW, wParam, lParam);
        }

        public static void SuspendLayout(Control control)
        {
            SuspendLayout(control.Handle);
        }

        public static void ResumeLayout(IntPtr handle)
        {
            var wParam = new IntPtr(Convert.ToInt32(true));
            //No lParam needed so zero
            var lParam = new IntPtr(0);
            NativeWIN32.SendMessage(handle, (int)Msgs.WM_SETREDRAW, wParam, lParam);
        }

        public static void ResumeLayout(Control control)
        {
            ResumeLayout(control.Handle);
        }
    }
}
