/*
 * Holds one process-wide progress informer that callers fetch, suspend or query, falling back to a
 * do-nothing informer when none is installed. GetInformer re-initialises that shared instance on
 * each call and returns it, so every caller works on the same object. SuspendInformer returns a
 * disposable meant for a using block: it suspends the informer only if it was active and resumes
 * it on Dispose.
 */
using System;

namespace Renraro.API
{
    public class InformerSingleton
    {
        private InformerSingleton()
        {
        }

        private static ILongJobInformer currentInformer = new NullLongJobInformer();

        public static void ReplaceInformer(ILongJobInformer informer)
        {
            // A null argument installs a fresh NullLongJobInformer, so currentInformer is never
            // null and later calls need no null check.
            currentInformer = informer ?? new NullLongJobInformer();
        }

        public static ILongJobInformer GetInformer(string caption,
            ShowFormStyle showFormStyle = ShowFormStyle.UseMainForm,
            ProgressMode progressMode = ProgressMode.Indeterminate,
            CancelKind cancelKind = CancelKind.CannotBeCancelled,
            TimerKind timerKind = TimerKind.DoNotShowTimer)
        {
            // Init runs on every call; with NullLongJobInformer each call raises its job count,
            // and only that informer's Dispose lowers it again.
            currentInformer.Init(caption, showFormStyle, progressMode, cancelKind, timerKind);
            return currentInformer;
        }

        public static InformerSuspender SuspendInformer()
        {
            return new InformerSuspender(currentInformer);
        }

        public static bool IsInformerActive()
        {
            return currentInformer.IsActive();
        }
    }

    public class InformerSuspender : IDisposable
    {
        public InformerSuspender(ILongJobInformer informer)
        {
            if (informer == null)
            {
                return;
            }

            currentInformer = informer;

            if (currentInformer.IsActive())
            {
                try
                {
                    currentInformer.Suspend();
                }
                finally
                {
                    wasActive = true;
                }
            }
        }

        private ILongJobInformer currentInformer;
        private bool wasActive;

        public void Dispose()
        {
            // Resume runs only if the constructor saw an active informer, and wasActive is cleared
            // afterwards, so a second Dispose does nothing.
            if (wasActive)
            {
                currentInformer?.Resume();
                wasActive = false;
            }
        }
    }
}
