/*
 * Provides images for import states, import log levels and a log-line marker, looked up by enum
 * member. The private constructor passes the enum type to BaseImageCollection. A single shared
 * instance, made lazily, serves every call of the static getter, which forwards the enum value to
 * GetImageByEnum.
 */
using System.Drawing;

namespace Renraro.Media
{
   public class ImportStandardItemsImageCollection : BaseImageCollection
   {
      private static ImportStandardItemsImageCollection _instance;

      public enum ImportStandardItemsImageEnum
      {
         Import_Pending,
         Import_Running,
         Import_Completed,
         Import_Warning,
         Import_Cancelled,
         Import_Failed,
         ImportLogType_Info,
         ImportLogType_Warning,
         ImportLogType_Error,
         Import_LogLineHasInfo,
      }

      private ImportStandardItemsImageCollection() : base(typeof(ImportStandardItemsImageEnum)) { }

      private static ImportStandardItemsImageCollection instance
      {
         get
         {
            // The instance is created on the first request, so the base collection is built only
            // once an image is first asked for.
            if (_instance == null)
               _instance = new ImportStandardItemsImageCollection();
            return _instance;
         }
      }

      public static Image GetImportStandardItemsImage(ImportStandardItemsImageEnum importStandardItemsImageEnum)
      {
         return instance.GetImageByEnum(importStandardItemsImageEnum);
      }
   }
}
