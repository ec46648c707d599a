/*
 * Carries the options of one media request for a binary: size, fit, DPI, point of interest, TIFF
 * compression, color profile, colors, quality, format, MIME type, watermarking, file naming,
 * action, debug and cache deletion. Several options have an InUse flag beside the value.
 * UpdateWatermarkStatus takes the original image's width, height and DPI. GetResolvedFileName
 * builds a name from the original file name, and SerializeToXml writes the parameters as XML.
 */
using Renraro.Drawing;
using Renraro.Model.Binaries;
using Lorviro;
using System;
using System.Drawing;

namespace Renraro.Assets.MediaService
{
    public interface IBinaryRequestParameters
    {
        bool IsRequestForOriginalImage { get; set; }

        bool Watermarked { get; set; }

        bool WatermarkIsLoaded { get; }

        int WatermarkRange { get; }

        bool HeaderRequestOnly { get; set; }

        RequestType BinaryRequestType { get; }

        BinaryDataType BinaryDataType { get; }


        Guid ID { get; set; }

        ImageFit? Fit { get; }

        float? Dpi { get; }

        Size? ImageSize { get; }

        bool? UsePoi { get; set; }

        bool PoiInUse { get; set; }

        int? PoiX { get; set; }

        int? PoiY { get; set; }

        TiffCompression? TiffCompression { get; set; }

        ColorProfile? ColorProfile { get; set; }

        Color? BackgroundColor { get; set; }

        Color? CanvasColor { get; set; }

        int? Quality { get; set; }

        bool FormatInUse { get; }

        string Format { get; set; }

        bool MimeInUse { get; set; }

        string MimeType { get; set; }

        bool FileNameInUse { get; set; }

        string FileName { get; }

        bool? UseBinaryIdAsFileName { get; }


        bool ActionInUse { get; set; }

        RequestAction Action { get; }


        RenameType FileRenameType { get; }


        bool DebugInUse { get; set; }

        bool Debug { get; }


        bool DeleteCacheEntryInUse { get; set; }

        bool DeleteCacheEntry { get; }




        void UpdateWatermarkStatus(int originalImgWidth, int originalImgHeight, float originalImgDpi);

        string GetResolvedFileName(string originalFileName);

        string SerializeToXml();



    }


    /// <summary>
    /// Save is the only action.
    /// </summary>
    public enum RequestAction
    {
        Save
    }

    public enum RequestType
    {
        Unknown,
        Image,
        File,
        WatermarkImage,
        UncachedImage
    }



    /// <summary>
    /// How the output file is named: by original name, by binary ID, or by a custom name.
    /// </summary>
    public enum RenameType
    {
        OriginalName, 
        ID, 
        CustomName
    }
}
