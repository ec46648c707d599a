using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Extensions.Logging;
using NExifTool;
using Renraro.Lib;
using Renraro.Utils;
using Renraro.Logging;
using Renraro.Extensions.Xml;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Drawing
{
	/// <summary>This class provides some methods for working with EXIF image metadata.</summary>
	public class PImageMetadata
	{
		private static readonly ILogger _logger = LoggerFactory.Instance.CreateLogger<PImageMetadata>();

		public const string IMAGE_METADATA_PARAM_DIRECTORY = "Directory";
		public const string IMAGE_METADATA_PARAM_SUB_DIRECTORY = "SubDirectory";
		public const string IMAGE_METADATA_PARAM_ID = "ParameterId";
		public const string IMAGE_METADATA_PARAM_NAME = "ParameterName";
		public const string IMAGE_METADATA_PARAM_VALUE = "ParameterValue";

		/// <summary>
		/// This extracts the metadata from the given file into the returning datatable
		/// Only call this function if you know that the file is a readable image file, because EXIFTool crashes routinely
		/// </summary>
		/// <param name="filePath">The path of the file, must end with one of the supported image format extentions</param>
		/// <param name="includeBinaryData">Whether also to include binary parameters </param>
		/// <param name="cancellationToken">Can be passed to cancel the operation</param>
		/// <returns>A datatable with the metadata</returns>
		public static DataTable GetMetadataAsDatatableFromImageFile(string filePath, bool includeBinaryData = false, CancellationToken cancellationToken = default)
		{
			// A blank path or a missing file returns null instead of throwing.
			if (String.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
			{
				return null;
			}

			// ExifTool only runs for formats that PImageIO recognises, which limits the inputs it
			// is given.
			PImageFormat format = PImageIO.GetImageFormat(filePath);
			if (format == PImageFormat.NotRecognized)
			{
				return null;
			}

			return getMetadataFromFile(filePath, includeBinaryData, cancellationToken);
		}

		/// <summary>
		/// This extracts the metadata from the given filedata by writing it to a temporary file into the returning datatable
		/// </summary>
		/// <param name="fileData">The filedata</param>
		/// <param name="extension">The original file extension</param>
		/// <param name="includeBinaryData">Whether also to include binary parameters </param>
		/// <param name="cancellationToken">Can be passed to cancel the operation</param>
		/// <returns>A datatable with the metadata</returns>
		public static DataTable GetMetadataAsDatatableFromImageData(byte[] fileData, string extension, bool includeBinaryData = false, CancellationToken cancellationToken = default)
		{
			if (fileData == null || String.IsNullOrWhiteSpace(extension))
			{
				return null;
			}

			PImageFormat format = PImageIO.GetImageFormat(extension);
			if (format == PImageFormat.NotRecognized)
			{
				return null;
			}

			// ExifTool reads from a path, so the bytes go to a temporary file. The table is fully
			// built before the using block disposes it.
			using (TempFile tmpFile = new TempFile(fileData))
			{
				return getMetadataFromFile(tmpFile.FilePath, includeBinaryData, cancellationToken);
			}
		}

		/// <summary>
		/// This gets the metadata as a Xml string from the given filepath
		/// </summary>
		/// <param name="filePath">The path of the file, must end with one of the supported image format extentions</param>
		/// <param name="includeBinaryData">Whether also to include binary parameters </param>
		/// <param name="cancellationToken">Can be passed to cancel the operation</param>
		/// <returns>The xml as a string</returns>
		public static string GetMetadataAsXmlFromImageFile(string filePath, bool includeBinaryData = false, CancellationToken cancellationToken = default)
		{
			DataTable dataTable = GetMetadataAsDatatableFromImageFile(filePath, includeBinaryData, cancellationToken);
			if (dataTable == null)
			{
				return null;
			}

			var fileMetadata = DataTableUtils.Serialize(dataTable);

			//Need to escape line breaks in the xml string, since otherwise parameters with multiple lines will be broken when used in Drive
			fileMetadata = fileMetadata.Replace("\r", "&#13;").Replace("\n", "&#10;");

			return fileMetadata;
		}

		/// <summary>
		/// This gets the metadata as a Xml string from the given filepath
		/// </summary>
		/// <param name="fileData">The filedata</param>
		/// <param name="extension">The original file extension</param>
		/// <param name="includeBinaryData">Whether also to include binary parameters </param>
		/// <param name="cancellationToken">Can be passed to cancel the operation</param>
		/// <returns>The xml as a string</returns>
		public static string GetMetadataAsXmlFromImageData(byte[] fileData, string extension, bool includeBinaryData = false, CancellationToken cancellationToken = default)
		{
			DataTable dataTable = GetMetadataAsDatatableFromImageData(fileData, extension, includeBinaryData, cancellationToken);
			if (dataTable == null)
			{
				return null;
			}

			var fileMetadata = DataTableUtils.Serialize(dataTable);

			//Need to escape line breaks in the xml string, since otherwise parameters with multiple lines will be broken when used in Drive
			fileMetadata = fileMetadata.Replace("\r", "&#13;").Replace("\n", "&#10;");

			return fileMetadata;
		}

		/// <summary>
		/// Builds a table with five string columns. Errors are logged and rethrown, so a caller
		/// never gets a partial table.
		/// </summary>
		private static DataTable getMetadataFromFile(string filePath, bool includeBinaryData, CancellationToken cancellationToken)
		{
			DataTable dataTable = new DataTable("Metadata");
			dataTable.Columns.Add(IMAGE_METADATA_PARAM_DIRECTORY, typeof(string));
			dataTable.Columns.Add(IMAGE_METADATA_PARAM_SUB_DIRECTORY, typeof(string));
			dataTable.Columns.Add(IMAGE_METADATA_PARAM_ID, typeof(string));
			dataTable.Columns.Add(IMAGE_METADATA_PARAM_NAME, typeof(string));
			dataTable.Columns.Add(IMAGE_METADATA_PARAM_VALUE, typeof(string));

			_logger.LogInformation(@"Getting EXIF metadata for file '{FilePath}'", filePath);

			var stopwatch = Stopwatch.StartNew();

			try
			{
				var options = new ExifToolOptions
				{
					IncludeBinaryTags = includeBinaryData,
				};

				var exifTool = new ExifTool(options);
				// Result blocks the calling thread. A failure or a cancellation arrives wrapped in
				// an AggregateException.
				var tagTask = exifTool.GetTagsAsync(filePath, cancellationToken);

				// Materialize the IEnumerable
				var tags = tagTask.Result.ToList();

				// Ensure parameters are kept in its group order
				var metadataGroups = new Dictionary<string, List<DataRow>>();

				foreach (var tag in tags)
				{
					// NewRow only creates a detached row with the table's schema. It is added to
					// the table after grouping.
					var newRow = dataTable.NewRow();

					var directory = "";
					var subDirectory = "";
					// The group is split at the first colon only. For example, "A:B:C" gives
					// directory "A" and subdirectory "B:C". A null or empty group gives two empty
					// strings and is grouped under "".
					if (!String.IsNullOrEmpty(tag.Group))
					{
						if (tag.Group.Contains(":"))
						{
							var parts = tag.Group.Split(new[] {':'}, 2);
							directory = parts[0];
							subDirectory = parts[1];
						}
						else
						{
							directory = tag.Group;
						}
					}
					
					newRow[IMAGE_METADATA_PARAM_DIRECTORY] = directory;
					newRow[IMAGE_METADATA_PARAM_SUB_DIRECTORY] = subDirectory;
					newRow[IMAGE_METADATA_PARAM_ID] = tag.Name;
					// The tag name goes into the Id column, and the Name column is always left
					// empty.
					newRow[IMAGE_METADATA_PARAM_NAME] = "";
					newRow[IMAGE_METADATA_PARAM_VALUE] = tag.Value;

					if (metadataGroups.ContainsKey(directory))
					{
						if (metadataGroups[directory] == null)
						{
							metadataGroups[directory] = new List<DataRow>(new[] { newRow });
						}
						else
						{
							metadataGroups[directory].Add(newRow);
						}
					}
					else
					{
						metadataGroups.Add(directory, new List<DataRow>(new[] { newRow }));
					}
				}

				// Move all groups and its orderded params into the metadataTable
				if (metadataGroups != null && metadataGroups.Count > 0)
				{
					foreach (var tagGroup in metadataGroups.Keys)
					{
						foreach (var tagParam in metadataGroups[tagGroup])
						{
							dataTable.Rows.Add(tagParam);
						}
					}
				}
				
			}
			catch (Exception ex)
			{
				_logger.LogWarning(ex, "Failed to retrieve EXIF metadata for file '{FilePath}'", filePath);
				throw;
			}

			stopwatch.Stop();

			_logger.LogInformation("Found {Rows} rows of EXIF metadata for file '{FilePath}'. Took {ExifDuration:00} msec.", dataTable.Rows.Count, filePath, stopwatch.ElapsedMilliseconds);

			// This runs before either XML method serialises the table, so both of them get the
			// cleaned table.
			dataTable.RemoveInvalidXmlCharacters();

			return dataTable;
		}
	}
}
