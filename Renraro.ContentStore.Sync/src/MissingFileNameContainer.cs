/*
 * Builds a map from binary id to a file name when it is constructed, by asking the loader for a
 * table of names and extensions and joining each row's name and extension. After construction the
 * map does not change and is read only through TryGetValue.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Renraro.Data;
using Lorviro;

namespace Renraro.ContentStore.Sync
{
    public class MissingFileNameContainer
    {
        private readonly Dictionary<System.Guid, string> _fileNameDictionary;

        public bool TryGetValue(System.Guid fileId, out string fileName)
        {
            return _fileNameDictionary.TryGetValue(fileId, out fileName);
        }

        public MissingFileNameContainer(IMissingFileNameBinaryIdLoader missingFileNameBinaryIdLoader, List<System.Guid> binaryIds)
        {
            _fileNameDictionary = new Dictionary<System.Guid, string>();

            var binaryIdsWithNamesDataTable = missingFileNameBinaryIdLoader.GetDataTableWithFileNames(binaryIds);

            foreach (var dataRow in binaryIdsWithNamesDataTable.Rows.Cast<System.Data.DataRow>())
            {
                var binaryId = dataRow.Field<System.Guid?>("BinaryID");
                var fileName = dataRow.Field<string>("FileName");
                var fileExtension = dataRow.Field<string>("FileExtension");

                // Rows with a null BinaryID are skipped, so those ids stay out of the map and
                // TryGetValue reports false for them.
                if (binaryId != null)
                {
                    string fileNameWithExtension = constructFileNameWithExtension(
                        binaryId.Value, fileName, fileExtension);

                    // The query can return two rows for the same binary, for example
                    // from several Specs rows; the first row is kept.
                    if (!_fileNameDictionary.ContainsKey(binaryId.Value))
                        _fileNameDictionary.Add(binaryId.Value, fileNameWithExtension);
                }
            }
        }

        /// <summary>
        /// Uses the Guid text of the binary id when the name is null or empty, and adds a dot only
        /// when there is an extension: ("report", "pdf") gives "report.pdf", while (null, "") gives
        /// the bare Guid string.
        /// </summary>
        private string constructFileNameWithExtension(System.Guid binaryId, string fileName, string fileExtension)
        {
            string namePart = !string.IsNullOrEmpty(fileName) ? fileName : binaryId.ToString();
            string extPart = !string.IsNullOrEmpty(fileExtension) ? "." + fileExtension : "";
            return namePart + extPart;
        }

        public override string ToString()
        {
            return $"Binaries: {_fileNameDictionary.Count}";
        }
    }
}
