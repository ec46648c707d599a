/*
 * Holds an indent string and a helper that writes a centered header block through a progress
 * callback.
 */
using System;

namespace Lorviro.DBInstaller {
    static class ConvertConstants {

        public static   String TAB = "   ";

        /// <summary>
        /// Writes a dashed rule, the centered header and another rule; with lineLength 10 and
        /// header "Done" the header gets 3 leading spaces.
        /// </summary>
        public static void OutputHeader(Action<string> updateProgress, string indent, string header, int lineLength) {
            updateProgress?.Invoke(indent + new string('-', lineLength));
            updateProgress?.Invoke(indent + new string(' ', Math.Max((lineLength - header.Length) / 2, 0)) + header);
            updateProgress?.Invoke(indent + new string('-', lineLength));
        }

    }
}
