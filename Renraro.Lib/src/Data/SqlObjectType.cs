/*
 * Tags each object kind with a short type code in a Description attribute; the codes follow the
 * sysobjects type letters, such as U for user tables.
 */
using System.ComponentModel;

namespace Renraro.Data
{
    public enum SqlObjectType
    {
        [Description("U")] Tables,
        [Description("S")] SystemTables,
        [Description("P")] StoredProcedures,

        [Description("V")]
        Views,
        [Description("TF")] UserDefinedFunctions,
        [Description("K")] Indexes,
        [Description("D")] ProbablyDeletedSomething
    }
}
