/*
 * Turns a direction into a down-or-right choice that callers query through IsDown and IsRight. The
 * direction may be given as an enum value, a digit string (0 or 1) or a letter (D or R), and any
 * other text raises PUserException.
 */
using System;
using Renraro.Lib.Exceptions;
using Renraro.Utils;

namespace Renraro.IO
{
    public class PDirection
    {
        public PDirection(DirectionType directionType)
        {
            Direction = directionType;
        }
        
        public PDirection(string modeString)
        {
            ArgumentValidation.ThrowIfNullOrEmpty(modeString, nameof(modeString));

            // The first character picks the parser, and a leading digit sends the whole string
            // through Int32.Parse; so "01" means right, while "1a" fails inside Int32.Parse rather
            // than with the PUserException below.
            Direction = char.IsDigit(modeString[0]) ? getModeFromDigit(modeString) : getModeFromString(modeString);
        }

        public DirectionType Direction { get; }
        public bool IsDown => Direction.Equals(DirectionType.DOWN);
        public bool IsRight => Direction.Equals(DirectionType.RIGHT);

        private static DirectionType getModeFromDigit(string modeString)
        {
            var modeIntValue = Int32.Parse(modeString);

            if (modeIntValue == 0)
            {
                return DirectionType.DOWN;
            }
            
            if (modeIntValue == 1)
            {
                return DirectionType.RIGHT;
            }

            throw new PUserException($"Invalid direction '{modeString}'. Expected either 0 (down) or 1 (right).");
        }

        private DirectionType getModeFromString(string modeString)
        {
            // The whole string must be a single D or R in either case, so "down" is rejected.
            if (modeString.ToUpper().Equals("D"))
            {
                return DirectionType.DOWN;
            }
            
            if (modeString.ToUpper().Equals("R"))
            {
                return DirectionType.RIGHT;
            }

            throw new PUserException($"Invalid direction '{modeString}'. Expected either D (down) or R (right).");
        }

        public enum DirectionType
        {
            DOWN,
            RIGHT
        }
    }
}
