/*
 * A task that can be cancelled with a CancellationType and waited on for a span.
 */
using System;

namespace Renraro.JobsUtil
{
    public interface ICancellableTask
    {
        void Cancel(CancellationType cancellationType);
        void Wait(TimeSpan waitFor);
    }
}
