/*
 * Defines the contract for reporting progress on long-running jobs, plus the option enums it
 * takes: whether the job can be cancelled, whether progress is determinate, which form to attach
 * to, and whether a timer shows.
 */
using System;

namespace Renraro.API
{
    public enum CancelKind
    {
        CanBeCancelled,
        CannotBeCancelled
    }

    /// <summary>
    /// A single settable cancel flag that a job can poll.
    /// </summary>
    public interface ILocker
    {
        bool IsCanceled { get; set; }
    }

    public interface ILongJobInformer : IDisposable
    {
        System.Threading.CancellationToken GetCancellationToken();

        bool HasBeenCancelled();
        void ThrowSilentExceptionIfCancelled();

        /// <summary>
        /// With every default taken, a job shows indeterminate progress that cannot be cancelled,
        /// on the main form, with no timer.
        /// </summary>
        void Init(string caption,
            ShowFormStyle showFormStyle = ShowFormStyle.UseMainForm,
            ProgressMode progressMode = ProgressMode.Indeterminate,
            CancelKind cancelKind = CancelKind.CannotBeCancelled,
            TimerKind timerKind = TimerKind.DoNotShowTimer);

        void SetCaption(string caption);
        void SetDescription(string description);

        void SetProgress(int progress);
        void SetProgressAndDescription(string description, int progress);
        void SetMaxProgress(int maxProgress);
        void StepProgress();
        void StepProgressAndSetDescription(string description);

        void SetExtraWidthAndHeight(int extraWidth, int extraHeight);

        bool IsActive();
        /// <summary>
        /// InformerSuspender calls Suspend only when IsActive is true, and calls Resume from its
        /// Dispose.
        /// </summary>
        void Suspend();
        void Resume();
    }

    public enum ProgressMode
    {
        Determinate,
        Indeterminate,
    }

    public enum ShowFormStyle
    {
        UseMainForm,
        UseActiveForm,
    }

    public enum TimerKind
    {
        ShowTimer,
        DoNotShowTimer,
    }

    public enum WaitFormCommand
    {
        SetCancelLocker,
        SetProgressMode,
        SetCancelKind,
        SetTimerKind,
        SetMaxProgress,
        SetProgress,
        SetStartTime,
        SetCompleted,
        SetExtraWidthAndHeight,
    }
}
