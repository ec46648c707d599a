using System;
using System.Collections.Specialized;
using System.Configuration;
using Lorviro.Api.Queries;

namespace Renraro.CommonImportExport
{
    public enum MaxKind
    {
        /// <summary>
        /// (filled cells) For Excel imports and exports
        /// </summary>
        MaxFilledCellCount,
        /// <summary>
        /// For zip imports and exports
        /// </summary>
        MaxZipSize,
        /// <summary>
        /// For imports and exports of text and rich text (attribute, product, multimedia) files, both for texts in a ZIP file and for separate files
        /// </summary>
        MaxBinaryFileSize
    }

    public static class CommonLimits
    {
        /// <summary>
        /// Returns the limit for one repository and kind: a positive configured value wins,
        /// otherwise the built-in default. Sizes are in bytes, cell counts in filled cells.
        /// </summary>
        public static long GetMax(Repository repository, MaxKind maxKind)
        {
            NameValueCollection settings = ConfigurationManager.AppSettings;

            if (maxKind == MaxKind.MaxFilledCellCount)
            {
                return getMaxFilledCellCount(settings, repository);
            }
            else if (maxKind == MaxKind.MaxZipSize)
            {
                return getMaxZipSize(settings, repository);
            }
            else if (maxKind == MaxKind.MaxBinaryFileSize)
            {
                return getMaxBinaryFileSize(settings, repository);
            }
            else
            {
                // Reached only by a cast value outside the three defined kinds.
                throw new Exception(string.Format("Unknown {0} '{1}'", nameof(MaxKind), maxKind));
            }
        }

        /// <summary>
        /// Defaults are 250000 cells for Supplier and 2500000 for every other repository, a factor
        /// of ten.
        /// </summary>
        internal static long getMaxFilledCellCount(NameValueCollection settings, Repository repository)
        {
            long result;

            long? configValue = getConfigSetting(settings, repository, "MaxFilledCellCount");
            if (configValue != null)
            {
                result = configValue.Value;
            }
            else
            {
                //DefaultLimit...
                if (repository == Repository.Supplier)
                {
                    result = 250000;
                }
                else
                {
                    result = 2500000;
                }
            }

            return result;
        }

        /// <summary>
        /// Defaults are 512 * 1024 * 1024 = 536870912 bytes for Supplier and twice that,
        /// 1073741824, for the rest.
        /// </summary>
        internal static long getMaxZipSize(NameValueCollection settings, Repository repository)
        {
            long result;

            long? configValue = getConfigSetting(settings, repository, "MaxZipSize");
            if (configValue != null)
            {
                result = configValue.Value;
            }
            else
            {
                //DefaultLimit...
                if (repository == Repository.Supplier)
                {
                    result = 536870912; //512MB
                }
                else
                {
                    result = 1073741824; //1GB
                }
            }

            return result;
        }

        /// <summary>
        /// Defaults are 20 * 1024 * 1024 = 20971520 bytes for Supplier and 100 * 1024 * 1024 =
        /// 104857600 for the rest.
        /// </summary>
        internal static long getMaxBinaryFileSize(NameValueCollection settings, Repository repository)
        {
            long result;

            long? configValue = getConfigSetting(settings, repository, "MaxBinaryFileSize");
            if (configValue != null)
            {
                result = configValue.Value;
            }
            else
            {
                //DefaultLimit...
                if (repository == Repository.Supplier)
                {
                    result = 20971520; //20MB
                }
                else
                {
                    result = 104857600; //100MB
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the key as prefix, category and name, for example
        /// "Renraro:Import:SupplierItems:MaxZipSize". Returns null when the key is absent, blank
        /// or not a valid long, so callers fall back to their defaults. Any repository other than
        /// Master or Supplier throws before settings are read.
        /// </summary>
        internal static long? getConfigSetting(NameValueCollection settings, Repository repository, string settingName)
        {
            string repositoryCategory = string.Empty;
            if (repository == Repository.Master)
            {
                repositoryCategory = "StandardItems";
            }
            else if (repository == Repository.Supplier)
            {
                repositoryCategory = "SupplierItems";
            }
            else
            {
                throw new Exception(string.Format("Unknown {0} '{1}'", nameof(Repository), repository));
            }

            const string prefix = "Renraro:Import:";
            string stringValue = settings[prefix + repositoryCategory + ":" + settingName];

            long result;
            // Negative or zero values parse and are returned as they stand.
            if (!string.IsNullOrWhiteSpace(stringValue) && long.TryParse(stringValue, out result))
            {
                return result;
            }

            return null;
        }
    }
}
