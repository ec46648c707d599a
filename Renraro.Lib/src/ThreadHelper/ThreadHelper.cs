/*
 * Init records the calling thread's managed id, and IsMainThread later compares the caller's id
 * against it. IsMainThread throws until Init has run, and a second Init call replaces the recorded
 * id.
 */
using System;

namespace Renraro.ThreadHelper
{
    public static class ThreadHelper
    {
        private static int? mainThreadId;

        public static bool IsMainThread()
        {
            if (mainThreadId.HasValue)
                return System.Environment.CurrentManagedThreadId == mainThreadId;
            else
                throw new Exception("Need to call Init before using ThreadHelper");
        }

        public static void Init()
        {
            mainThreadId = System.Environment.CurrentManagedThreadId;
        }
    }
}
