/*
 * Defines the authentication failure exceptions, all derived from PException through
 * PAuthenticationException. Each instance carries the message, an optional UserId and a Title that
 * falls back to a localized not-authorized text. Subclasses mostly supply localized messages built
 * from LOC.TEXT at construction time. RFC9457Type gives a problem-type URI that two password
 * subclasses override, and StackTrace is hidden for the whole family.
 */
using Renraro.Localization;

namespace Renraro
{
    public class PAuthenticationException : PException
    {
        public const string RFC9457_AuthenticationErrorType = "https://api.product.example/errors/authentication-error";

        /// <summary>
        /// A call with a single string binds to this constructor rather than to the overload with
        /// optional parameters. It forwards nulls, so UserId stays null and Title gets the
        /// localized default.
        /// </summary>
        public PAuthenticationException( string message ) : this( message, null, null )
        {
        }

        /// <summary>
        /// Virtual so that subclasses can report their own problem type; an override replaces this
        /// initialized value entirely.
        /// </summary>
        public virtual string RFC9457Type { get; } = RFC9457_AuthenticationErrorType;

        public PAuthenticationException( string message, string? userId = null, string? title = null ) : base( message )
        {
            UserId = userId;
            // Only null triggers the localized default; an empty title is kept as given.
            Title = title ?? LOC.TEXT(LOC.ID.NOT_AUTHORIZED);
        }
        public string? UserId { get; }

        public string Title { get; }

        /// <summary>
        /// Reading StackTrace on any exception in this hierarchy returns null, even after it has
        /// been thrown.
        /// </summary>
        public override string? StackTrace => null;
    }

    public class PUserDoesNotExistException : PAuthenticationException
    {
        public PUserDoesNotExistException() : base( LOC.TEXT(LOC.ID.USERNAMEORPASSWORDISINCORRECT) )
        {
        }

        public PUserDoesNotExistException( string message ) : base( message )
        {
        }
    }

    public class PInvalidPasswordException : PAuthenticationException
    {
        public PInvalidPasswordException( string userId ) : base( LOC.TEXT(LOC.ID.USERNAMEORPASSWORDISINCORRECT) )
        {
        }

        public PInvalidPasswordException( string userId, string message ) : base( message )
        {
        }
    }

    public class PTokenInvalidException : PAuthenticationException
    {
        public PTokenInvalidException() : base( LOC.TEXT(LOC.ID.NOVALIDTOKEN) )
        {
        }
    }

    public class PServiceUserDeniedClientLoginException : PAuthenticationException
    {
        /// <summary>
        /// The user id is both formatted into the localized message and stored in UserId.
        /// </summary>
        public PServiceUserDeniedClientLoginException( string userId ) : base( LOC.TEXT(LOC.ID.SERVICEUSERDENIEDCLIENTLOGIN, userId), userId )
        {
        }
    }

    public class PClientUserDeniedSystemLoginException : PAuthenticationException
    {
        public PClientUserDeniedSystemLoginException( string userId ) : base( LOC.TEXT(LOC.ID.CLIENTUSERDENIEDSYSTEMLOGIN, userId), userId )
        {
        }
    }

    public class PInvalidAccess : PAuthenticationException
    {
        public PInvalidAccess( string userId, string message ) : base( message, userId )
        {
        }
    }

    public class PADUsersCannotLoginAsLocalUserException : PAuthenticationException
    {
        public PADUsersCannotLoginAsLocalUserException( string userId ) : base( LOC.TEXT(LOC.ID.USERSLOGGINGINFORFIRSTTIMECANNOTBELOCALUSER), userId )
        {
        }
    }

    public class PADUserMigrationFailedException : PAuthenticationException
    {
        public PADUserMigrationFailedException( string userId ) : base( LOC.TEXT(LOC.ID.USERMIGRATIONFAILEDFORUSER), userId )
        {
        }
    }

    public class UserAccountIsDisabledException : PAuthenticationException
    {
        public UserAccountIsDisabledException( string userId ) : base( LOC.TEXT(LOC.ID.CANNOTLOGINDUETODISABLEDUSER), userId )
        {
        }

        public UserAccountIsDisabledException( string userId, string message ) : base( message, userId )
        {
        }
    }

    public class UserAccountIsLockedException : PAuthenticationException
    {
        public UserAccountIsLockedException( string userId, string message ) : base( message, userId )
        {
        }
    }

    public class PasswordChangeRequiredException : PAuthenticationException
    {
        public PasswordChangeRequiredException( string message, string userId, string? title = null ) : base( message, userId, title )
        {
        }

        /// <summary>
        /// Uses the expired-password title while keeping the generic change-required message.
        /// </summary>
        public PasswordChangeRequiredException( string userId ) : this(
            LOC.TEXT( LOC.ID.PASSWORDCHANGEREQUIRED ),
            userId,
            LOC.TEXT( LOC.ID.PASSWORD_HAS_EXPIRED_TITLE ) )
        {
        }

        public override string RFC9457Type => "https://api.product.example/errors/password-change-required";
    }

    /// <summary>
    /// Inherits from PasswordChangeRequiredException, so handlers that catch the parent also catch
    /// this type, yet RFC9457Type reports its own URI.
    /// </summary>
    public class PasswordExpiredException : PasswordChangeRequiredException
    {
        public PasswordExpiredException( string userId ) : base(
            LOC.TEXT( LOC.ID.PASSWORD_HAS_EXPIRED_TEXT ),
            userId,
            LOC.TEXT( LOC.ID.PASSWORD_HAS_EXPIRED_TITLE ) )
        {
        }

        public override string RFC9457Type => "https://api.product.example/errors/password-expired";
    }
}
