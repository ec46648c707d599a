/*
 * Names how binaries are stored: read files, zip files, or zip folders.
 */
namespace Renraro.Jobs
{
    public enum BinaryStorageKind
    {
        ReadFile,
        ZipFile,
        ZipFolder,
    }
}
