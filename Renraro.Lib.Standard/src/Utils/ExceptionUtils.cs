using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Renraro.Utils
{
  /// <summary>
  /// Static helpers that turn an exception chain into lists or strings, each entry being type and
  /// message, optionally with stack trace and a ReflectionTypeLoadException loader summary.
  /// </summary>
  public static class ExceptionUtils
  {
    /// <summary>
    /// Traverses the exception hierarchy and returns a list of all exceptions. In the returned list the first exception will be the original (the innermost one), every next item on the list will be the next outer exception. The returned list will contain a minimum of 1 element. Loader exceptions are not part of the returned list.
    /// </summary>
    /// <param name="ex">Parent exception to inspect. Only valid argument is a non-null instance.</param>
    public static List<Exception> GetAllExceptions(Exception ex)
    {
      // A null argument yields null, not an empty list, so callers that index the result must
      // check for null first.
      if (ex == null)
        return null;

      Exception currentException = ex;
      List<Exception> exceptions = new List<Exception>() { currentException };
      // Follows only InnerException, so the inner exceptions of an AggregateException beyond the
      // first are never visited.
      while (currentException.InnerException != null)
      {
        currentException = currentException.InnerException;
        exceptions.Add(currentException);
      }
      // Built outer-to-inner, then reversed so index 0 is the innermost. A chain A(B(C)) returns
      // [C, B, A].
      exceptions.Reverse(); //Returning exceptions in the order "root exception first"

      return exceptions;
    }

    /// <summary>
    /// Traverses the exception hierarchy and returns the original (the original root, the one at the bottom...) exception. If argument is null, then null is returned.
    /// </summary>
    /// <param name="ex">Parent exception to inspect. Only valid argument is a non-null instance.</param>
    public static Exception GetOriginalException(Exception ex)
    {
      if (ex == null)
        return null;

      // The list always holds at least one element for a non-null argument, so this never returns
      // null here.
      return GetAllExceptions(ex).FirstOrDefault();
    }

    /// <summary>
    /// Returns a list of strings, one for each exception in the parent-child exception hierarchy. The intention is to use it for logging purposes. If argument is null, then null is returned.
    /// </summary>
    public static List<string> GetExceptionDescriptionFull(Exception ex)
    {
      if (ex == null)
        return null;

      List<Exception> exceptions = GetAllExceptions(ex);
      if (exceptions == null)
        return null;

      // Each entry includes the stack trace, which is null for an exception that was never thrown
      // and then formats as empty.
      List<string> returnStrings = exceptions.Select((e) => string.Format("{0}: {1}. Trace: {2}{3}", e.GetType(), e.Message, e.StackTrace, getLoadExceptionSummary(e))).ToList();

      return returnStrings;
    }

    /// <summary>
    /// Traverses the parent-child exception hierarchy and returns a string with all of these messages (one for each exception). If argument is null, then null is returned, if exception hierarchy is empty, then empty string is returned.
    /// </summary>
    /// <param name="ex">Parent exception to inspect</param>
    /// <param name="joinString">When combining the messages for each exception into one string, use this string between messages for individiual exceptions. If passed <c>null</c>, then empty string is used in it's place.</param>
    public static string GetExceptionDescriptionFull(Exception ex, string joinString)
    {
      if (ex == null)
        return null;

      List<string> exceptions = GetExceptionDescriptionFull(ex);
      // Kept as a guard. For a non-null argument the list is never empty, so this branch returns
      // only on null.
      if (exceptions == null || exceptions.Count == 0)
        return string.Empty;

      return string.Join(joinString ?? string.Empty, exceptions);
    }

    /// <summary>
    /// Traverses the parent-child exception hierarchy and returns a list of message strings, one for each exception in the hierarchy. Only high level type information is present and the messages are 'nicer' and better suited for the end user.
    /// </summary>
    /// <param name="ex">Parent exception to inspect</param>
    public static List<string> GetExceptionDescriptionUserFriendlyFull(Exception ex)
    {
      if (ex == null)
        return null;

      List<Exception> exceptions = GetAllExceptions(ex);

      // Same shape as the logging variant but without the stack trace. The type is the full name
      // from GetType().
      List<string> returnStrings = exceptions.Select((e) => string.Format("{0}: {1}{2}", e.GetType(), e.Message, getLoadExceptionSummary(e))).ToList();

      return returnStrings;
    }

    /// <summary>
    /// Traverses the parent-child exception hierarchy and returns a string with all of these messages (one for each exception). Only high level type information is present and the messages are 'nicer' and better suited for the end user. If argument is null, then null is returned.
    /// </summary>
    /// <param name="ex">Parent exception to inspect</param>
    /// <param name="joinString">When combining the messages for each exception into one string, use this string between messages for individiual exceptions. If passed <c>null</c>, then empty string is used in it's place.</param>
    public static string GetExceptionDescriptionUserFriendlyFull(Exception ex, string joinString)
    {
      if (ex == null)
        return null;

      List<string> exceptions = GetExceptionDescriptionUserFriendlyFull(ex);

      // An empty join string runs the messages together with no separator.
      return string.Join(joinString ?? string.Empty, exceptions);
    }

    /// <summary>
    /// Returns a message string for the exception passed as an argument. It is not travesing inner exceptions, so returned string contains message for one specific exception. If argument is null, then null is returned.
    /// </summary>
    /// <param name="ex">Exception to inspect</param>
    public static string GetExceptionDescriptionUserFriendlyLastOnly(Exception ex)
    {
      if (ex == null)
        return null;

      // Loader exceptions are read from this exception only, not from its inner exceptions.
      string loaderExceptionSummary = getLoadExceptionSummary(ex);
      string message = string.Format("{0}: {1}{2}", ex.GetType(), ex.Message, loaderExceptionSummary);
      return message;
    }

    /// <summary>
    /// Returns a message string for the 'original' exception. Note: if the exception hierarchy has just one exception, then the original exception is the same as the exception passed as an argument. Only high level type information is present and the messages are 'nicer' and better suited for the end user. If argument is null, then null is returned.
    /// </summary>
    /// <param name="ex">Exception to inspect</param>
    public static string GetExceptionDescriptionUserFriendlyOriginalOnly(Exception ex)
    {
      if (ex == null)
        return null;

      Exception originalException = GetOriginalException(ex);
      if (originalException == null)
        return string.Empty;

      string loaderExceptionSummary = getLoadExceptionSummary(originalException);
      string message = string.Format("{0}: {1}{2}", originalException.GetType(), originalException.Message, loaderExceptionSummary);
      return message;
    }

    /// <summary>
    /// Method tries to locate any Loader exceptions, like specific exceptions for the ReflectionTypeLoadException. This method does not traverse the exception hierarchy, so finding load exceptions is only attempted on the top level exception from the exception hierarchy. Returns the first encountered loader exception list or <c>null</c> if not found. If argument is null, then null is returned.
    /// </summary>
    /// <param name="ex">Exception to inspect</param>
    public static List<Exception> GetLoaderExceptions(Exception ex)
    {
      if (ex == null)
        return null;

      List<Exception> loaderExceptions = null;

      // Only ReflectionTypeLoadException is recognised. Any other type, including one wrapping it,
      // yields null.
      if (ex is ReflectionTypeLoadException)
        loaderExceptions = (ex as ReflectionTypeLoadException)?.LoaderExceptions?.ToList();

      return loaderExceptions;
    }    

    /// <summary>
    /// Generate a string, which combines loader exceptions (if any are found) with corresponding message strings, which represent each of the loader exceptions. If argument is null, then null is returned.
    /// </summary>
    /// <param name="ex">Exception to inspect</param>
    /// <param name="joinString">When combining the messages for each exception into one string, use this string between messages for individiual exceptions. If passed <c>null</c>, then empty string is used in it's place.</param>
    public static string GetLoaderExceptionSummary(Exception ex, string joinString)
    {
      if (ex == null)
        return null;

      string result = string.Empty;
      List<Exception> exceptions = GetLoaderExceptions(ex);
      // Both "no loader list" and "empty list" give an empty string, so the private helper appends
      // nothing.
      if (exceptions == null || exceptions.Count == 0)
        return result;

      List<string> messages = exceptions.Where((e) => e != null).Select((e) => string.Format("{0}: {1}", e.GetType(), e.Message)).ToList();
      result = string.Join(joinString ?? string.Empty, messages);

      return result;
    }

    private static string getLoadExceptionSummary(Exception ex)
    {
      string loaderExceptions = GetLoaderExceptionSummary(ex, "; ");

      // The summary starts on a new line, so the one-line formats above become multi-line when
      // loader exceptions exist.
      return !string.IsNullOrEmpty(loaderExceptions) ? Environment.NewLine + "Loader exceptions: " + loaderExceptions : string.Empty;
    }
  }
}
