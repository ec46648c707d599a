/*
 * Looks up tagged text bricks in a printed document. TryGetRenraroContext reads two numeric ids
 * from a brick whose Value is "IndexMarker", and Find walks a brick tree depth-first for the first
 * text brick whose Value matches a tag. Both compare tags ignoring case, and a null Value compares
 * as an empty string, so it never matches a non-empty tag.
 */
using System;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Native;

namespace Renraro.Extensions.DevExpress.XtraPrinting
{
    public static class BrickBaseExtensions
    {
        /// <summary>
        /// Returns true for any text brick tagged "IndexMarker", even when neither id parses. Text
        /// is split on ':', so "12:34" gives 12 and 34, "12" gives 12 and null, and "x:5" gives
        /// null and 5.
        /// </summary>
        public static bool TryGetRenraroContext(this BrickBase brickBase, out int? catalogID, out int? itemID)
        {
            catalogID = itemID = null;
            var textBrick = brickBase as TextBrick;
            if (null != textBrick)
            {
                if (String.Compare(textBrick.Value?.ToString() ?? "", "IndexMarker", true) == 0)
                {
                    var parts = textBrick.Text.Split(':');
                    catalogID = idFrom(parts, 0);
                    itemID = idFrom(parts, 1);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns null when the index is past the end or the part is not an Int32, so a missing or
        /// non-numeric part becomes null rather than zero.
        /// </summary>
        private static int? idFrom(string[] parts, int index)
        {
            var id = 0;
            if (parts.Length > index && Int32.TryParse(parts[index], out id))
            {
                return id;
            }
            return null;
        }
        /// <summary>
        /// Searches the brick itself first, then each composite child recursively, then a page's
        /// inner bricks. The first match wins, and null means there was no match.
        /// </summary>
        public static Brick Find(this BrickBase brick, string tagText)
        {
            var textBrick = brick as TextBrick;
            if (null != textBrick  &&  String.Compare(textBrick.Value?.ToString() ?? "", tagText, true) == 0)
            {
                return textBrick;
            }
            if (brick as CompositeBrick is var cBrick &&  null != cBrick )
            { 
                foreach (Brick childBrick in cBrick)
                {
                    var b = Find(childBrick, tagText);
                    if (null != b)
                    {
                        return b;
                    }
                }
            }
            // On a page, direct text children and bricks nested inside composite children are searched.
            if (brick is PSPage pBrick)
            {
                foreach (Brick childBrick in pBrick.InnerBricks)
                {
                    if (childBrick is TextBrick directText  &&  String.Compare(directText.Value?.ToString() ?? "", tagText, true) == 0)
                    {
                        return directText;
                    }
                    if (childBrick is CompositeBrick composite)
                    {
                        foreach (Brick innerBrick in composite)
                        {
                            var foundInner = Find(innerBrick, tagText);
                            if (null != foundInner)
                            {
                                return foundInner;
                            }
                        }
                    }
                }
            }
            return null;
        }
    }
}
