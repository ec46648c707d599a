/*
 * Upload states, from Unknown (the default zero) to uploading elsewhere or done.
 */
namespace Renraro.Jobs
{
    public enum UploadStatus
    {
        Unknown,
        NothingToUpload,
        UploadPending,
        Uploading,
        UploadingOtherClientOrDoneUploading
    }
}
