using Lorviro;

namespace Renraro.Model.Binaries
{
    /// <summary>
    /// The preview variants and dimensions that ImageProcessor generates for an image binary.
    /// </summary>
    public class ImagePreviewData
    {
        public BinaryDataType BinaryDatatype { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public float WidthDpi { get; set; }

        public float HeightDpi { get; set; }

        public byte[] BytesPreviewLarge { get; set; }

        public byte[] BytesPreviewSmall { get; set; }

        public byte[] BytesIconLarge { get; set; }

        public byte[] BytesIconSmall { get; set; }
    }
}
