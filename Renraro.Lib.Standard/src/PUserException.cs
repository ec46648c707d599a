/*
 * Defines further PException subclasses for user-facing, developer, access and validation errors.
 * PUserException groups the user-facing cases, including database unavailability and a missing
 * runtime version. PAccessValidationException, PActionFailedException, PSilentException and
 * PDeveloperException derive from PException directly. PValidationExceptionBase adds optional item
 * context (an item id, a base feature name and the offending value), which the type, unique-value
 * and configuration validation exceptions share.
 */
using System;

using Renraro.Localization;
using Renraro.Utils;

namespace Renraro
{
    public class PUserException : PException
    {
        public PUserException()
        {
        }

        public PUserException( string message ) : base( message )
        {
        }
    }

    public class PUserLanguageCannotBeInactiveException : PUserException
    {
        public PUserLanguageCannotBeInactiveException( string message ) : base( message )
        {
        }
    }

    public class PUserLanguageCannotBeEmptyException : PUserException
    {
        /// <summary>
        /// Builds the message from a localized template, with the language and users strings as its
        /// format arguments.
        /// </summary>
        public PUserLanguageCannotBeEmptyException( string language, string users ) : base(
            LOC.TEXT(LOC.ID.USERLANGUAGECANNOTBEEMPTY, language, users) )
        {
        }
    }

    public class PUserValidationException : PUserException
    {
        public PUserValidationException( string message ) : base( message )
        {
        }
    }

    /// <summary>
    /// Derives from PException, not PUserException, so a catch of PUserException does not receive
    /// it.
    /// </summary>
    public class PAccessValidationException : PException
    {
        public PAccessValidationException( string message ) : base( message )
        {
        }
    }

    public class PActionFailedException : PException
    {
        public PActionFailedException( string message ) : base( message )
        {
        }

        public PActionFailedException( string message, Exception innerException ) : base( message, innerException )
        {
        }
    }

    public class PSilentException : PException
    {
        public PSilentException()
        {
        }

        public PSilentException( string message ) : base( message )
        {
        }
    }

    public class PDeveloperException : PException
    {
        public PDeveloperException()
        {
        }

        public PDeveloperException( string message ) : base( message )
        {
        }

        public PDeveloperException( string message, Exception innerException ) : base( message, innerException )
        {
        }
    }

    /// <summary>
    /// A query error is treated as a developer error: catching PDeveloperException also catches
    /// this type.
    /// </summary>
    public class PInvalidQueryException : PDeveloperException
    {
        public PInvalidQueryException() : base()
        {
        }

        public PInvalidQueryException( string message ) : base( message )
        {
        }

        public PInvalidQueryException( string message, Exception e ) : base( message, e )
        {
        }
    }

    public class PValidationExceptionBase : PException
    {
        /// <summary>
        /// Null when the message-only constructor is used; the full constructor always sets it.
        /// </summary>
        public int? ItemId { get; private set; }

        /// <summary>
        /// Defaults to empty rather than null, so readers need no null check unless a caller passes
        /// null to the full constructor.
        /// </summary>
        public string Value { get; private set; } = string.Empty;

        public string BaseFeature { get; private set; } = string.Empty;

        public PValidationExceptionBase( string message ) : base( message )
        {
        }

        /// <summary>
        /// All three context values are set together; no constructor sets only some of them.
        /// </summary>
        public PValidationExceptionBase( string message, int itemId, string baseFeature, string value ) : base( message )
        {
            ItemId = itemId;
            BaseFeature = baseFeature;
            Value = value;
        }
    }

    public class PTypeValidationException : PValidationExceptionBase
    {
        public PTypeValidationException( string message ) : base( message )
        {
        }

        public PTypeValidationException( string message, int itemId, string baseFeature, string value )
            : base( message, itemId, baseFeature, value )
        {
        }
    }

    public class PUniqueValuesException : PValidationExceptionBase
    {
        public PUniqueValuesException( string message ) : base( message )
        {
        }

        public PUniqueValuesException( string message, int itemId, string baseFeature, string value )
            : base( message, itemId, baseFeature, value )
        {
        }
    }
    /// <summary>
    /// Subclass of PUserException, so user-facing handlers that catch that type receive it too.
    /// </summary>
    public class PDatabaseUnavailableException : PUserException
    {
        public PDatabaseUnavailableException()
        {
        }

        public PDatabaseUnavailableException( string message ) : base( message )
        {
        }
    }
    public class PWantedDotNetVersionUnavailableException : PUserException
    {
        public PWantedDotNetVersionUnavailableException()
        {
        }

        public PWantedDotNetVersionUnavailableException( string message ) : base( message )
        {
        }
    }
    /// <summary>
    /// Uses only the message-only base constructor, so ItemId stays null and Value and BaseFeature
    /// stay empty. Its Caption is its own property, separate from PLicenseException.Caption.
    /// </summary>
    public class PConfigValidationException : PValidationExceptionBase
    {
        public string Caption { get; private set; }

        public PConfigValidationException( string caption, string message ) : base( message )
        {
            Caption = caption;
        }
    }
}
