using System;
using System.Collections.Generic;


namespace Renraro.Translation
{
    /// <summary>
    /// Represents a model for a glossary that can be used for translation.
    /// </summary>
    public interface IGlossaryModel
    {
        /// <summary>
        /// The id of the glossary, in the correct format to be used when calling the DeepL API
        /// </summary>
        Guid? GlossaryId { get; set; }

        /// <summary>
        /// A unique name that identifies the glossary
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// A <see cref="DateTime"/> object that represents the creation time of the glossary
        /// </summary>
        DateTime CreationTime { get; set; }

        /// <summary>
        /// A list of the diffierent dictionaries for the glossary
        /// </summary>
        List<DeepLGlossaryDictionaryModel> Dictionaries { get; set; }

        /// <summary>
        /// A boolean value indicating if the glossary is ready to be used
        /// </summary>
        bool Ready { get; set; }

        /// <summary>
        /// The format of the glossary
        /// </summary>
        DeepLGlossaryType Format { get; set; }
    }
}
