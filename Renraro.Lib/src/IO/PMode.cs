/*
 * Represents whether incoming values overwrite existing ones or are inserted, built either from
 * the enum or from a text code.
 */
using Renraro.Lib.Exceptions;

namespace Renraro.IO;

public class PMode
{
    public enum ModeType
    {
        OVERWRITE,
        INSERT
    }


    public PMode(ModeType modeType)
    {
        Mode = modeType;
    }

    public PMode(string modeString)
    {
        ArgumentValidation.ThrowIfNullOrEmpty(modeString, nameof(modeString));

        // The first character picks the parser. A leading digit sends the whole string to
        // int.Parse, so 0 and 1 work but 1a throws FormatException rather than PUserException;
        // otherwise only O or I, in any case, is accepted.
        Mode = char.IsDigit(modeString[0]) ? getModeFromDigit(modeString) : getModeFromString(modeString);
    }

    /// <summary>
    /// Insert data into headers to overwrite existing values.
    /// </summary>
    public bool InsertData => Mode.Equals(ModeType.INSERT);

    /// <summary>
    /// Overwrite existing values with empty values if any in Excel file.
    /// </summary>
    public bool OverwriteData => Mode.Equals(ModeType.OVERWRITE);

    public ModeType Mode { get; }

    private static ModeType getModeFromDigit(string modeString)
    {
        int mode = int.Parse(modeString);
        if (mode== 0)
        {
            return ModeType.OVERWRITE;
        }

        if (mode== 1)
        {
            return ModeType.INSERT;
        }

        // Other numbers, such as 2, end here.
        throw new PUserException("Invalid mode '" + modeString + "'. Expected either 0 (overwrite) or 1 (insert).");
    }

    private static ModeType getModeFromString(string modeString)
    {
        // The whole string is compared, so Over is rejected.
        if (modeString.ToUpper().Equals("O"))
        {
            return ModeType.OVERWRITE;
        }

        if (modeString.ToUpper().Equals("I"))
        {
            return ModeType.INSERT;
        }

        throw new PUserException("Invalid mode '" + modeString + "'. Expected either O (overwrite) or I (insert).");
    }
}
