/*
 * Abstracts loading a table of file names and extensions for a list of binary ids.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Renraro.Data;
using Lorviro;

namespace Renraro.ContentStore.Sync
{
    public interface IMissingFileNameBinaryIdLoader
    {
        DataTable GetDataTableWithFileNames(List<System.Guid> binaryIds);
    }
}
