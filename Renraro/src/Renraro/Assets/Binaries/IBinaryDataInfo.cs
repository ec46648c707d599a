/*
 * Describes one stored binary: file sizes of the original, previews and icons, image dimensions
 * and DPI, optional focus point, dates, metadata, file name and extension, checksum, and where its
 * data is held. Preview sizes, dimensions, focus point, metadata, file name and checksum can be
 * set. ID, data type, file size, icon sizes, dates and location are read-only.
 */
using Renraro.Model;
using Renraro.Model.Binaries;
using Lorviro;
using System;

namespace Renraro.Assets.Binaries
{
	public interface IBinaryDataInfo
	{
		Guid ID { get; }

		BinaryVariantState Variant { get; set; }

		BinaryDataType DataType { get; }

		int DataTypeID { get; }

		int FileSize { get; }

		int LargePreviewFileSize { get; set; }

		int SmallPreviewFileSize { get; set; }

		int LargeIconFileSize { get; }

		int SmallIconFileSize { get; }

		int Width { get; set; }

		int Height { get; set; }

		float WidthDPI { get; set; }

		float HeightDPI { get; set; }

		int? FocusPointX { get; set; }

		int? FocusPointY { get; set; }

		DateTime ModifiedDate { get; }

		DateTime StoredDate { get; }

		DateTime? ExpiryDate { get; }

		string Metadata { get; set; }

		string UpdatingBy { get; }

		string FileExtension { get; set; }

		string FileName { get; set; }

		int Checksum { get; set; }

        BinaryLocation Location { get; }

        bool IsImage { get; }

        bool CanMakePreview { get; }
    }
}
