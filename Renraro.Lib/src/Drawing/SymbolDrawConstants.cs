/*
 * Holds size limits shared by all symbol drawing, plus per-use settings for the top offset and
 * border that are fixed once the object is built.
 */
namespace Renraro.Drawing
{
    /// <summary>
    /// Summary description for SymbolDrawConstants.
    /// </summary>
    public class SymbolDrawConstants
    {
        public static readonly int MaxSymbolSizeInPixels = 15;
        public static readonly int HorisontalPaddingInPixels = 1;
        public static readonly int VerticalPaddingInPixels = 1;

        public readonly int SpaceSurroundingSymbol;
        public readonly int SpaceFromTopBorder;
        public readonly DrawBorder DrawBorder;

        /// <summary>
        /// Only the top offset and the border choice are set here; SpaceSurroundingSymbol keeps its
        /// default of zero.
        /// </summary>
        public SymbolDrawConstants(int spaceFromTopBorder, DrawBorder drawBorder)
        {
            SpaceFromTopBorder = spaceFromTopBorder;
            this.DrawBorder = drawBorder;
        }
    }
}
