/*
 * Decides whether text holds HTML: a cheap bracket check first, then an AngleSharp parse that
 * looks for a known tag among the body's top-level elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AngleSharp.Dom;
using AngleSharp.Html.Parser;

namespace Renraro.Translation;

public static class HtmlHandler
{
    /// <summary>
    /// The comparer ignores case because AngleSharp reports HTML tag names in upper case.
    /// </summary>
    private static readonly HashSet<string> KnownTags = new(StringComparer.InvariantCultureIgnoreCase)
    {
        "p", "div", "span", "br", "ul", "ol", "li", "strong", "em",
        "table", "tr", "td", "th", "a", "img", "section", "article", "header", "footer"
    };

    public static bool ContainsHtml(string? input)
    {
        if (string.IsNullOrWhiteSpace(input))
            return false;

        if (!input.Contains('<') || !input.Contains('>'))
            return false;

        var parser = new HtmlParser();
        var document = parser.ParseDocument(input);
        // Only the body's direct children count, so "<foo><p>x</p></foo>" gives false.
        return document.Body?.Children.Any(e => KnownTags.Contains(e.TagName)) ?? false;
    }
}
