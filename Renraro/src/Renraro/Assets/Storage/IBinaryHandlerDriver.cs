/*
 * Serves binaries to a media handler: binary info, original data and converted image data are
 * fetched by binary ID. Rendered results are cached per binary under a cache ID string.
 * GetBinaryCacheInfo builds a cache entry description from the data type and request parameters.
 * IsBinaryCached, GetCachedBinaryData and GetCachedBinaryMetadata read the cache, and
 * StoreBinaryToCache writes to it and returns an IBinaryStream. WriteLogData takes a logger.
 */
using Renraro.Assets.Binaries;
using Renraro.Assets.MediaService;
using Renraro.Drawing;
using Renraro.Model.Binaries;
using Lorviro;
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.Assets.Storage
{
    public interface IBinaryHandlerDriver
    {
        void Initialize();

        IBinaryDataInfo GetBinaryInfo(Guid binaryId);


        Task<IBinaryStream> GetOriginalBinaryData(Guid binaryId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Defaults are exact fit, dpi 0.0, no point of interest, quality 100, LZW TIFF compression
        /// and the original color profile.
        /// </summary>
        Task<IBinaryStream> GetImageData(Guid binaryId, PImageFormat format, Color backgroundColor, Color canvasColor, Size fitSize = default(Size), ImageFit fit = ImageFit.Exact, float dpi = 0.0f, bool usePoi = false, int? poiX = null, int? poiY = null, int quality = 100, TiffCompression tiffCompression = TiffCompression.LZW, ColorProfile colorProf = ColorProfile.Original, CancellationToken cancellationToken = default);




        void RemoveBinaryFromCache(Guid binaryId);

        IBinaryCacheFileNameInfo GetBinaryCacheInfo(Guid binaryId, BinaryDataType binaryDataType, IBinaryRequestParameters parameters);

        bool IsBinaryCached(Guid binaryId, string binaryCacheId);

        IBinaryStream GetCachedBinaryData(Guid binaryId, string binaryCacheId, long contentLength);
        IBinaryMetadata GetCachedBinaryMetadata(Guid binaryId, string binaryCacheId);
        IBinaryStream StoreBinaryToCache(Guid binaryId, string binaryCacheId, IBinaryStream binaryData);




        void WriteLogData(IBinaryHandlerLogger logger);

    }
}
