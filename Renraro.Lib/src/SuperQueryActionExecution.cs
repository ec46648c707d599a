using JetBrains.Annotations;

namespace Renraro {
    /// <summary>
    /// Describes if the execution logic should present a dialog to the user or not.
    /// </summary>
    [PublicAPI]
    public enum SuperQueryActionExecution {
        /// <summary>
        /// The execution logic should present the user with an options dialog presenting the available execution options.
        /// </summary>
        Default = 0,

        /// <summary>
        /// The execution logic should always treat the super query as silent.
        /// When set as silent, a <see cref="SuperQueryResultExecute"/> value defines the result of the action.
        /// </summary>
        Silent = 1,
    }
}
