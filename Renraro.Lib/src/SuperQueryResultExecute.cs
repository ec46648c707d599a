using JetBrains.Annotations;

namespace Renraro {
    /// <summary>
    /// Describes how the result of a super query is handled.
    /// </summary>
    [PublicAPI]
    public enum SuperQueryResultExecute {
        /// <summary>
        /// Not set; not written to XML.
        /// </summary>
        Undefined = -1,

        /// <summary>
        /// The execution logic should present the user with an options dialog presenting the available execution options.
        /// </summary>
        ShowOptions = 0,

        /// <summary>
        /// Opens the super query result as a grid view within a renraro list HTML client.
        /// </summary>
        View = 1,

        /// <summary>
        /// Opens or downloads the results of a super query as an export within a renraro HTML export client.
        /// </summary>
        Export = 2,
    }
}
