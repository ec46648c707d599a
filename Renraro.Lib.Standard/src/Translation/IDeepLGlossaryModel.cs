/*
 * Describes a glossary by id, name, creation time, dictionaries, readiness and file format,
 * storing the format as one byte.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Translation
{
    public interface IGlossaryModel
    {
        Guid? GlossaryId { get; set; }
        string Name { get; set; }
        DateTime CreationTime { get; set; }
        List<DeepLGlossaryDictionaryModel> Dictionaries { get; set; }
        bool Ready { get; set; }

        DeepLGlossaryType Format { get; set; }
    }
    
    public enum DeepLGlossaryType : byte
    {
        /// <summary>
        /// TSV is zero, so it is the default Format.
        /// </summary>
        TSV = 0,
        CSV = 1
    }
}
