using System.IO;
using System.Text;

namespace Renraro.Utils
{
  /// <summary>
  /// Works like a StringWriter class, but instead of UTF-16 encoding uses an instance of UTF-8 class
  /// </summary>
  public class Utf8StringWriter : StringWriter
  {
    /// <summary>
    /// A shared instance of UTF8Encoding without a BOM. Its value is reported to writers, and the
    /// declaration then reads encoding="utf-8".
    /// </summary>
    static System.Text.Encoding encoding = new UTF8Encoding(false); // false (encoderShouldEmitUTF8Identifier): the byte order mark (preamble) is not emitted

    public override Encoding Encoding
    {
      get { return encoding; }
    }
  }
}
