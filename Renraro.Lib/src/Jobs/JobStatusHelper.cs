/*
 * Checks two JobStatusCounters for equal Succes, Failed and Running counts, rethrowing the first
 * comparison failure as a plain Exception.
 */
using System;
using Renraro.Model;

namespace Renraro.Jobs
{
    public class JobStatusHelper
    {
        public static void ThrowIfNotSame(JobStatusCounters x, JobStatusCounters y)
        {
            try
            {
                CompareHelper.ThrowIfValuesAreNotEqual<int>("Succes", x.Succes, y.Succes);
                CompareHelper.ThrowIfValuesAreNotEqual<int>("Failed", x.Failed, y.Failed);
                CompareHelper.ThrowIfValuesAreNotEqual<int>("Running", x.Running, y.Running);
            }
            catch (CompareException ex)
            {
                // Only the message is kept, so callers must catch Exception rather than
                // CompareException.
                throw new Exception("JobStatusCounters are not equal. First error was: '" + ex.Message + "'");
            }
        }
    }
}
