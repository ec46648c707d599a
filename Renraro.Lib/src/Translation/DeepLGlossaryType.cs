namespace Renraro.Translation
{
    /// <summary>
    /// An enum that is used to define the available glossary types.
    /// </summary>
    public enum DeepLGlossaryType : byte
    {
        /// <summary>
        /// The glossary file must be in the TSV-format
        /// </summary>
        TSV = 0,

        /// <summary>
        /// The glossary file must be in the CSV-format
        /// </summary>
        CSV = 1
    }
}
