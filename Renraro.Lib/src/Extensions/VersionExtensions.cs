/*
 * Compares two versions part by part (Major, Minor, Build, then Revision), looking only at the
 * first significantParts of them; the first differing part decides -1 or 1. For example, 1.2.3
 * against 1.2.9 gives 0 with significantParts 2 but -1 with 3. Zero or fewer parts always gives 0.
 */
using Renraro.Lib.Exceptions;
using System;

namespace Renraro.Extensions;

public static class VersionExtensions
{
    public static int CompareTo(this System.Version version, Version otherVersion, int significantParts)
    {
        if (version == null) throw new ArgumentNullException(nameof(version));
        // A null other version ranks below any version.
        if (otherVersion == null) return 1;

        if (version.Major != otherVersion.Major && significantParts >= 1)
        {
            if (version.Major <= otherVersion.Major) return -1;
            return 1;
        }

        if (version.Minor != otherVersion.Minor && significantParts >= 2)
        {
            if (version.Minor <= otherVersion.Minor) return -1;
            return 1;
        }

        if (version.Build != otherVersion.Build && significantParts >= 3)
        {
            if (version.Build <= otherVersion.Build) return -1;
            return 1;
        }

        if (version.Revision != otherVersion.Revision && significantParts >= 4)
        {
            if (version.Revision <= otherVersion.Revision) return -1;
            return 1;
        }
        
        return 0;
    }
}
