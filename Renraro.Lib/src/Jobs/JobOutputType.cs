/*
 * Kinds of job output; None and NoOutput are separate, distinct members.
 */
namespace Renraro.Jobs
{
    public enum JobOutputType
    {
        None,
        NoOutput,
        Message,
        File,
        RenraroQuery,
        ReportNative,
        StandardItemsImport,
    }
}
