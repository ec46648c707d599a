/*
 * Defines the license exceptions, all deriving from PLicenseException, which pairs the PException
 * message with a Caption. One-string constructors pair the message with the localized license
 * caption. Most subclasses pass a localized caption and message pair, resolved through LOC.TEXT
 * when the exception is created. A few subclasses use fixed English text instead of localized
 * strings.
 */
using System;

using Renraro.Localization;
using Renraro.Utils;

namespace Renraro
{
    public class PLicenseException : PException
    {
        /// <summary>
        /// Leaves Caption null and the message at the framework default.
        /// </summary>
        public PLicenseException()
        {
        }

        /// <summary>
        /// Chains to the caption-and-message constructor with the localized license caption as
        /// Caption, so the argument becomes the message.
        /// </summary>
        public PLicenseException( string message ) : this(LOC.TEXT(LOC.ID.LICENSE), message)
        {
        }

        /// <summary>
        /// Same pairing as the one-string constructor, with the inner exception kept on the base.
        /// </summary>
        public PLicenseException( string message, Exception innerException ) : this( LOC.TEXT(LOC.ID.LICENSE), message, innerException )
        {
        }

		public PLicenseException( string caption, string message) : base( message )
		{
			Caption = caption;
		}

		public PLicenseException( string caption, string message, Exception innerException) : base( message, innerException )
		{
			Caption = caption;
		}

		/// <summary>
		/// Publicly settable, so handlers can replace the caption after construction.
		/// </summary>
		public string Caption { get; set; }
    }

    public class PLicenseOnlyAdminCanLoginException : PLicenseException
    {
        /// <summary>
        /// One argument selects the one-string constructor, so this message gets the generic
        /// license caption.
        /// </summary>
        public PLicenseOnlyAdminCanLoginException() : base(LOC.TEXT(LOC.ID.ONLY_ADMIN_CAN_LOGIN_DURING_LICENSE_GRACE_PERIOD))
        {
        }
    }

    public class PTooManyActiveEditorsInDatabaseException : PLicenseException
    {
        /// <summary>
        /// Two strings select the caption-and-message constructor: the first localized text becomes
        /// Caption and the second becomes the message.
        /// </summary>
        public PTooManyActiveEditorsInDatabaseException() : base(LOC.TEXT(LOC.ID.TOO_MANY_ACTIVE_EDITORS_CAPTION), LOC.TEXT(LOC.ID.TOO_MANY_ACTIVE_EDITORS_MESSAGE))
        {
        }
    }

    public class PTooManyActiveReadersInDatabaseException : PLicenseException
    {
        public PTooManyActiveReadersInDatabaseException() : base(LOC.TEXT(LOC.ID.TOO_MANY_ACTIVE_READERS_CAPTION), LOC.TEXT(LOC.ID.TOO_MANY_ACTIVE_READERS_MESSAGE))
        {
        }
    }

    public class PTooManyActiveUsersInDatabaseException : PLicenseException
    {
        public PTooManyActiveUsersInDatabaseException() : base(LOC.TEXT(LOC.ID.TOO_MANY_ACTIVE_USERS_CAPTION), LOC.TEXT(LOC.ID.TOO_MANY_ACTIVE_USERS_MESSAGE))
        {
        }
    }

    public class PTooManyActiveUserLanguagesInDatabaseException : PLicenseException
    {
        /// <summary>
        /// Shares its caption with PTooManyActiveUserLanguagesException below but uses the
        /// database-specific message text.
        /// </summary>
        public PTooManyActiveUserLanguagesInDatabaseException() : base(LOC.TEXT(LOC.ID.TOO_MANY_ACTIVE_USERLANGUAGES_CAPTION), LOC.TEXT(LOC.ID.TOO_MANY_ACTIVE_USERLANGUAGES_MESSAGEINDATABASE))
        {
        }
    }

    public class PTooManyActiveUserLanguagesException : PLicenseException
    {
        public PTooManyActiveUserLanguagesException() : base(LOC.TEXT(LOC.ID.TOO_MANY_ACTIVE_USERLANGUAGES_CAPTION), LOC.TEXT(LOC.ID.TOO_MANY_ACTIVE_USERLANGUAGES_MESSAGE))
        {
        }
    }

    public class PLoggingHasBeenDisabledException : PLicenseException
    {
        public PLoggingHasBeenDisabledException() : base(LOC.TEXT(LOC.ID.UPDATE_LOGGING_DISABLED_CAPTION), LOC.TEXT(LOC.ID.UPDATE_LOGGING_DISABLED_MESSAGE))
        {
        }
    }

    public class PLicensedUserLimitReachedException : PLicenseException
    {
        public PLicensedUserLimitReachedException() : base(LOC.TEXT(LOC.ID.LICENSED_USER_LIMIT_REACHED_CAPTION), LOC.TEXT(LOC.ID.LICENSED_USER_LIMIT_REACHED_MESSAGE))
        {
        }
    }

    public class PLicensedSupplierLimitReached : PLicenseException
    {
        public PLicensedSupplierLimitReached() : base(LOC.TEXT(LOC.ID.LICENSED_SUPPLIER_LIMIT_REACHED_CAPTION), LOC.TEXT(LOC.ID.LICENSED_SUPPLIER_LIMIT_REACHED_MESSAGE))
        {
        }
    }

    public class PInvalidLicenseException : PLicenseException
    {
        /// <summary>
        /// Caption is the generic license caption here as well.
        /// </summary>
        public PInvalidLicenseException() : base(LOC.TEXT(LOC.ID.INVALID_LICENSE))
        {
        }

        /// <summary>
        /// A string plus an Exception binds to the message-and-inner-exception constructor, not to
        /// caption and message.
        /// </summary>
        public PInvalidLicenseException( Exception innerException ) : base(LOC.TEXT(LOC.ID.INVALID_LICENSE), innerException)
        {
        }
    }

    public class PNoLicenseToRunSystemException : PLicenseException
    {
        public PNoLicenseToRunSystemException() : base(LOC.TEXT(LOC.ID.LICENSE_SYSTEM_INIT_FAILED))
        {
        }
    }

    public class PLicenseNotFoundException : PLicenseException
    {
        public PLicenseNotFoundException() : base(LOC.TEXT(LOC.ID.LICENSE_NOT_FOUND))
        {
        }
    }

    public class PLicenseIsExpiredException : PLicenseException
    {
        public PLicenseIsExpiredException() : base(LOC.TEXT(LOC.ID.EXPIRED_LICENSE))
        {
        }
    }

    public class PLicenseNotValidForForGivenVersionException : PLicenseException
    {
        public PLicenseNotValidForForGivenVersionException() : base(LOC.TEXT(LOC.ID.LICENSE_NOT_VALID_FOR_SELECTED_VERSION))
        {
        }
    }

    public class PCannotLoadOutdatedLicenseException : PLicenseException
    {
        public PCannotLoadOutdatedLicenseException() : base(LOC.TEXT(LOC.ID.CANNOT_LOAD_OUTDATED_LICENSE))
        {
        }
    }

    public class ContentStoreLicenseException : PLicenseException
    {
        /// <summary>
        /// The parameterless form chains to the message overload with fixed English text, so
        /// Caption is still the localized license caption.
        /// </summary>
        public ContentStoreLicenseException() : this("Content Store license is invalid")
        {
        }

        public ContentStoreLicenseException(string message) : base(message)
        {
        }
    }

    public class PModuleNotLicensedException : PLicenseException
    {
        public PModuleNotLicensedException() : base("Cannot process request. One or more modules are not licensed.")
        {
        }
        /// <summary>
        /// The module name is concatenated into the message; a null name leaves empty quotes, since
        /// string concatenation treats null as empty.
        /// </summary>
        public PModuleNotLicensedException( string moduleName ) : base( "Cannot process request. Module '"+ moduleName + "' is not licensed." )
        {
        }
    }

    public class PTooManyFeatureDefinitionsException : PLicenseException
    {
        public PTooManyFeatureDefinitionsException() : base(LOC.TEXT(LOC.ID.TOO_MANY_FEATUREDEFINITIONS_CAPTION), LOC.TEXT(LOC.ID.TOO_MANY_FEATUREDEFINITIONS_MESSAGE))
        {
        }
    }

    public class NumberOfSkusInLicenseExceededException : PLicenseException
    {
        /// <summary>
        /// Uses the same caption-and-message pairing as the other limit exceptions; catching
        /// PLicenseException handles every limit type together.
        /// </summary>
        public NumberOfSkusInLicenseExceededException() : base(LOC.TEXT(LOC.ID.NUMBER_OF_ALLOWED_SKUS_EXCEEDED_IN_LICENSE_CAPTION), LOC.TEXT(LOC.ID.NUMBER_OF_ALLOWED_SKUS_EXCEEDED_IN_LICENSE_MESSAGE))
        {
        }
    }

    public class PTooManyDashboardWidgetsException : PLicenseException
    {
        public PTooManyDashboardWidgetsException() : base(LOC.TEXT(LOC.ID.TOO_MANY_DASHBOARDWIDGETS_CAPTION), LOC.TEXT(LOC.ID.TOO_MANY_DASHBOARDWIDGETS_MESSAGE))
        {
        }
    }
}
