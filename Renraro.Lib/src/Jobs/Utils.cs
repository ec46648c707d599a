/*
 * Provides string-to-enum parsing and sorts LogSource values by job kind and by tier using fixed
 * membership lists. GetLogSources walks every nonzero LogSource value and keeps those that pass
 * its optional job-kind and tier filters. The by-tier and by-job-kind methods each call it with
 * one filter set.
 */
using Renraro.Formatters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Jobs
{
    public static class EnumHelper
    {

        public static T ToEnum<T>(this string value)
        {
            // Enum.Parse is case-sensitive here and throws ArgumentException for unknown names. It
            // also accepts numeric strings, returning that value even if the enum defines no
            // member for it.
            return (T)Enum.Parse(typeof(T), value);
        }



    }


    public static class EnumConstants
    {
        /// <summary>
        /// A source can sit in several lists: Worker is both an application-server source and a
        /// data-handling source.
        /// </summary>
        static List<LogSource> applicationServerLogSources = 
            new List<LogSource>() { LogSource.Main, LogSource.Maintenance, LogSource.Worker };

        static List<LogSource> clientLogSources =
            new List<LogSource>() { LogSource.BinaryManager, LogSource.Download, LogSource.Upload, LogSource.ClientMaintenance };

        static List<LogSource> jobHandlingLogSources =
            new List<LogSource>() { LogSource.Worker, LogSource.Download, LogSource.Upload }; 

        static List<LogSource> systemLogSources =
            new List<LogSource>() { LogSource.Main, LogSource.Maintenance, LogSource.BinaryManager, LogSource.ClientMaintenance, LogSource.BinaryMigration }; 




        // 1. Query from here
        public static List<LogSource> GetLogSourcesByTier(Tier tier)
        {
            var result = GetLogSources(null, tier);
            return result;
        }

        public static List<LogSource> GetLogSourcesByJobKind(JobKind jobKind)
        {
            var result = GetLogSources(jobKind);
            return result;
        }

        // 2.
        public static List<LogSource> GetLogSources(JobKind? jobKind = null, Tier? tier = null)
        {
            // A null filter is skipped, so calling with no arguments returns all nonzero values.
            // With DataHandling and ApplicationServer only Worker survives, as it is the one
            // source in both lists. BinaryMigration is in no tier list, so any tier filter drops
            // it.
            var result = Enum.GetValues(typeof(LogSource))
                .Cast<LogSource>()
                .Where(ls => ls != 0)
                .Where(ls => !jobKind.HasValue || IsOfJobKind(ls, jobKind.Value))
                .Where(ls => !tier.HasValue || IsInTier(ls, tier.Value))
                .ToList();

            return result;
        }

        // 3.
        public static bool IsOfJobKind(LogSource logSource, JobKind jobKind)
        {
            // Job kinds other than DataHandling and System match no source.
            var result =
                jobKind == JobKind.DataHandling && jobHandlingLogSources.Contains(logSource) ||
                jobKind == JobKind.System && systemLogSources.Contains(logSource);

            return result;
        }

        // 4.
        public static bool IsInTier(LogSource logSource, Tier tier)
        {
            // Tiers other than ApplicationServer and Client match no source.
            var result =
                tier == Tier.ApplicationServer && applicationServerLogSources.Contains(logSource) ||
                tier == Tier.Client && clientLogSources.Contains(logSource);

            return result;
        }
    }
}
