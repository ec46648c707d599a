using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Renraro.Utils;

namespace Renraro.RichText {
  /// <summary>
  /// Contains logic regarding the transformation of text to and from html.Use TextOutputKind to control which kind of transformation should be performed.
  /// </summary>
  /// 
  public static class HtmlHelper {

    /// <summary>
    /// Produce text from html input
    /// </summary>
    /// <param name="html"></param>
    /// <param name="textOutputKind"></param>
    /// <returns></returns>
    public static string ExtractText(string html, TextOutputKind textOutputKind) {
      // Both null and empty input give an empty string, never null.
      if (string.IsNullOrEmpty(html)) {
        return string.Empty;
      }

      //1. Decode entities (because these may contain embedded tags which when cleared by the regex removes other valid data)
      var result = WebUtility.HtmlDecode(html);

      //2. Remove html tags (some might be left behind. For example a missing final > character)
      result = Regex.Replace(result, "<.*?>", string.Empty);


      // Only "\n" is replaced, so a "\r" from "\r\n" stays in the first three kinds. A tag that
      // spans a line break survives step 2, because "." does not match "\n".
      if (textOutputKind == TextOutputKind.TextWithoutReturns) {
        result = result.Replace("\n", "");
      } else if (textOutputKind == TextOutputKind.TextWithReturnsAsSpaces) {
        result = result.Replace("\n", " ");
      }  else if (textOutputKind == TextOutputKind.TextWithReturnsAsArrows) {
        result = result.Replace("\n", "↵");
      } else if (textOutputKind == TextOutputKind.TextWithReturns) {
        result = StringHelper.NormalizeLineEndings(result);
      }

      return result;
    }



    /// <summary>
    /// Produce a very basic html result from some text. Will split into line breaks (<p>-tags) according to line breaks in the text.
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static string TextToHtml(string text) {
      // Only "\r\n" splits, so a bare "\n" stays inside one paragraph. The text is inserted as it
      // is, html-encoded. For example, "a\r\nb" gives "<p>a</p>\n<p>b</p>" and "" gives "<p></p>". Null input
      // throws.
      var lines = text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
      var ps = lines.Select(x => "<p>" + WebUtility.HtmlEncode(x) + "</p>").ToList();
      var html = string.Join("\n", ps);
      return html;
    }


  }
}
