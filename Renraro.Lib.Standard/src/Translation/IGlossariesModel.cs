/*
 * Exposes a read-only list of glossaries with a message about duplicates.
 */
using System.Collections.Generic;

namespace Renraro.Translation
{
    public interface IGlossariesModel
    {
        IList<DeepLGlossaryMonolingual> Glossaries { get;  }
        string DuplicateMessage { get; }
    }
}
