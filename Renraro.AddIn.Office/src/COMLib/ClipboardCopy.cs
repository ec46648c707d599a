using System;

namespace Renraro.COMLib
{
    public static class ClipboardCopy
    {
        /// <summary>
        /// True when the text is a GUID (the id of a stored binary such as an image).
        /// </summary>
        public static bool TryGetGuid(string text, out Guid guid)
        {
            return Guid.TryParse(text, out guid);
        }
    }
}
