/*
 * Implements the informer contract with no display and no cancellation. Its only state is a count
 * of Init calls not yet matched by Dispose, and IsActive reads that count.
 */
using System.Threading;

namespace Renraro.API
{
    public class NullLongJobInformer : ILongJobInformer
    {
        /// <summary>
        /// Init raises the count and Dispose lowers it, so after two Inits and one Dispose it is 1
        /// and IsActive is true. An extra Dispose can push it below zero.
        /// </summary>
        private int jobCount = 0;

        public void Init(string jobTitle, ShowFormStyle showFormStyle = ShowFormStyle.UseMainForm, ProgressMode progressMode = ProgressMode.Indeterminate, CancelKind cancelKind = CancelKind.CannotBeCancelled, TimerKind timerKind = TimerKind.DoNotShowTimer)
        {
            jobCount++;
        }

        public void Dispose()
        {
            jobCount--;
        }

        /// <summary>
        /// CancellationToken.None can never be cancelled, so code that observes it is never stopped
        /// through it.
        /// </summary>
        public CancellationToken GetCancellationToken() => CancellationToken.None;

        public bool HasBeenCancelled()
        {
            return false;
        }

        public void ThrowSilentExceptionIfCancelled()
        {
            //NOP
        }

        public void SetProgress(int progress)
        {
            //NOP
        }
        public void SetProgressAndDescription(string description, int progress)
        {
            //NOP
        }
        public void SetMaxProgress(int maxProgress)
        {
            //NOP
        }
        public void StepProgress()
        {
            //NOP
        }
        public void StepProgressAndSetDescription(string description)
        {
            //NOP
        }
        public void SetCaption(string caption)
        {
            //NOP
        }
        public void SetDescription(string description)
        {
            //NOP
        }
        public void SetExtraWidthAndHeight(int extraWidth, int extraHeight)
        {
            //NOP
        }

        public bool IsActive()
        {
            // True while at least one Init is unmatched by a Dispose; a zero or negative count
            // means inactive.
            return jobCount > 0;
        }

        public void Suspend()
        {
            //NOP
        }

        public void Resume()
        {
            //NOP
        }
    }
}
