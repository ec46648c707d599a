using System.Collections.Generic;

namespace Renraro.Translation
{
    /// <summary>
    /// Represents a model for managing a collection of glossaries.
    /// </summary>
    public interface IGlossariesModel
    {
        /// <summary>
        /// A List with the different glossaries
        /// </summary>
        IList<DeepLGlossaryMonolingual> Glossaries { get; }

        /// <summary>
        /// Returns a message that should be displayed when there is a duplicate glossary
        /// </summary>
        string DuplicateMessage { get; }
    }
}
