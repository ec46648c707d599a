/*
 * Unknown comes first, so it is the default value.
 */
namespace Renraro.Translation
{
    public enum TextFormat
    {
        Unknown,
        PlainText,
        Html
    }
}
