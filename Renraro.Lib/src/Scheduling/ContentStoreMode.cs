using System.Net.Http;
using Newtonsoft.Json;
using Renraro.Data;

namespace Renraro.Scheduling {
    /// <summary>
    /// Specifies how content changes are applied, either incrementally or as a full replacement.
    /// </summary>
    public enum ContentStoreMode {
        /// <summary>
        /// Incremental applies only changes; Full replaces content as a whole.
        /// </summary>
        Incremental,
        Full
    }
} // end of Scheduling namespace
