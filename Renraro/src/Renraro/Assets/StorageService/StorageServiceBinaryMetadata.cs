using System;
using System.Data;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Renraro.Model.Binaries;
using Lorviro;

namespace Renraro.Assets.StorageService
{
    /// <summary>
    /// A container of metadata about a binary asset.
    /// </summary>
    public class StorageServiceBinaryMetadata : IStorageServiceBinaryMetadata
    {
        /// <summary>
        /// Negative sizes and DPI values below float.Epsilon are stored as 0 by the setters, so 0
        /// means unknown.
        /// </summary>
        private int width = 0;
        private int height = 0;
        private float widthDpi = 0;
        private float heightDpi = 0;
        private string fileName = null;

        /// <summary>
        /// The type of binary representation.
        /// </summary>
        public BinaryDataType DataType { get; set; } = BinaryDataType.File;

        /// <summary>
        /// The ID of the binary asset.
        /// </summary>
        public Guid ID { get; set; }

        #region Properties of the IStorageServiceBinaryMetadata interface
        /// <summary>
        /// The value of the DataType property, converted to int.
        /// </summary>
        public int DataTypeID => (int)DataType;

        /// <summary>
        /// The file size of the binary asset.
        /// </summary>
        public int FileSize { get; set; }

        /// <summary>
        /// Size of the large preview blob, returned by GetFileSize for BytesPreview.
        /// </summary>
        public int LargePreviewFileSize { get; set; }
        /// <summary>
        /// Size shared by the small preview and both icon blobs.
        /// </summary>
        public int SmallPreviewFileSize { get; set; }

        /// <summary>
        /// The captured width of the binary asset.
        /// </summary>
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value < 0 ? 0 : value;
            }
        }

        /// <summary>
        /// The captured height of the binary asset.
        /// </summary>
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value < 0 ? 0 : value;
            }
        }

        /// <summary>
        /// The resolution of the binary asset in pixels per inch per the horizontal axis, if relevant.
        /// </summary>
        public float WidthDPI
        {
            get
            {
                return widthDpi;
            }
            set
            {
                // Zero, negative and subnormal values such as 1e-46 all become 0.
                widthDpi = value < float.Epsilon ? 0 : value;
            }
        }

        /// <summary>
        /// The resolution of the binary asset in pixels per inch per the vertical axis, if relevant.
        /// </summary>
        public float HeightDPI
        {
            get
            {
                return heightDpi;
            }
            set
            {
                heightDpi = value < float.Epsilon ? 0 : value;
            }
        }

        /// <summary>
        /// Determines the most important part of the image (e.g. dog's head or pair of eyes in a photo of a dog).
        /// </summary>
        public int? FocusPointX { get; set; }

        /// <summary>
        /// Determines the most important part of the image (e.g. dog's head or pair of eyes in a photo of a dog).
        /// </summary>
        public int? FocusPointY { get; set; }

        /// <summary>
        /// The time at which the binary asset was modified.
        /// </summary>
        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// The time at which the binary asset was stored.
        /// </summary>
        public DateTime StoredDate { get; set; }

        /// <summary>
        /// The time at which the binary asset becomes outdated.
        /// </summary>
        public DateTime? ExpiryDate { get; set; }

        /// <summary>
        /// Any format-specific metadata of the file (e.g. EXIF or ICC profile of an image).
        /// </summary>
        public string Metadata { get; set; }

        /// <summary>
        /// The user ID which last stored the binary asset.
        /// </summary>
        public string UpdatingBy { get; set; }

        /// <summary>
        /// The file extension of the original filename.
        /// </summary>
        public string FileExtension { get; set; }

        /// <summary>
        /// Filename of a file uploaded by the user (e.g. "document.pdf", "image.jpg").
        /// If not set, we deem BinaryDataType to determine a generic name
        /// (e.g. for images it is simply "Image")
        /// </summary>
        public string FileName
        {
            get
            {
                // An empty stored name falls back to a name based on the data type; types other
                // than Image and File give null.
                if (!string.IsNullOrEmpty(fileName)) { return fileName; }
                else if(DataType == BinaryDataType.Image) { return "Image"; }
                else if(DataType == BinaryDataType.File) { return "File"; }
                else return null;
            }
            set
            {
                // The raw value is stored, so after serialisation a generic name such as "Image"
                // is written out as if it were real.
                fileName = value;
            }
        }

        /// <summary>
        /// Checksum of the binary file.
        /// </summary>
        public int Checksum { get; set; }

        #endregion

        public StorageServiceBinaryMetadata() { }
        /// <summary>
        /// Copies through the setters, so negative sizes are clamped; FileName copies the source's
        /// generic name when it has none.
        /// </summary>
        public StorageServiceBinaryMetadata(IStorageServiceBinaryMetadata binData)
        {
            this.ID = binData.ID;
            this.DataType = binData.DataType;
            this.FileSize = binData.FileSize;
            this.Width = binData.Width;
            this.Height = binData.Height;
            this.WidthDPI = binData.WidthDPI;
            this.HeightDPI = binData.HeightDPI;
            this.FocusPointX = binData.FocusPointX;
            this.FocusPointY = binData.FocusPointY;
            this.ModifiedDate = binData.ModifiedDate;
            this.StoredDate = binData.StoredDate;
            this.ExpiryDate = binData.ExpiryDate;
            this.Metadata = binData.Metadata;
            this.UpdatingBy = binData.UpdatingBy;
            this.FileExtension = binData.FileExtension;
            this.FileName = binData.FileName;
            this.Checksum = binData.Checksum;
            this.LargePreviewFileSize = binData.LargePreviewFileSize;
            this.SmallPreviewFileSize = binData.SmallPreviewFileSize;
        }

        public int GetFileSize(BlobColumn blobColumn)
        {
            switch (blobColumn)
            {
                // Each blob column has its own stored size; unknown columns fall back to the main
                // file size.
                case BlobColumn.BytesPreview:
                    return LargePreviewFileSize;
                case BlobColumn.BytesPreviewSmall:
                case BlobColumn.BytesIconSmall:
                case BlobColumn.BytesIconLarge:
                    return SmallPreviewFileSize;
                case BlobColumn.Bytes:
                default:
                    return FileSize;
            }
        }

        public override string ToString()
        {
            // Relies on XML serialisation of the public read/write properties; InitializeFromXml
            // is the reverse.
            XmlSerializer serializer = new XmlSerializer(this.GetType());
            using (var sww = new StringWriter())
            {
                using (XmlWriter writer = new XmlTextWriter(sww) { Formatting = Formatting.Indented })
                {
                    serializer.Serialize(writer, this);

                    return sww.ToString();
                }
            }
        }

        public static StorageServiceBinaryMetadata InitializeFromXml(string xml)
        {
            // Null or whitespace gives null rather than an exception; malformed XML still throws
            // from Deserialize.
            if (string.IsNullOrWhiteSpace(xml)) return null;

            using (var sr = new StringReader(xml))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(StorageServiceBinaryMetadata));
                return serializer.Deserialize(sr) as StorageServiceBinaryMetadata;
            }
        }

        public DataTable ToDataTable()
        {
            // Builds a one-row table with untyped (string) columns, so every value is stored as
            // text.
            var dt = new DataTable("BinaryMetadata");

            dt.Columns.Add("ID");
            dt.Columns.Add("FileName");
            dt.Columns.Add("FileExtension");

            dt.Columns.Add("DataType");
            dt.Columns.Add("DataTypeID");

            dt.Columns.Add("FileSize");
            dt.Columns.Add("Width");
            dt.Columns.Add("Height");
            dt.Columns.Add("WidthDPI");
            dt.Columns.Add("HeightDPI");
            dt.Columns.Add("FocusPointX");
            dt.Columns.Add("FocusPointY");

            dt.Columns.Add("ModifiedDate");
            dt.Columns.Add("StoredDate");
            dt.Columns.Add("ExpiryDate");

            dt.Columns.Add("Metadata");

            dt.Columns.Add("Checksum");

            dt.Columns.Add("LargePreviewFileSize");
            dt.Columns.Add("SmallPreviewFileSize");

            dt.Columns.Add("UpdatingBy");

            var row = dt.NewRow();
            row["ID"] = this.ID;
            row["FileName"] = this.FileName;
            row["FileExtension"] = this.FileExtension;
            row["DataType"] = this.DataType;
            row["DataTypeID"] = this.DataTypeID;
            row["FileSize"] = this.FileSize;
            row["Width"] = this.Width;
            row["Height"] = this.Height;
            row["WidthDPI"] = this.WidthDPI;
            row["HeightDPI"] = this.HeightDPI;
            // Null nullable values are not changed to DBNull.Value here before being assigned to
            // the cell.
            row["FocusPointX"] = this.FocusPointX;
            row["FocusPointY"] = this.FocusPointY;
            row["ModifiedDate"] = this.ModifiedDate;
            row["StoredDate"] = this.StoredDate;
            row["ExpiryDate"] = this.ExpiryDate;
            row["Metadata"] = this.Metadata;
            row["Checksum"] = this.Checksum;
            row["LargePreviewFileSize"] = this.LargePreviewFileSize;
            row["SmallPreviewFileSize"] = this.SmallPreviewFileSize;
            row["UpdatingBy"] = this.UpdatingBy;


            dt.Rows.Add(row);
            return dt;
        }
    }
}
