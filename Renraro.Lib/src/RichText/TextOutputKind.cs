/*
 * How line breaks appear in text output: kept, spaces, arrows, or removed.
 */
namespace Renraro.RichText
{
    public enum TextOutputKind
    {
        TextWithReturns,
        TextWithReturnsAsSpaces,
        TextWithReturnsAsArrows,
        TextWithoutReturns,
    }
}
