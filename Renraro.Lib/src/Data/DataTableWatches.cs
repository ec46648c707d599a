using System;
using JetBrains.Annotations;

namespace Renraro.Data
{
    /// <summary>
    /// Describes insert, update or delete modifications of a <see cref="System.Data.DataTable">DataTable</see>.
    /// </summary>
    [PublicAPI, Flags]
    public enum DataTableWatches
    {
        /// <summary>DataTable had a row inserted.</summary>
        Insert = 1,

        /// <summary>DataTable had a row updated.</summary>
        Update = 2,

        /// <summary>DataTable had a row deleted.</summary>
        Delete = 4,

        /// <summary>DataTable had any inserts, updates and deletes.</summary>
        All = 7,

        /// <summary>DataTable had inserts and updates.</summary>
        NotDelete = 3
    }
}
