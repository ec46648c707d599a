/*
 * Runs a synchronous or awaited action inside a WaitingCursor scope, which is disposed when the
 * action finishes or throws.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Renraro.Win
{
    public static class Busy
    {
        public static void ShowWaitCursorFor( Action expensiveAction )
        {
            using ( new WaitingCursor() ) {
                expensiveAction.Invoke();
            }
        }

        public static async Task ShowWaitCursorForAsync( Func<Task> expensiveAction )
        {
            using ( new WaitingCursor() ) {
                // The scope lasts until the returned task completes, not merely until it has
                // started.
                await expensiveAction.Invoke();
            }
        }
    }
}
