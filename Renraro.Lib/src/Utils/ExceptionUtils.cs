/*
 * Walks an exception's InnerException chain and turns it into text. GetAllExceptions builds the
 * chain with the innermost exception first, and the description methods format each entry with or
 * without its stack trace. Each entry that is a ReflectionTypeLoadException also gets its
 * loader-exception summary appended. Null input returns null from every public method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Renraro.Utils
{
    public static class ExceptionUtils
    {
        /// <summary>
        /// Follows InnerException links until one is null, then reverses the list so index 0 is the
        /// innermost exception. For example, A wrapping B wrapping C yields [C, B, A].
        /// </summary>
        public static List<Exception> GetAllExceptions(Exception ex)
        {
            if (ex == null)
            {
                return null;
            }

            Exception tempEx = ex;
            // The list starts with the exception passed in, so a non-null input always yields at
            // least one entry.
            List<Exception> allEx = new List<Exception> { tempEx};
            while (tempEx.InnerException != null)
            {
                allEx.Add(tempEx.InnerException);
                tempEx = tempEx.InnerException;
            }

            // Reversing puts the root cause first, which GetOriginalException relies on.
            allEx.Reverse();
            return allEx;
        }

        public static Exception GetOriginalException(Exception ex)
        {
            if (ex == null)
            {
                return null;
            }

            var allExceptions = GetAllExceptions(ex);
            // Because the chain is reversed, the first entry is the innermost exception, so A
            // wrapping B wrapping C returns C.
            return allExceptions.FirstOrDefault();
        }

        public static List<string> GetExceptionDescriptionFull(Exception ex)
        {
            if (ex == null)
            {
                return null;
            }

            List<Exception> allEx = GetAllExceptions(ex);
            if (allEx == null)
            {
                return null;
            }

            // Each entry holds the type name, message and stack trace. When the exception carries
            // loader exceptions, a newline and their summary follow.
            List<string> messages = allEx.Select(e => $"{e.GetType()}: {e.Message}. Trace: {e.StackTrace}{getLoadExceptionSummary(e)}").ToList();
            return messages;
        }

        public static string GetExceptionDescriptionFull(Exception ex, string joinString)
        {
            if (ex == null)
            {
                return null;
            }

            List<string> messages = GetExceptionDescriptionFull(ex);
            // An empty list gives "" rather than null, and a null joinString joins the entries
            // with no separator.
            return messages == null || messages.Count == 0 ? "" : string.Join(joinString ?? "", messages);
        }

        public static List<string> GetExceptionDescriptionUserFriendlyFull(Exception ex)
        {
            if (ex == null)
            {
                return null;
            }

            List<Exception> allEx = GetAllExceptions(ex);
            List<string> messages = allEx.Select(e => $"{e.GetType()}: {e.Message}{getLoadExceptionSummary(e)}")
                                         .ToList();

            return messages;
        }

        public static string GetExceptionDescriptionUserFriendlyFull(Exception ex, string joinString)
        {
            if (ex == null)
            {
                return null;
            }

            List<string> messages = GetExceptionDescriptionUserFriendlyFull(ex);
            return string.Join(joinString ?? "", messages);
        }

        /// <summary>
        /// Formats only the exception passed in and ignores its inner chain.
        /// </summary>
        public static string GetExceptionDescriptionUserFriendlyLastOnly(Exception ex)
        {
            if (ex == null)
            {
                return null;
            }

            string loaderSummary = getLoadExceptionSummary(ex);
            string msg = $"{ex.GetType()}: {ex.Message}{loaderSummary}";
            return msg;
        }

        public static string GetExceptionDescriptionUserFriendlyOriginalOnly(Exception ex)
        {
            if (ex == null)
            {
                return null;
            }

            Exception originalEx = GetOriginalException(ex);
            if (originalEx == null)
            {
                return "";
            }

            string loaderSummary = getLoadExceptionSummary(originalEx);
            string msg = $"{originalEx.GetType()}: {originalEx.Message}{loaderSummary}";
            return msg;
        }

        public static List<Exception> GetLoaderExceptions(Exception ex)
        {
            if (ex == null)
            {
                return null;
            }

            List<Exception> exes = null;
            // Only ReflectionTypeLoadException carries LoaderExceptions. Any other type leaves the
            // result null rather than an empty list.
            if (ex is ReflectionTypeLoadException reflectionTypeLoadEx)
            {
                exes = reflectionTypeLoadEx.LoaderExceptions?.ToList();
            }

            return exes;
        }

        public static string GetLoaderExceptionSummary(Exception ex, string joinString)
        {
            if (ex == null)
            {
                return null;
            }

            string summary = "";
            List<Exception> loaderEx = GetLoaderExceptions(ex);
            // Returns "" rather than null when there are no loader exceptions to report.
            if (loaderEx == null || loaderEx.Count == 0)
            {
                return summary;
            }

            // Null entries in loaderEx are skipped.
            List<string> exMsgs = loaderEx.Where(e => e != null).Select(e => $"{e.GetType()}: {e.Message}").ToList();
            summary = string.Join(joinString ?? "", exMsgs);
            return summary;
        }

        /// <summary>
        /// Appended directly after a message. An empty summary adds nothing. Otherwise it adds a
        /// newline, "Loader exceptions: " and the entries joined with "; ".
        /// </summary>
        private static string getLoadExceptionSummary(Exception ex)
        {
            string loaderExceptionSummary = GetLoaderExceptionSummary(ex, "; ");
            return string.IsNullOrEmpty(loaderExceptionSummary) ? "" : System.Environment.NewLine + "Loader exceptions: " + loaderExceptionSummary;
        }
    }
}
