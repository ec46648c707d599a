/*
 * The stored byte columns of a binary: the original, previews and icons.
 */
namespace Lorviro
{
    public enum BlobColumn
    {
        Bytes,
        BytesPreview,
        BytesPreviewSmall,
        BytesIconLarge,
        BytesIconSmall
    }
}
