/*
 * Produces and recognises masked forms of a key string, where MaskingType sets how many characters
 * stay visible at the start and end and how long the run of asterisks between them is. Both public
 * methods read these settings through the private switches, which throw
 * ArgumentOutOfRangeException for any MaskingType they do not list.
 */
using Renraro.Lib.Exceptions;
using System;

namespace Renraro.Utils
{
  public static class MaskedStringUtils
  {
    public static string MaskApiKey(string apiKey, MaskingType maskingType)
    {
      // Null or empty is returned as given before the masking type is looked at, so an unlisted
      // type does not throw for such input.
      if (string.IsNullOrEmpty(apiKey))
        return apiKey;

      // Always return only the mask if the original value is too short (to avoid revealing any parts of it)
      if (apiKey.Length <= visibleStart(maskingType) + visibleEnd(maskingType))
        return maskString(maskingType);

      // The result is start plus mask plus end: with Masked6And4Length30 a 20-character key gives
      // 6 + 30 + 4 = 40 characters. FullyLength8 keeps nothing, so every non-empty key becomes
      // eight asterisks.
      string firstSection = apiKey.Substring(0, visibleStart(maskingType));
      string lastSection = apiKey.Substring(apiKey.Length - visibleEnd(maskingType), visibleEnd(maskingType));
      return firstSection + maskString(maskingType) + lastSection;
    }

    public static bool IsApiKeyMasked(string apiKey, MaskingType maskingType)
    {
      if (string.IsNullOrEmpty(apiKey))
        return false;

      // Detect a value that consists of the mask only
      if (apiKey == maskString(maskingType))
        return true;

      // Detect only the middle string (e.g to be able to detect `"*************`)
      if (apiKey.Length >= visibleStart(maskingType) + maskString(maskingType).Length)
      {
        // Only the mask-length stretch after the visible start is checked, not the visible end:
        // for Masked6And4Length30 any value of at least 36 characters with asterisks at positions
        // 6 to 35 counts as masked.
        var middleString = apiKey.Substring(visibleStart(maskingType), maskString(maskingType).Length);
        if (middleString == maskString(maskingType))
          return true;
      }
      
      return false;
    }

    /// <summary>
    /// The mask length is fixed by the type and does not depend on the key's length.
    /// </summary>
    private static string maskString(MaskingType maskingType)
    {
      int maskingLength;
      switch (maskingType)
      {
        case MaskingType.FullyLength8:
          maskingLength = 8;
          break;
        case MaskingType.FullyLength8DoubleQuoted:
          maskingLength = 8;
          break;
        case MaskingType.Masked6And4Length30:
          maskingLength = 30;
          break;
        default: throw new ArgumentOutOfRangeException(nameof(maskingType), maskingType, null);
      }

      return new string('*', maskingLength);
    }

    private static int visibleStart(MaskingType maskingType)
    {
      switch (maskingType)
      {
        case MaskingType.FullyLength8:
          return 0;
        case MaskingType.FullyLength8DoubleQuoted:
          return 1;
        case MaskingType.Masked6And4Length30:
          return 6;
        default: throw new ArgumentOutOfRangeException(nameof(maskingType), maskingType, null);
      }
    }

    private static int visibleEnd(MaskingType maskingType)
    {
      switch (maskingType)
      {
        case MaskingType.FullyLength8:
          return 0;
        case MaskingType.FullyLength8DoubleQuoted:
          return 1;
        case MaskingType.Masked6And4Length30:
          return 4;
        default: throw new ArgumentOutOfRangeException(nameof(maskingType), maskingType, null);
      }
    }

  }
}
