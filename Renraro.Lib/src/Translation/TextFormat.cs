namespace Renraro.Translation
{
    /// <summary>
    /// An enum that represents the text format to be used when translating texts
    /// </summary>
    public enum TextFormat
    {
        /// <summary>
        /// No text format has been specified
        /// </summary>
        Unknown,

        /// <summary>
        /// The text is plain text
        /// </summary>
        PlainText,

        /// <summary>
        /// The text to be translated is in html format
        /// </summary>
        Html
    }
}
